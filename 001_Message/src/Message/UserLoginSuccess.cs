using Message.Class;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    /// 用户登陆成功
    /// </summary>
    [PacketContract(1029)]
    public class UserLoginSuccess : CustomMessage
    {
        /// <summary>
        /// 用户的登陆信息
        /// </summary>
        [PacketMember(1)]
        public UserOnlineInfo LoginUserInfo;
    }
}
