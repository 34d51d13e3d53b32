/*
 * Game-server-internal user exit notice, contract 1282 = 5×256+2, carrying a pipe ID.
 */
using Pritenor.Serialization;

namespace Message.Message
{
    [PacketContract(1282)]
    public class UserExit : CustomMessage
    {
        [PacketMember(1)]
        public int PipeID { get; set; }
    }
}
