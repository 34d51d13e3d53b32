/*
 * Center server tells a game server that a user has logged in again, contract 772 = 3×256+4.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    /// <summary>
    /// 服务器通知游戏服务器自己有用户重复登陆
    /// </summary>
    [PacketContract(772)]
    public class UsePersistence : CustomMessage
    {
       /// <summary>
       /// Together with GameType, names which user's connection of which game type is affected.
       /// </summary>
       [PacketMember(1)]
       public string UserID;
        /// <summary>
        /// 连接类型
        /// </summary>
       [PacketMember(2)]
       public GameType GameType;
    }
}
