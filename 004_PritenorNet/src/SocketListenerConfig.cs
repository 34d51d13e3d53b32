/*
 * Settings for one listening endpoint: address and port, the listen backlog, and SSL protocols.
 * Without arguments it uses any address, port 8888 and backlog 1000, with Security set to
 * SslProtocols.None.
 */
using System.Net;
using System.Security.Authentication;

namespace Pritenor.Net
{
	public class SocketListenerConfig
	{
		public SocketListenerConfig() : this(IPAddress.Any, 8888, 1000) { }

		public SocketListenerConfig(int port) : this(port, 1000) { }

		public SocketListenerConfig(int port, int backlog) : this(IPAddress.Any, port, backlog) { }

		public SocketListenerConfig(IPAddress address, int port) : this(address, port, 1000) { }

		public SocketListenerConfig(IPAddress address, int port, int backlog) : this(new IPEndPoint(address, port), backlog) { }

		public SocketListenerConfig(IPEndPoint ep, int backlog)
		{
			this.LocalEndPoint = ep;
			// SocketListener.Start passes this to Socket.Listen as the queue length for pending
			// connections.
			this.Backlog = backlog;
			this.Security = SslProtocols.None;
		}

		/// <summary>
		/// 本地 IP 终结点
		/// </summary>
		public IPEndPoint LocalEndPoint { get; set; }

		/// <summary>
		/// 安全
		/// </summary>
		public SslProtocols Security { get; set; }

		/// <summary>
		/// 最大连接数
		/// </summary>
		public int Backlog { get; set; }

	}
}
