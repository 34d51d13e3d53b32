using Pritenor.Serialization;

namespace Message.Message
{
    /// <summary>
    /// 清除服务器缓存的在线用户
    /// </summary>
    [PacketContract(1539)]
    public class ClearAllOnLineUser : CustomMessage
    {
        
    }
}
