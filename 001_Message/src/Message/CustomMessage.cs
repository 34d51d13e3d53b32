using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    ///     消息基类
    /// </summary>
    [PacketContract]
    public class CustomMessage
    {
        /// <summary>
        ///     主命令
        /// </summary>
        public byte wMainCmdID { get; set; }

        /// <summary>
        ///     子命令
        /// </summary>
        public byte wSubCmdID { get; set; }
    }
}
