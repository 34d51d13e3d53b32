/*
 * Empty game-over signal from game server to client, contract 516 = 2×256+4.
 */
using Pritenor.Serialization;

namespace Message.Message
{
    [PacketContract(516)]
    public class GameOver : CustomMessage
    {
    }
}
