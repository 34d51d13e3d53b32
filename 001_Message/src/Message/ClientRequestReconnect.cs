/*
 * Client asks the game server to reconnect under contract 261 = 1×256+5.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 客户端请求重新连接
    /// </summary>
    [PacketContract(261)]
    public class ClientRequestReconnect : CustomMessage
    {
        /// <summary>
        /// Names the user whose session is being resumed.
        /// </summary>
        [PacketMember(1)]
        public string UserID;
        /// <summary>
        /// 游戏类型
        /// </summary>
        [PacketMember(2)]
        public GameType GameType;

    }
}
