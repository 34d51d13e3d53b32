/*
 * Server-side socket service: its listeners, server configuration, live sessions keyed by an int,
 * and connection handlers run on each accepted socket before a session exists.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Pritenor.Net
{
	public interface ISocketServer : ISocketService, IServiceProvider
	{
		/// <summary>
		/// 获取服务器端点集合。
		/// </summary>
		IList<SocketListener> Listeners { get; }

		/// <summary>
		/// 获取通道服务器端配置。
		/// </summary>
		SocketServerConfig Configuration { get; }

		/// <summary>
		/// 获取连接上服务器的会话对象。
		/// </summary>
		IDictionary<int, SocketSession> Sessions { get; }

		ISocketService RegisterConnectionHandler(IConnectionHandler handler);

		/// <summary>
		/// SocketServer wraps the delegate in a handler and returns itself.
		/// </summary>
		ISocketService RegisterConnectionHandler(Action<SocketHandlerContext, Socket> handler);

		ISocketService RegisterConnectionHandler(Func<SocketHandlerContext, Socket, IConnectionHandler> factory);
	}
}
