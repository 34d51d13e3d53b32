/*
 * Game server's double-eye scene reply, contract 520 = 2×256+8.
 */
using Commmon.Enum;
using Message.Class;
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    /// 双眼场景返回
    /// </summary>
    [PacketContract(520)]
    public class DownLoadDoubleEyeResBack : CustomMessage
    {
        [PacketMember(1)]
        public Result Error { get; set; }
        /// <summary>
        /// 场景资源
        /// </summary>
         [PacketMember(2)]
        public DoubleEyeRes datas { get; set; }

         /// <summary>
         /// TotleCount and ComplateCount mirror the total and already-downloaded counts in
         /// DownLoadSingleEyeResBack, sent here beside one DoubleEyeRes.
         /// </summary>
         [PacketMember(3)]
         public int TotleCount { get; set; }

         [PacketMember(4)]
         public int ComplateCount { get; set; }

    }
}
