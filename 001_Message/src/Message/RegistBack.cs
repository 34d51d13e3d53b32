using Pritenor.Serialization;

namespace Message.Message
{

    /// <summary>
    ///     请求服务器ID
    /// </summary>
    [PacketContract(769)]
    public class RegistBack : CustomMessage
    {
    }
}
