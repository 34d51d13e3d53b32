using Message.Class;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    /// 资源下载反馈
    /// </summary>
    [PacketContract(514)]
    public class DownLoadSingleEyeResBack : CustomMessage
    {
        /// <summary>
        /// 资源内容
        /// </summary>
        [PacketMember(1)]
        public SingleEyeRes datas { get; set; }
        /// <summary>
        /// 总数量
        /// </summary>
        [PacketMember(2)]
        public int TotleCount { get; set; }
        /// <summary>
        /// 已经下载数量
        /// </summary>
        [PacketMember(3)]
        public int ComplateCount { get; set; }
    }
}
