using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     服务器返回用户重新连接请求
    /// </summary>
    [PacketContract(771)]
    public class UserRequestReconnectBack : CustomMessage
    {
        /// <summary>
        ///     服务器管道ID
        /// </summary>
        [PacketMember(1)]
        public int PipeID;
    }
}
