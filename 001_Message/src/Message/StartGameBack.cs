/*
 * Game server's answer to a start-game request, contract 513 = 2×256+1.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    [PacketContract(513)]
    public class StartGameBack : CustomMessage
    {
        /// <summary>
        /// ErrorCode reuses LoginEnum, the same type UserLoginNoticeBack uses for its login result.
        /// TaskCode, TaskTip and EyeType describe the task to run.
        /// </summary>
        [PacketMember(1)]
        public LoginEnum ErrorCode;
        /// <summary>
        /// 任务编号
        /// </summary>
        [PacketMember(2)]
        public string TaskCode { get; set; }

        /// <summary>
        /// 任务提示语
        /// </summary>
        [PacketMember(3)]
        public string TaskTip { get; set; }
        /// <summary>
        /// 当前是双眼还是单眼
        /// </summary>
        [PacketMember(4)]
        public CurrentEyeType EyeType { get; set; }
    }
}
