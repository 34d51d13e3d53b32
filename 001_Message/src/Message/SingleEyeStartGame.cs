/*
 * Client's request to start a single-eye game, contract 257 = 1×256+1. It carries the account and
 * password, the vision type and the chosen task button.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{

    /// <summary>
    /// Member numbers 1 to 7 are each used once, but not in declaration order; vision is declared
    /// first yet is member 4. Any new member needs a number outside these.
    /// </summary>
    [PacketContract(257)]
    public class SingleEyeStartGame : CustomMessage
    {
        /// <summary>
        /// 客户端视力类型
        /// </summary>
        [PacketMember(4)]
        public ClientVision vision { get; set; }
        /// <summary>
        /// 用户账号
        /// </summary>
        [PacketMember(1)]
        public string userAccount;
        /// <summary>
        /// 用户的密码
        /// </summary>
        [PacketMember(2)]
        public string userPassword;
        /// <summary>
        /// 当前第几只眼睛是为了客户端服务器数据匹配
        /// </summary>
        [PacketMember(3)]
        public int currentTaskNum;
        /// <summary>
        /// 唯一的身份验证
        /// </summary>
        [PacketMember(5)]
        public string UniqueIdentification;

        [PacketMember(6)]
        public double pixelLength;
        /// <summary>
        /// 任务按钮ID
        /// </summary>
        [PacketMember(7)]
        public TaskButtonID taskButtonID;
    }
}
