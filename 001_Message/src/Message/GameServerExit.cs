using Pritenor.Serialization;

namespace Message.Message
{
    //通知包
    [PacketContract(1537)]
    public class GameServerExit : CustomMessage
    {
        ///<remarks>
        /// 服务器ID
        /// </remarks>
        [PacketMember(1)]
        public int PipeID { get; set; }
    }
}
