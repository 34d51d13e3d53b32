using System.Linq;
using System.Net;
using System.Security.Authentication;

namespace Pritenor.Net
{
    /// <summary>
    /// Socket 连接器配置类。
    /// </summary>
    public class SocketConnectorConfig
    {
        /// <summary>
        /// 初始化 <see cref="SocketConnectorConfig"/> 类的新实例。
        /// </summary>
        /// <param name="server"><see cref="System.Net.IPEndPoint"/> 类的实例，使用该实例指定终结点的 IP 地址和端口号。</param>
        public SocketConnectorConfig(IPEndPoint server)
        {
            // The only constructor that assigns fields. The other overloads chain into it, so
            // every instance starts with Security set to SslProtocols.None.
            RemoteEndPoint = server;
            // SslProtocols.None means no SSL/TLS protocol is requested until Security is set
            // explicitly.
            Security = SslProtocols.None;
        }

        /// <summary>
        /// 初始化 <see cref="SocketConnectorConfig"/> 类的新实例。
        /// </summary>
        /// <param name="server"><see cref="System.Net.IPAddress"/> 类的实例，使用该实例指定终结点的 IP 地址。</param>
        /// <param name="port">终结点的端口。</param>
        public SocketConnectorConfig(IPAddress server, int port)
            : this(new IPEndPoint(server, port))
        { }

        /// <summary>
        /// 初始化 <see cref="SocketConnectorConfig"/> 类的新实例。
        /// </summary>
        /// <param name="server">终结点的 IP 地址或主机名。</param>
        /// <param name="port">终结点的端口。</param>
        public SocketConnectorConfig(string server, int port)
            : this(Dns.GetHostAddresses(server).LastOrDefault(), port)
        { }

        /// <summary>
        /// 获取或设置远程终结点信息。
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; set; }

        /// <summary>
        /// 获取或设置安全传输层协议。
        /// </summary>
        public SslProtocols Security { get; set; }
    }
}
