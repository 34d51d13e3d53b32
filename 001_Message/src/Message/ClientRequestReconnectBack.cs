/*
 * Reply to a reconnect request, contract 519 = 2×256+7; the outcome comes only through Error.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 客户端请求重新连接
    /// </summary>
    [PacketContract(519)]
    public class ClientRequestReconnectBack : CustomMessage
    {
        [PacketMember(1)]
        public Result Error { get; set; }
    }
}
