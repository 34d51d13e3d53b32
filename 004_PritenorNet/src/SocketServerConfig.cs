/*
 * Server settings: one or more listener configs, a connection count used to size the server's
 * pools, a buffer size, and a flag for limiting connections. Every public constructor chains down
 * to the list-based one; where not given, the defaults are 1000 connections, 256-byte buffers and
 * no limit, with each port-only listener on any address.
 */
using System.Collections.Generic;

namespace Pritenor.Net
{
	public class SocketServerConfig : SocketServiceConfig
	{
		protected SocketServerConfig()
		{
		}

		public SocketServerConfig(SocketListenerConfig listener) : this(listener, 1000, 256, false)
		{ }

		/// <summary>
		/// The single listener is wrapped in a one-element array, which is fixed size, so adding to
		/// Listeners later throws NotSupportedException.
		/// </summary>
		public SocketServerConfig(SocketListenerConfig listener, int maxConnections, int bufferSize, bool limitMaxConnection) : this(new[] { listener }, maxConnections, bufferSize, limitMaxConnection)
		{ }

		public SocketServerConfig(IList<SocketListenerConfig> listeners, int maxConnections, int bufferSize, bool limitMaxConnection)
		{
			Listeners = listeners;
			// SocketServer.Initialize creates this many buffered SocketAsyncEventArgs up front in
			// a pool of twice the capacity, e.g. 1000 gives 1000 args in a pool sized 2000.
			MaxConnectionNumber = maxConnections;
			// A value of zero or less is replaced by 1024 when SocketServer starts.
			BufferSize = bufferSize;
			EnableMaxConnectionLimit = limitMaxConnection;
		}

		public SocketServerConfig(IList<SocketListenerConfig> listeners) : this(listeners, 1000, 256, false)
		{ }

		public SocketServerConfig(System.Net.IPAddress address, int port, int backlog, int maxConnections, int bufferSize, bool limitMaxConnection)
			: this(new SocketListenerConfig(address, port, backlog), maxConnections, bufferSize, limitMaxConnection)
		{ }

		public SocketServerConfig(int port, int backlog, int maxConnections, int bufferSize, bool limitMaxConnection)
			: this(System.Net.IPAddress.Any, port, backlog, maxConnections, bufferSize, limitMaxConnection)
		{ }

		public SocketServerConfig(int port) : this(new SocketListenerConfig(port), 1000, 256, false)
		{ }

		public SocketServerConfig(System.Net.IPEndPoint localEndPoint, int backlog, int maxConnections, int bufferSize, bool limitMaxConnection)
			: this(new SocketListenerConfig(localEndPoint, backlog), maxConnections, bufferSize, limitMaxConnection)
		{ }

		/// <summary>
		/// Set only by the constructors; SocketServer.Start creates one listener per entry.
		/// </summary>
		public IList<SocketListenerConfig> Listeners { get; private set; }

		/// <summary>
		/// 获取或设置最大连接数，表示允许的最大连接数的限制。只有当属性 <see cref="EnableMaxConnectionLimit"/> 为 <c>true</c> 时有效，默认值为 1000。取值范围为 greater than or equal to zero。
		/// </summary>
		public int MaxConnectionNumber { get; set; }

		/// <summary>
		/// 是否限制最大连接数，默认为 <c>false</c>。
		/// </summary>
		public bool EnableMaxConnectionLimit { get; set; }
	}
}
