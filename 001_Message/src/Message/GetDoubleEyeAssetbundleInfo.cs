using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 客户端请求双眼游戏资源
    /// </summary>
     [PacketContract(264)]
    public class GetDoubleEyeAssetbundleInfo : CustomMessage
    {
        /// <summary>
        /// 客户端请求的双眼类型
        /// </summary>
        [PacketMember(1)]
        public DoubleType vision;
    }
}
