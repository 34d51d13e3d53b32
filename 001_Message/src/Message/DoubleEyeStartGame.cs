using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 双眼登陆
    /// </summary>
    [PacketContract(262)]
    public class DoubleEyeStartGame : CustomMessage
    {
        /// <summary>
        /// 用户账号
        /// </summary>
        [PacketMember(1)]
        public string userAccount;
        /// <summary>
        /// 用户的密码
        /// </summary>
        [PacketMember(2)]
        public string userPassword;
        /// <summary>
        /// 视力类型
        /// </summary>
        [PacketMember(3)]
        public ClientVision vision;
        /// <summary>
        /// 双眼类型
        /// </summary>
        [PacketMember(4)]
        public DoubleType doubleType;
        /// <summary>
        /// Member numbering differs from SingleEyeStartGame, where vision is 4 and the button ID is
        /// 7, so the two start messages are not interchangeable.
        /// </summary>
        [PacketMember(5)]
        public TaskButtonID taskButtonID;
    }
}
