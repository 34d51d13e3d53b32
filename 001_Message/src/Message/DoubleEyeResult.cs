using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 双眼测试结果
    /// </summary>
    [PacketContract(263)]
    public class DoubleEyeResult : CustomMessage
    {
        /// <summary>
        /// 场景的测试结果
        /// </summary>
        [PacketMember(1)]
        public DoubleEyeResultEnum result;
    }
}
