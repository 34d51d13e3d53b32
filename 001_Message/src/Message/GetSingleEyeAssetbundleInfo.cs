using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 客户端请求获得游戏内容
    /// </summary>
    [PacketContract(259)]
    public class GetSingleEyeAssetbundleInfo : CustomMessage
    {
        /// <summary>
        /// 请求视力类型
        /// </summary>
        [PacketMember(1)]
        public ClientVision vision;
    }
}
