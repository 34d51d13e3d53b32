using Commmon.Enum;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    /// 下载资源出错
    /// </summary>
    [PacketContract(515)]
    public class DownLoadResError : CustomMessage
    {
        /// <summary>
        /// 下载错误
        /// </summary>
        [PacketMember(1)]
        public DownResError Error { get; set; }
    }
}
