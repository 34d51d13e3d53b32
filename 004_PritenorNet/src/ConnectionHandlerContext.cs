using System.Net;
using System.Net.Sockets;

namespace Pritenor.Net
{
    /// <summary>
    /// 连接处理器上下文。
    /// </summary>
    public class ConnectionHandlerContext : SocketHandlerContext
    {
        // 保存当前的 Socket 服务实例，属性 Service 会返回该字段的值。
        private ISocketService m_service;

        /// <summary>
        /// 初始化 <see cref="ConnectionHandlerContext"/> 类的新实例。
        /// </summary>
        /// <param name="service">当前 Socket 服务。</param>
        internal ConnectionHandlerContext(ISocketService service) : base(service, null)
        {
            // Assigning Service also looks up the connection pipeline through the setter, so that
            // setter's cast to SocketServer applies to every context built here.
            Service = service;
            // A connection is allowed by default; a handler has to set Allowed to false to reject
            // it.
            Allowed = true;
        }

        /// <summary>
        /// 初始化 <see cref="ConnectionHandlerContext"/> 类的新实例。
        /// </summary>
        /// <param name="service">当前 Socket 服务。</param>
        /// <param name="ep">使用该实例指定当前连接的客户端的网络终结点信息。</param>
        /// <param name="socket">即将建立连接的 Socket 实例。</param>
        internal ConnectionHandlerContext(ISocketService service, IPEndPoint ep, Socket socket)
            : this(service)
        {
            // Runs after this(service), so the endpoint and socket are set on a context whose
            // Service and Pipeline are already assigned.
            IPEndPoint = ep;
            Socket = socket;
        }

        /// <summary>
        /// 重置当前实例。
        /// </summary>
        /// <param name="ep">使用该实例指定当前连接的客户端的网络终结点信息。</param>
        /// <param name="socket">即将建立连接的 Socket 实例。</param>
        internal void Reset(IPEndPoint ep, Socket socket)
        {
            // Reuses one context per server for each incoming connection. Allowed must go back to
            // true, or one rejection would carry over to every later connection.
            IPEndPoint = ep;
            Socket = socket;
            Allowed = true;
        }

        /// <summary>
        /// 重置当前实例。
        /// </summary>
        /// <param name="service">当前 Socket 服务。</param>
        /// <param name="ep">使用该实例指定当前连接的客户端的网络终结点信息。</param>
        /// <param name="socket">即将建立连接的 Socket 实例。</param>
        internal ConnectionHandlerContext Reset(ISocketService service, IPEndPoint ep, Socket socket)
        {
            // The two-argument Reset restores Allowed as well as the endpoint and socket. The
            // service is then swapped, which also refreshes Pipeline through the Service setter.
            Reset(ep, socket);
            Service = service;
            IPEndPoint = ep;
            Socket = socket;

            return this;
        }

        /// <summary>
        /// 获取或设置当前 Socket 服务实例。
        /// </summary>
        public new ISocketService Service
        {
            get { return m_service; }
            internal set
            {
                m_service = value;
                // The service must be a SocketServer, or this cast throws. The pipeline is read
                // through "as", so it is null when ConnectionPipeline is not the concrete type.
                Pipeline = ((SocketServer)m_service).ConnectionPipeline as ConnectionPipeline;
            }
        }

        /// <summary>
        /// 获取用于处理连接相关工作的管道实例。
        /// </summary>
        internal ConnectionPipeline Pipeline { get; private set; }

        /// <summary>
        /// 获取或设置远程终结点信息。
        /// </summary>
        public virtual IPEndPoint IPEndPoint { get; internal set; }

        /// <summary>
        /// 获取或设置正在建立连接的 Socket 实例。
        /// </summary>
        internal Socket Socket { get; private set; }

        /// <summary>
        /// 获取或设置允许或拒绝当前 Socket 连接指示器。
        /// </summary>
        public bool Allowed { get; set; }

        /// <summary>
        /// 获取当前已执行的阶段名称。
        /// </summary>
        internal override ProcessingStage CurrentStage
        {
            get { return ProcessingStage.Connection; }
        }
    }
}
