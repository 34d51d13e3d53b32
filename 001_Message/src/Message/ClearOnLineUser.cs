/*
 * Center-internal request, contract 1538 = 6×256+2, that removes one account from the cached
 * online-user table.
 */
using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    /// 清除缓存在线用户表的用户
    /// </summary>
    [PacketContract(1538)]
    public class ClearOnLineUser : CustomMessage
    {
        [PacketMember(1)]
        public string Account { get; set; }
    }
}
