using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     向中心服务器提交自己的ID
    /// </summary>
    [PacketContract(1025)]
    public class GameServerRegist : CustomMessage
    {
        /// <summary>
        ///     服务器ID
        /// </summary>
        [PacketMember(1)]
        public int ServerID;
    }
}
