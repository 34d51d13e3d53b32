using Commmon.Enum;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     用户登陆通知
    /// </summary>
    [PacketContract(1026)]
    public class UserLoginNotice : CustomMessage
    {
        /// <summary>
        ///     用户ID
        /// </summary>
        [PacketMember(1)]
        public string UserID { get; set; }
        /// <summary>
        /// 连接类型
        /// </summary>
        [PacketMember(2)]
        public GameType GameType { get; set; }
    }
}
