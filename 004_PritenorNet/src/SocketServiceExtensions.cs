namespace Pritenor.Net
{
    /// <summary>
    /// 为 Socket 服务提供扩展方法。
    /// </summary>
    public static class SocketServiceExtensions
    {
        /// <summary>
        /// 在当前服务实例上为处理管道添加处理器。
        /// </summary>
        /// <param name="service">Socket 服务实例。</param>
        /// <param name="handler">Socket 处理器。</param>
        public static ISocketService RegisterHandler(this SocketService service, ISocketHandler handler)
        {
            // The cast forces the call to the ISocketService overload instead of recursing into
            // this one.
            return RegisterHandler((ISocketService)service, handler);
        }

        /// <summary>
        /// 在当前服务实例上为处理管道添加处理器。
        /// </summary>
        /// <param name="service">Socket 服务实例。</param>
        /// <param name="handler">Socket 处理器。</param>
        public static ISocketService RegisterHandler(this ISocketService service, ISocketHandler handler)
        {
            // Both checks run independently, so a handler that implements both interfaces is
            // registered in the incoming and the outgoing pipeline.
            if (handler is IIncomingMessageHandler)
            {
                service.RegisterIncomingMessageHandler((IIncomingMessageHandler)handler);
            }
            if (handler is IOutgoingMessageHandler)
            {
                service.RegisterOutgoingMessageHandler((IOutgoingMessageHandler)handler);
            }

            return service;
        }

        /// <summary>
        /// 在当前服务实例上为处理管道添加处理器。
        /// </summary>
        /// <param name="service">Socket 服务实例。</param>
        /// <param name="handler">Socket 处理器。</param>
        public static ISocketService RegisterHandler(this SocketServer service, ISocketHandler handler)
        {
            // A connection handler is registered only in the connection pipeline and returns
            // early, even if it also implements the message handler interfaces.
            if (handler is IConnectionHandler)
                return service.RegisterConnectionHandler((IConnectionHandler)handler);

            return RegisterHandler((ISocketService)service, handler);
        }

        /// <summary>
        /// 在当前服务实例上为处理管道添加处理器。
        /// </summary>
        /// <param name="service">Socket 服务实例。</param>
        /// <param name="handler">Socket 处理器。</param>
        public static ISocketService RegisterHandler(this SocketClient service, ISocketHandler handler)
        {
            return RegisterHandler((ISocketService)service, handler);
        }

        /// <summary>
        /// 在当前服务实例上为处理管道添加处理器。
        /// </summary>
        /// <param name="service">Socket 服务实例。</param>
        /// <param name="handler">Socket 处理器。</param>
        public static ISocketService RegisterHandler(this ISocketServer service, ISocketHandler handler)
        {
            // Same rule as the SocketServer overload, for callers that hold the interface type.
            if (handler is IConnectionHandler)
                return service.RegisterConnectionHandler((IConnectionHandler)handler);

            return RegisterHandler((ISocketService)service, handler);
        }

        /// <summary>
        /// 在当前服务实例上为处理管道添加处理器。
        /// </summary>
        /// <param name="service">Socket 服务实例。</param>
        /// <param name="handler">Socket 处理器。</param>
        public static ISocketService RegisterHandler(this ISocketClient service, ISocketHandler handler)
        {
            // Clients have no connection pipeline, so an IConnectionHandler that is not also a
            // message handler is silently ignored here.
            return RegisterHandler((ISocketService)service, handler);
        }
    }
}
