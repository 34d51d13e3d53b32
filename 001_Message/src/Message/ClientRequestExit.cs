/*
 * Client-to-game-server exit request, contract 260 = 1×256+4, naming the user and the game type
 * being left.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 点击退出
    /// </summary>
    [PacketContract(260)]
    public class ClientRequestExit : CustomMessage
    {
        [PacketMember(1)]
        public string UserID;

        [PacketMember(2)]
        public GameType GameType;
    }
}
