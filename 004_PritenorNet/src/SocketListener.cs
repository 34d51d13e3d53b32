/*
 * Listens on one TCP endpoint and keeps accepting connections with a single reused
 * SocketAsyncEventArgs, raising RemoteSocketConnected with each accepted socket. Start binds,
 * listens and issues the first AcceptAsync; each completion runs ProcessAccept, which re-arms the
 * accept before handing the socket to subscribers, so the loop runs until the socket goes away.
 * Start returns false and closes the socket if any setup step throws. After Stop closes the
 * socket, ProcessAccept stops re-arming on abort-type errors or on ObjectDisposedException and
 * NullReferenceException.
 */
using System;
using System.Net.Sockets;

namespace Pritenor.Net
{
	public class SocketListener
	{
		private SocketAsyncEventArgs m_acceptAsyncEventArgs = null;

		public event EventHandler<SocketEventArgs> RemoteSocketConnected;

		public SocketListenerConfig Configuration { get; private set; }

		public Socket Socket { get; private set; }

		public SocketListener(SocketListenerConfig config)
		{
			Configuration = config;
		}

		public bool Start()
		{
			// The address family follows the endpoint, so an IPv6 endpoint gets an IPv6 socket.
			this.Socket = new System.Net.Sockets.Socket(Configuration.LocalEndPoint.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

			try
			{
				this.Socket.Bind(this.Configuration.LocalEndPoint);
				this.Socket.Listen(Configuration.Backlog);

				this.Socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.KeepAlive, true);
				this.Socket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.DontLinger, true);

				this.m_acceptAsyncEventArgs = new System.Net.Sockets.SocketAsyncEventArgs();
				this.m_acceptAsyncEventArgs.Completed += new System.EventHandler<System.Net.Sockets.SocketAsyncEventArgs>((sender, e) => ProcessAccept(e));

				// A false result means the accept finished synchronously and Completed will not
				// fire, so ProcessAccept runs here; subscribers must attach before Start, as
				// SocketServer does, since this path can raise RemoteSocketConnected inside Start.
				var completedAsync = Socket.AcceptAsync(m_acceptAsyncEventArgs);
				if (!completedAsync)
				{
					ProcessAccept(m_acceptAsyncEventArgs);
				}

				if (Logger.IsVerboseEnabled)
					Logger.Verbose("监听器正在侦听端口：" + Configuration.LocalEndPoint.ToString());

				return true;
			}
			catch (Exception e)
			{
				if(Logger.IsErrorEnabled)
					Logger.Error(string.Format("启动监听器时发生异常。套接字：{0}。异常信息：{1}", Configuration.LocalEndPoint, e.Message));

				// The listening socket that failed to start is closed, not left open.
				this.Socket.Close();
				this.Socket = null;
				return false;
			}
		}

		public void Stop()
		{
			if (Socket == null)
				return;

			// Checked again under the lock so two concurrent Stop calls close the socket only
			// once.
			lock (this)
			{
				if (Socket == null)
					return;

				m_acceptAsyncEventArgs.Completed -= new System.EventHandler<System.Net.Sockets.SocketAsyncEventArgs>((sender, e) => ProcessAccept(e));
				m_acceptAsyncEventArgs.Dispose();
				m_acceptAsyncEventArgs = null;

				try
				{
					Socket.Close();
				}
				finally
				{
					Socket = null;
				}

				if (Logger.IsVerboseEnabled)
					Logger.Verbose("监听器停止侦听端口：" + Configuration.LocalEndPoint.ToString());
			}
		}

		private void ProcessAccept(System.Net.Sockets.SocketAsyncEventArgs e)
		{
			System.Net.Sockets.Socket acceptSocket = null;

			if (e.SocketError != System.Net.Sockets.SocketError.Success)
			{
				var socketError = e.SocketError;

				// These errors are treated as the listener shutting down: the loop ends with no
				// log and no new accept.
				if (socketError == System.Net.Sockets.SocketError.OperationAborted
					|| socketError == System.Net.Sockets.SocketError.Interrupted
					|| socketError == System.Net.Sockets.SocketError.NotSocket)
				{
					return;
				}

				// Any other error is logged, and the loop still goes on to issue the next accept.
				Logger.Error(string.Format("异步接受客户端连接时发生套接字异常。错误码：{0}", (int)socketError));
			}
			else
			{
				acceptSocket = e.AcceptSocket;
			}

			var continueAccept = false;

			try
			{
				// AcceptSocket must be null before reuse so AcceptAsync creates a new socket for
				// the next connection.
				e.AcceptSocket = null;
				continueAccept = Socket.AcceptAsync(e);
			}

			catch (Exception exc)
			{
				// Set to true so the finally block does not call ProcessAccept again after a
				// failed AcceptAsync.
				continueAccept = true;

				if (exc is ObjectDisposedException || exc is System.NullReferenceException)
					return;

				Logger.Error(string.Format("异步接受客户端连接时发生套接字异常。异常信息：{0}", exc.Message));
			}
			finally
			{
				// Raised in finally, after the next accept is issued, so a socket already accepted
				// is still delivered even when re-arming threw.
				if (acceptSocket != null && RemoteSocketConnected != null)
					RemoteSocketConnected(this, new SocketEventArgs(acceptSocket));

				// A synchronous completion is processed by recursion, one stack frame per
				// back-to-back synchronous accept.
				if(! continueAccept)
					ProcessAccept(e);
			}
		}
	}
}
