/*
 * Game server's answer to an exit request, contract 518 = 2×256+6; it carries only a Result code.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 客户端请求退出返回
    /// </summary>
    [PacketContract(518)]
    public class ClientRequestExitBack : CustomMessage
    {
        [PacketMember(1)]
        public Result Error { get; set; }
    }
}
