using Commmon.Enum;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     用户请求重新连接
    /// </summary>
    [PacketContract(1028)]
    public class UserRequestReconnect : CustomMessage
    {
        /// <summary>
        ///     重新连接的用户id
        /// </summary>
        [PacketMember(1)]
        public string UserID;
        /// <summary>
        /// 被顶下去的管道ID
        /// </summary>
        [PacketMember(2)]
        public int PipeId;

        /// <summary>
        /// 连接类型
        /// </summary>
        [PacketMember(3)]
        public GameType GameType;
    }
}
