using System.Net;

namespace Pritenor.Net
{
    /// <summary>
    /// Socket 客户端配置类。
    /// </summary>
    public class SocketClientConfig : SocketServiceConfig
    {
        /// <summary>
        /// 获取 Socket 连接器配置信息。
        /// </summary>
        public SocketConnectorConfig Connector { get; private set; }

        /// <summary>
        /// 初始化 <see cref="SocketClientConfig"/> 类的新实例。
        /// </summary>
        /// <param name="server"><see cref="System.Net.IPEndPoint"/> 类的实例，使用该实例指定终结点的 IP 地址和端口号。</param>
        /// <param name="bufferSize">获取单个 Socket 会话中所有接收与发送缓冲区占用的总字节数。</param>
        public SocketClientConfig(IPEndPoint server, int bufferSize)
            : this(new SocketConnectorConfig(server), bufferSize)
        { }

        /// <summary>
        /// 初始化 <see cref="SocketClientConfig"/> 类的新实例。
        /// </summary>
        /// <param name="server"><see cref="System.Net.IPEndPoint"/> 类的实例，使用该实例指定终结点的 IP 地址和端口号。</param>
        public SocketClientConfig(IPEndPoint server)
            : this(new SocketConnectorConfig(server), 1024)
        { }
        /// <summary>
        /// 初始化 <see cref="SocketClientConfig"/> 类的新实例。
        /// </summary>
        /// <param name="connector">获取或设置 Socket 连接器配置信息。</param>
        public SocketClientConfig(SocketConnectorConfig connector)
            : this(connector, 1024)
        { }

        /// <summary>
        /// 初始化 <see cref="SocketClientConfig"/> 类的新实例。
        /// </summary>
        /// <param name="connector">获取或设置 Socket 连接器配置信息。</param>
        /// <param name="bufferSize">获取单个 Socket 会话中所有接收与发送缓冲区占用的总字节数。</param>
        public SocketClientConfig(SocketConnectorConfig connector, int bufferSize)
        {
            // The connector is stored as given; a null connector is not rejected here.
            Connector = connector;
            // BufferSize comes from SocketServiceConfig. The overloads without a size all pass
            // 1024.
            BufferSize = bufferSize;
        }
    }
}
