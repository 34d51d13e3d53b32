using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     用户退出
    /// </summary>
    [PacketContract(1027)]
    public class UserExitNotice : CustomMessage
    {
        /// <summary>
        ///     用户ID
        /// </summary>
        [PacketMember(1)]
        public string UserID { get; set; }
    }
}
