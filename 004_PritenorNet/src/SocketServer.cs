using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Pritenor.Net
{
	/// <summary>
	/// Accepts clients on every configured listener, keeps a session for each connection, and hands
	/// out pooled SocketAsyncEventArgs with preallocated buffers.
	/// </summary>
	public class SocketServer : SocketService, ISocketServer, IAsyncEventArgsProvider
	{
		private List<SocketListener> m_listeners;
		private ConcurrentDictionary<int, SocketSession> m_sessions;

		private SocketAsyncEventArgsPool m_asyncEventArgsPool;
		private SocketAsyncEventArgsBuffer m_bufferManager;

		private ConnectionHandlerContext m_connectionContext;

		/// <summary>
		/// 获取或设置服务器端配置。
		/// </summary>
		public new SocketServerConfig Configuration
		{
			get
			{
				return base.Configuration as SocketServerConfig;
			}

			protected set
			{
				base.Configuration = value;
			}
		}

		/// <summary>
		/// 获取监听器对象的集合。
		/// </summary>
		public IList<SocketListener> Listeners
		{
			get
			{
				return m_listeners;
			}
		}

		/// <summary>
		/// 获取连接上服务器的会话对象。
		/// </summary>
		public IDictionary<int, SocketSession> Sessions
		{
			get
			{
				return this.m_sessions;
			}
		}

		internal ConnectionHandlerContext ConnectionContext
		{
			get { return m_connectionContext; }

			set
			{
				m_connectionContext = value;
			}
		}

		internal virtual IConnectionPipeline ConnectionPipeline { get; set; }

		private class ServerCreatedSocketSession : SocketSession
		{
			public ServerCreatedSocketSession(ISocketService service, SocketListener listener, Socket socket) : base(service, socket)
			{
				this.Listener = listener;
			}

			/// <summary>
			/// 该连接的处理由哪个 <see cref="SocketListener"/> 对象负责。
			/// </summary>
			public SocketListener Listener { get; private set; }

		}

		protected SocketServer()
		{
			this.Configuration = new SocketServerConfig(new List<SocketListenerConfig>());
			this.ConnectionPipeline = new ConnectionPipeline();
		}

		/// <summary>
		/// 初始化一个 <see cref="SocketServer"/> 类的新实例。
		/// </summary>
		/// <param name="config"></param>
		public SocketServer(SocketServerConfig config)
		{
			this.Configuration = config;
			this.ConnectionPipeline = new ConnectionPipeline();
		}

		public SocketServer(int listenPort) : this(new SocketServerConfig(listenPort))
		{
		}

		public virtual ISocketService RegisterConnectionHandler(IConnectionHandler handler)
		{
			ConnectionPipeline.AddHandler(handler);
			return this;
		}

		/// <summary>
		/// <seealso cref="SocketServer.RegisterConnectionHandler(IConnectionHandler)"/>
		/// </summary>
		public ISocketService RegisterConnectionHandler(Action<SocketHandlerContext, Socket> handler)
		{
			RegisterConnectionHandler(new DelegateConnectionHandler(handler));
			return this;
		}

		/// <summary>
		/// <seealso cref="SocketServer.RegisterConnectionHandler(IConnectionHandler)"/>
		/// </summary>
		public ISocketService RegisterConnectionHandler(Func<SocketHandlerContext, Socket, IConnectionHandler> factory)
		{
			RegisterConnectionHandler(new DelegateConnectionHandlerFactory(factory));
			return this;
		}

		/// <summary>
		/// Runs on every Start, so each restart builds new pools; the connection pipeline is built
		/// once by the constructor, so handlers registered before Start or a restart are kept.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			this.m_connectionContext = new ConnectionHandlerContext(this);

			this.m_listeners = new List<SocketListener>();
			this.m_sessions = new ConcurrentDictionary<int, SocketSession>();

			int bufferSize = Configuration.BufferSize;

			// A buffer size of zero or less is replaced by 1024, and the config is updated too,
			// because sessions read BufferSize to size their receive buffers.
			if (bufferSize <= 0)
				Configuration.BufferSize = bufferSize = 1024;

			this.m_bufferManager = new SocketAsyncEventArgsBuffer(Configuration.MaxConnectionNumber, bufferSize);
			// Capacity is twice MaxConnectionNumber because each session takes two args, one for
			// receive and one for send. For 1000 connections that is 2000 slots, of which 1000 are
			// filled up front.
			this.m_asyncEventArgsPool = new SocketAsyncEventArgsPool(Configuration.MaxConnectionNumber * 2);

			SocketAsyncEventArgs arg;
			for (int i = 0; i < Configuration.MaxConnectionNumber; i++)
			{
				arg = new SocketAsyncEventArgs();

				this.m_bufferManager.SetBuffer(arg);
				this.m_asyncEventArgsPool.Push(arg);
			}
		}

		public override bool Start()
		{
			if (IsRunning)
				return true;

			// base.Start runs before Initialize, and IsRunning only becomes true once every
			// listener has started.
			base.Start();

			if (Logger.IsVerboseEnabled)
				Logger.Verbose("正在启动通信服务器……");

			Initialize();

			for (int i = 0; i < Configuration.Listeners.Count; i++)
			{
				var listener = CreateListener(Configuration.Listeners[i]);
				listener.RemoteSocketConnected += new EventHandler<SocketEventArgs>(ProcessAcceptedSocket);

				if (listener.Start())
				{
					m_listeners.Add(listener);
				}
				else
				{
					// One listener failing stops all the listeners started before it, so the
					// server is never left partly listening.
					for (int j = 0; j < m_listeners.Count; j++)
					{
						m_listeners[j].Stop();
						m_listeners[j] = null;
					}

					m_listeners.Clear();

					if (Logger.IsVerboseEnabled)
						Logger.Verbose("通信服务器启动失败。");

					return false;
				}
			}

			if (Logger.IsVerboseEnabled)
				Logger.Verbose("通信服务器启动成功。");

			base.IsRunning = true;

			OnServiceStarted();

			return true;
		}

		public override void Stop()
		{
			if (!IsRunning)
				return;

			if (Logger.IsVerboseEnabled)
				Logger.Verbose("正在停止通信服务器。");

			foreach (var listener in m_listeners)
			{
				listener.RemoteSocketConnected -= new EventHandler<SocketEventArgs>(ProcessAcceptedSocket);
				listener.Stop();
			}
			m_listeners.Clear();

			foreach (var session in m_sessions.Values)
			{
				session.Close();
			}
			m_sessions.Clear();

			this.m_bufferManager.Clear();
			this.m_asyncEventArgsPool.Clear();

			base.IsRunning = false;
			base.Stop();

			if (Logger.IsVerboseEnabled)
				Logger.Verbose("通信服务器已停止运行。");
		}

		/// <summary>
		/// Runs on the listener's accept thread. ConnectionContext is one shared object that is
		/// reset for each socket, so two accepts arriving at the same time share it.
		/// </summary>
		private void ProcessAcceptedSocket(object sender, SocketEventArgs e)
		{
			var listener = sender as SocketListener;
			ConnectionContext.Reset(this, listener.Socket.LocalEndPoint as IPEndPoint, e.Socket);

			var success = ConnectionPipeline.Execute(this, listener.Socket.LocalEndPoint as IPEndPoint, e.Socket);

			// A connection handler that rejects the socket means no session is created;
			// OnSessionClosing is still notified.
			if (!success)
			{
				OnSessionClosing(listener.Socket.LocalEndPoint as IPEndPoint, e.Socket);
				return;
			}

			var session = CreateSession(listener, e.Socket);
			if (session != null)
			{
				// The session is added before OnSessionCreated opens it, so a close while it opens
				// removes it again. The key is the socket handle, so a reused handle replaces the
				// older entry.
				m_sessions[session.Id] = session;
				OnSessionCreated(session);
			}
			else
			{
				OnSessionClosing(listener.Socket.LocalEndPoint as IPEndPoint, e.Socket);
			}
		}

		protected virtual SocketSession CreateSession(SocketListener listener, Socket socket)
		{
			return new ServerCreatedSocketSession(this, listener, socket);
		}

		/// <summary>
		/// Removes the session from the table before the base class raises its notifications.
		/// </summary>
		protected override void OnSeesionClosed(SocketSession session)
		{
			SocketSession removed;
			m_sessions.TryRemove(session.Id, out removed);

			base.OnSeesionClosed(session);

			session = null;
		}

		private SocketListener CreateListener(SocketListenerConfig socketListenerConfig)
		{
			return new SocketListener(socketListenerConfig);
		}
	
		/// <summary>
		/// When the pool is empty a new args object is created, so the pool never blocks; only
		/// such a new args takes a buffer from the buffer manager, because pooled args keep the
		/// buffer they were given.
		/// </summary>
		public override SocketAsyncEventArgs GetAsyncEventArgs(Socket socket)
		{
			SocketAsyncEventArgs arg;
			if (!this.m_asyncEventArgsPool.TryPop(out arg))
			{
				arg = new SocketAsyncEventArgs();
				this.m_bufferManager.SetBuffer(arg);
			}

			arg.AcceptSocket = socket;

			return arg;
		}

		public override void ReleaseAsyncEventArgs(SocketAsyncEventArgs e)
		{
			// The socket reference is cleared before the args go back to the pool, so the next
			// session does not inherit it. The args goes back with its buffer, which therefore
			// does not return to the buffer manager as well.
			e.AcceptSocket = null;

			this.m_asyncEventArgsPool.Push(e);
		}
	}
}
