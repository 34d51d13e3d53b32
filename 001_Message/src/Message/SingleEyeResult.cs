/*
 * Client reports the final single-eye task outcome to the game server under contract 258 =
 * 1×256+2.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    [PacketContract(258)]
    public class SingleEyeResult : CustomMessage
    {
        /// <summary>
        /// 最终结果
        /// </summary>
        [PacketMember(1)]
        public SingleEyeResultEnum result ;
    }
}
