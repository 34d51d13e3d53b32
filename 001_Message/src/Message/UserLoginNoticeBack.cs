using Commmon.Enum;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     用户要登陆
    /// </summary>
    [PacketContract(770)]
    public class UserLoginNoticeBack : CustomMessage
    {
        /// <summary>
        ///     连接类型
        /// </summary>
        [PacketMember(3)]
        public GameType GameType { get; set; }

        /// <summary>
        ///     登陆结果
        /// </summary>
        [PacketMember(1)]
        public LoginEnum Result;

        /// <summary>
        ///     用户ID
        /// </summary>
        [PacketMember(2)]
        public string UserID;
    }
}
