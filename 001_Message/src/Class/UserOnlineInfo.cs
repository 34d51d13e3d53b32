using Pritenor.Serialization;

namespace Message.Class
{
    /// <summary>
    ///     在线用于信息
    /// </summary>
    [PacketContract]
    public class UserOnlineInfo
    {
        /// <summary>
        ///     用户id
        /// </summary>
        [PacketMember(1)]
        public string UserID { get; set; }


        /// <summary>
        ///     服务器ID
        /// </summary>
        [PacketMember(2)]
        public int ServerID { get; set; }

        /// <summary>
        /// 用户账号
        /// </summary>
        [PacketMember(3)]
        public string Account { get; set; }
    }
}
