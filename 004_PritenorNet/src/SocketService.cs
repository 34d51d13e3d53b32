/*
 * Provides the shared base for socket services. It keeps a type-keyed service registry, incoming
 * and outgoing message pipelines fed through delegate or factory handler adapters, session
 * lifecycle wiring with a thread-safe connection count, and abstract hooks for obtaining
 * SocketAsyncEventArgs. A session enters through OnSessionCreated, which subscribes to its events,
 * opens it, counts it and raises BeginSession. The session's Closing event shuts down and closes
 * its socket, and its Closed event unsubscribes, decrements the count and raises EndSession.
 * SocketClient builds on this with a SocketConnector: Start blocks on the connect, the connected
 * socket becomes its single session, and that session closing stops the client.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Pritenor.Net
{
    /// <summary>
    /// 套接字事件参数
    /// </summary>
    public class SocketEventArgs : EventArgs
    {
        /// <summary>
        /// 套接字
        /// </summary>
        public Socket Socket { get; protected set; }

        public SocketEventArgs(Socket socket)
            : base()
        {
            this.Socket = socket;
        }
    }

    /// <summary>
    /// 套节字服务配置
    /// </summary>
    public class SocketServiceConfig
    {
        public int BufferSize { get; set; }
    }

    /// <summary>
    /// 套节字服务
    /// </summary>
    public abstract class SocketService : ISocketService, System.IServiceProvider, IAsyncEventArgsProvider
    {
        #region 成员变量

        /// <summary>
        /// Keyed by the type argument given to RegisterService, not by the runtime type of the
        /// object, so one object can be registered under several interfaces.
        /// </summary>
        private Dictionary<Type, Object> m_objectFactory;

        /// <summary>
        /// 启动时间
        /// </summary>
        public DateTime StartedTime { get; protected set; }

        /// <summary>
        /// 停止时间
        /// </summary>
        public DateTime StoppedTime
        {
            // While the service runs this reports the current time, so a duration measured against
            // StartedTime keeps growing; after a stop it returns the time Stop recorded.
            get { return IsRunning ? DateTime.Now : this.lastStoppedTime; }
            protected set { this.lastStoppedTime = value; }
        }

        /// <summary>
        /// 同步锁
        /// </summary>
        public object SyncRoot { get; private set; }

        #endregion 成员变量

        #region 事件定义

        /// <summary>
        /// 会话开始
        /// </summary>
        public event SessionEventHandler BeginSession;

        /// <summary>
        /// 会话结束
        /// </summary>
        public event SessionEventHandler EndSession;

        /// <summary>
        /// 会话异常
        /// </summary>
        public event SessionExceptionEventHandler SessionError;

        /// <summary>
        /// 请求开始
        /// </summary>
        public event MessageEventHandler BeginRequest;

        /// <summary>
        /// 请求结束
        /// </summary>
        public event MessageEventHandler EndRequest;

        /// <summary>
        /// 服务开始
        /// </summary>
        public event Action<ISocketService> Started;

        /// <summary>
        /// 服务停止
        /// </summary>
        public event Action<ISocketService> Stopped;

        #endregion 事件定义

        #region 构造及初始化

        public SocketService()
        {
            SyncRoot = new object();
            m_objectFactory = new Dictionary<Type, Object>();

            // The service registers itself as its own event-argument provider, so
            // GetService<IAsyncEventArgsProvider>() returns this instance from construction
            // onward.
            RegisterService<IAsyncEventArgsProvider>(this);

            IncomingMessagePipeline = new IncomingMessagePipeline();
            OutgoingMessagePipeline = new OutgoingMessagePipeline();
        }

        /// <summary>
        /// 获取或设置配置
        /// </summary>
        public virtual SocketServiceConfig Configuration { get; protected set; }

        #endregion 构造及初始化

        #region 服务操作

        private bool m_isRunning = false;

        /// <summary>
        /// 是否正在运行
        /// </summary>
        public bool IsRunning
        {
            get { return m_isRunning; }
            protected set { m_isRunning = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Initialize()
        { }

        /// <summary>
        /// 开始服务
        /// </summary>
        public virtual bool Start()
        {
            // Only records the start time and reports success; derived services do the actual
            // starting and set IsRunning.
            this.StartedTime = DateTime.Now;

            return true;
        }

        private DateTime lastStoppedTime;

        /// <summary>
        /// 停止服务
        /// </summary>
        public virtual void Stop()
        {
            // The stop time is stored before Stopped fires, so Stopped handlers reading
            // StoppedTime while IsRunning is false see this value.
            lastStoppedTime = DateTime.Now;
            OnServiceStopped();
        }

        protected virtual void OnServiceStarted()
        {
            if (Started != null)
                Started(this);
        }

        protected virtual void OnServiceStopped()
        {
            if (Stopped != null)
                Stopped(this);
        }

        protected virtual void OnSessionError(SocketSession session, Exception ex)
        {
            if (SessionError != null)
                SessionError(session, ex);
        }
        #endregion 服务操作

        #region 服务提供

        /// <summary>
        /// 注册服务
        /// </summary>
        public ISocketService RegisterService<T>(T service)
            where T : class
        {
            // Indexer assignment replaces any earlier registration for the same T instead of
            // throwing; returning this lets registrations be chained.
            m_objectFactory[(typeof(T))] = service;
            return this;
        }

        public object GetService(Type serviceType)
        {
            // An unknown type gives null rather than an exception; with only the constructor's
            // registration, GetService(typeof(IAsyncEventArgsProvider)) returns this service while
            // GetService(typeof(SocketClient)) returns null.
            if (m_objectFactory.ContainsKey(serviceType))
                return m_objectFactory[serviceType];

            return null;
        }

        public T GetService<T>() where T : class
        {
            // The as cast also turns a stored object of an incompatible type into null.
            return GetService(typeof(T)) as T;
        }

        #endregion 服务提供

        #region 句柄注册

        #region 入请求句柄

        protected class DelegateIncomingMessageHandler<TMessage>
            : DelegateHandler<TMessage>, IIncomingMessageHandler
            where TMessage : class
        {
            public DelegateIncomingMessageHandler(Action<SocketHandlerContext, TMessage> handler)
                : base(handler)
            { }
            public void Process(SocketHandlerContext context, object message, ProcessingStage stage)
            {
                // IsAssignableFrom accepts subclasses and implementers, so a handler for a base
                // type also sees derived messages; any other message goes on through
                // CallNextHandler so later handlers still receive it.
                if (typeof(TMessage).IsAssignableFrom(message.GetType()))
                { base.Process(context, (TMessage)message, context.CurrentStage); }
                else
                { context.CallNextHandler(context, message); }
            }
        }

        public virtual ISocketService RegisterIncomingMessageHandler(IIncomingMessageHandler handler)
        {
            IncomingMessagePipeline.AddHandler(handler);
            return this;
        }

        /// <summary>
        /// 注册入请求消息处理程序工厂
        /// </summary>
        public ISocketService RegisterIncomingMessageHandlerFactory<TMessage>(
            Func<SocketSession, TMessage, ISocketHandler<TMessage>> factory)
            where TMessage : class
        {
            // Wrapping the factory lets a new handler be chosen for each session and message at
            // processing time.
            this.RegisterIncomingMessageHandler(
                new DelegateIncomingMessageHandlerFactory<TMessage>(factory));

            return this;
        }

        public ISocketService RegisterIncomingMessageHandler<TMessage>(
            Action<SocketHandlerContext, TMessage> handler)
            where TMessage : class
        {
            RegisterIncomingMessageHandler(
                new DelegateIncomingMessageHandler<TMessage>(handler));

            return this;
        }

        #endregion 入请求句柄

        #region 出请求句柄

        /// <summary>
        /// Unlike the incoming adapter, this one applies no type filter and receives every outgoing
        /// object.
        /// </summary>
        protected class DelegateOutgoingMessageHandler
            : DelegateHandler<object>, IOutgoingMessageHandler
        {
            public DelegateOutgoingMessageHandler(Action<SocketHandlerContext, object> handler)
                : base(handler)
            { }
        }

        public virtual ISocketService RegisterOutgoingMessageHandler(IOutgoingMessageHandler handler)
        {
            OutgoingMessagePipeline.AddHandler(handler);
            return this;
        }

        /// <summary>
        /// 注册出请求消息处理程序工厂
        /// </summary>
        public ISocketService RegisterOutgoingMessageHandlerFactory(
            Func<SocketSession, Object, ISocketHandler<Object>> factory)
        {
            RegisterOutgoingMessageHandler(
                new DelegateOutgoingMessageHandlerFactory(factory));

            return this;
        }

        public ISocketService RegisterOutgoingMessageHandler(
            Action<SocketHandlerContext, Object> handler)
        {
            RegisterOutgoingMessageHandler(
                new DelegateOutgoingMessageHandler(handler));

            return this;
        }

        #endregion 出请求句柄

        #region 套接字句柄

        /// <summary>
        /// Adapts a delegate that receives the raw Socket during connection processing.
        /// </summary>
        protected class DelegateConnectionHandler
            : DelegateHandler<Socket>, IConnectionHandler
        {
            public DelegateConnectionHandler(Action<SocketHandlerContext, Socket> handler)
                : base(handler)
            { }

            public void Process(SocketHandlerContext context, object message, ProcessingStage stage)
            {
                // Only the Connection stage is handled; other stages and non-Socket messages are
                // ignored without calling the next handler.
                if (stage == ProcessingStage.Connection)
                {
                    if (message is Socket)
                        base.Process(context, (Socket)message, stage);
                }
            }
        }

        /// <summary>
        /// Builds a connection handler on each call from the context and socket; when the factory
        /// returns null the socket is left unhandled.
        /// </summary>
        protected class DelegateConnectionHandlerFactory : IConnectionHandler
        {
            private Func<SocketHandlerContext, Socket, IConnectionHandler> m_factory;

            public DelegateConnectionHandlerFactory(
                Func<SocketHandlerContext, Socket, IConnectionHandler> factory)
            { m_factory = factory; }

            public void Process(SocketHandlerContext context, Socket message, ProcessingStage stage)
            {
                var handler = m_factory(context, message);
                if (handler != null)
                    handler.Process(context, message, context.CurrentStage);
            }

            public void Process(SocketHandlerContext context, object message, ProcessingStage stage)
            {
                // The direct cast means a message that is not a Socket throws InvalidCastException
                // here instead of being skipped.
                this.Process(context, (Socket)message, stage);
            }
        }

        #endregion 套接字句柄

        #region 委托处理程序

        /// <summary>
        /// On each message it asks the factory for a handler, using the context's session and the
        /// message, then forwards to that handler with context.CurrentStage; a null result drops
        /// the message.
        /// </summary>
        protected class DelegateHandlerFactory<TMessage>
            : ISocketHandler<TMessage>
            where TMessage : class
        {
            private Func<SocketSession, TMessage, ISocketHandler<TMessage>> m_factory;

            public DelegateHandlerFactory(
                Func<SocketSession, TMessage, ISocketHandler<TMessage>> factory)
            { this.m_factory = factory; }

            public void Process(SocketHandlerContext context, TMessage message, ProcessingStage stage)
            {
                var handler = m_factory(context.Session, message);
                if (handler != null)
                    handler.Process(context, message, context.CurrentStage);
            }
        }

        protected class DelegateIncomingMessageHandlerFactory<TMessage>
            : DelegateHandlerFactory<TMessage>, IIncomingMessageHandler
            where TMessage : class
        {
            public DelegateIncomingMessageHandlerFactory(
                Func<SocketSession, TMessage, ISocketHandler<TMessage>> factory)
                : base(factory)
            { }

            public void Process(SocketHandlerContext context, object message, ProcessingStage stage)
            {
                // A message of another type is neither processed nor passed to the next handler,
                // unlike DelegateIncomingMessageHandler, which calls CallNextHandler.
                if (message is TMessage)
                    base.Process(context, (TMessage)message, context.CurrentStage);
            }
        }

        protected class DelegateOutgoingMessageHandlerFactory
            : DelegateHandlerFactory<Object>, IOutgoingMessageHandler
        {
            public DelegateOutgoingMessageHandlerFactory(
                Func<SocketSession, Object, ISocketHandler<Object>> factory)
                : base(factory)
            { }
        }

        /// <summary>
        /// Invokes the wrapped delegate with only the context and the typed message; the stage
        /// argument is not passed on.
        /// </summary>
        protected class DelegateHandler<TMessage>
            : ISocketHandler<TMessage>
            where TMessage : class
        {
            private Action<SocketHandlerContext, TMessage> m_handler;
            private DelegateHandler()
            { }

            public DelegateHandler(Action<SocketHandlerContext, TMessage> handler)
            { m_handler = handler; }

            public void Process(SocketHandlerContext context, TMessage message, ProcessingStage stage)
            { m_handler(context, message); }
        }

        #endregion 委托处理程序

        #endregion 句柄注册

        #region 会话处理

        /// <summary>
        /// 设置套接字会话
        /// </summary>
        /// <param name="session"></param>
        protected virtual void OnSessionCreated(SocketSession session)
        {
            // The service's handlers are attached before Open, so events the session raises from
            // opening onward reach this service.
            session.Closing += OnSessionClosing;
            session.Closed += OnSeesionClosed;
            session.Error += OnSessionError;

            session.Open();

            // The count rises before BeginSession fires, so BeginSession handlers already see this
            // session included in ConnectionCount.
            IncrementConnectionCount();

            if (BeginSession != null)
                BeginSession(this, session);
        }

        protected virtual void OnSeesionClosed(SocketSession session)
        {
            // The same methods on the same service were added in OnSessionCreated, so these
            // removals detach them and the session keeps no references back to this service.
            session.Closing -= OnSessionClosing;
            session.Closed -= OnSeesionClosed;
            session.Error -= OnSessionError;

            // The count drops before EndSession fires, so EndSession handlers see it without this
            // session.
            DecrementConnectionCount();

            if (EndSession != null)
                EndSession(this, session);
        }

        /// <summary>
        /// Bridges the session's Closing event to the overridable overload, passing the session's
        /// local endpoint.
        /// </summary>
        private void OnSessionClosing(SocketSession session, Socket socket)
        {
            OnSessionClosing(session.LocalEndPoint, socket);
        }

        protected virtual void OnSessionClosing(System.Net.IPEndPoint localEP, Socket socket)
        {
            if (socket == null)
                return;

            // Shutdown and Close are guarded separately, so an exception from Shutdown still lets
            // Close run and release the socket.
            try { socket.Shutdown(SocketShutdown.Both); }
            catch (Exception)
            { }

            try { socket.Close(); }
            catch (Exception)
            { }
        }
        #endregion 会话处理

        #region 消息管线

        public virtual IIncomingMessagePipeline IncomingMessagePipeline { get; set; }

        public virtual IOutgoingMessagePipeline OutgoingMessagePipeline { get; set; }

        /// <summary>
        /// The events bracket the pipeline run on the calling thread; if the pipeline throws,
        /// EndRequest is not raised.
        /// </summary>
        public virtual void ProcessIncomingMessage(SocketSession session, Object message)
        {
            if (BeginRequest != null)
                BeginRequest(this, session, message);

            IncomingMessagePipeline.Execute(session, message);

            if (EndRequest != null)
                EndRequest(this, session, message);
        }

        public virtual void ProcessOutgoingMessage(SocketSession session, Object message)
        {
            // Outgoing messages raise no request events and only run the pipeline.
            OutgoingMessagePipeline.Execute(session, message);
        }

        #endregion 消息管线

        #region 连接计数

        /// <summary>
        /// Changed only through Interlocked calls, so concurrent session opens and closes don't
        /// lose updates; Interlocked.Read keeps the 64-bit value from being read half-written in a
        /// 32-bit process.
        /// </summary>
        private long m_connectionCount = 0;

        /// <summary>
        ///  连接数
        /// </summary>
        public long ConnectionCount
        {
            get { return System.Threading.Interlocked.Read(ref m_connectionCount); }
        }

        /// <summary>
        /// 减少连接数
        /// </summary>
        protected virtual void DecrementConnectionCount()
        {
            System.Threading.Interlocked.Decrement(ref m_connectionCount);
        }

        /// <summary>
        /// 增加连接数
        /// </summary>
        protected virtual void IncrementConnectionCount()
        {
            System.Threading.Interlocked.Increment(ref m_connectionCount);
        }

        #endregion 连接计数

        /// <summary>
        /// Derived services decide where the arguments and their buffers come from; SocketClient
        /// allocates fresh ones and disposes them on release.
        /// </summary>
        public abstract SocketAsyncEventArgs GetAsyncEventArgs(Socket socket);

        public abstract void ReleaseAsyncEventArgs(SocketAsyncEventArgs e);
    }

    /// <summary>
    /// Pre-fills a concurrent bag with bufferNum arrays of bufferSize bytes and hands them out to
    /// event arguments.
    /// </summary>
    internal class SocketAsyncEventArgsBuffer
    {
        System.Collections.Concurrent.ConcurrentBag<byte[]> m_buffers;

        int m_bufferSize;

        public SocketAsyncEventArgsBuffer(int bufferNum, int bufferSize)
        {
            this.m_bufferSize = bufferSize;

            m_buffers = new System.Collections.Concurrent.ConcurrentBag<byte[]>();

            for (int i = 0; i < bufferNum; i++)
            {
                m_buffers.Add(new byte[bufferSize]);
            }
        }

        public void SetBuffer(SocketAsyncEventArgs args)
        {
            // TryTake itself tells whether a pooled buffer was left, so another thread taking the
            // last one cannot leave buffer null.
            byte[] buffer = null;
            if (m_buffers.TryTake(out buffer))
            {
                // Every buffer is assigned with offset 0 and the full configured size, whether it
                // came from the bag or was newly made.
                args.SetBuffer(buffer, 0, m_bufferSize);
            }
            else
            {
                // An empty bag falls back to a new allocation, so with bufferNum 2 the third call
                // allocates a fresh array instead of failing.
                args.SetBuffer(new byte[m_bufferSize], 0, m_bufferSize);
            }
        }

        /// <summary>
        /// Drains the bag and leaves the arrays to the garbage collector.
        /// </summary>
        public void Clear()
        {
            byte[] buffer = null;
            while (m_buffers.TryTake(out buffer))
            { buffer = null; }
        }
    }

    /// <summary>
    /// Keeps SocketAsyncEventArgs objects for reuse in a ConcurrentBag, which is thread-safe but
    /// unordered, so a pop may return any pooled instance rather than the last one pushed.
    /// </summary>
    internal class SocketAsyncEventArgsPool
    {
        System.Collections.Concurrent.ConcurrentBag<SocketAsyncEventArgs>
           m_pool;

        /// <summary>
        /// Constructor
        /// </summary>
        public SocketAsyncEventArgsPool(int capacity)
        {
            m_pool = new System.Collections.Concurrent.ConcurrentBag<SocketAsyncEventArgs>();
        }

        /// <summary>
        /// Push a new SocketAsyncEventArg instance into the pool.
        /// </summary>
        public void Push(SocketAsyncEventArgs args)
        {
            m_pool.Add(args);
        }

        public SocketAsyncEventArgs Pop()
        {
            SocketAsyncEventArgs arg;
            // When the bag is empty TryTake leaves arg null, so Pop returns null instead of
            // throwing; TryPop reports the same case as false.
            m_pool.TryTake(out arg);

            return arg;
        }

        public bool TryPop(out SocketAsyncEventArgs e)
        {
            return m_pool.TryTake(out e);
        }

        /// <summary>
        /// A concurrent bag's Count is a snapshot that other threads can change at once.
        /// </summary>
        public int Count { get { return m_pool.Count; } }

        public void Clear()
        {
            SocketAsyncEventArgs e = null;
            // Each object drained here is disposed, so none of them may still be in use by a
            // pending socket operation when Clear runs.
            while (m_pool.TryTake(out e))
            { e.Dispose(); e = null; }
        }
    }

    /// <summary>
    /// 套接字客户端
    /// </summary>
    public class SocketClient : SocketService, ISocketClient
    {
        #region 成员变量

        /// <summary>
        /// Holds at most one session: it is set when the connector reports a connected socket and
        /// cleared when that session closes or the client stops.
        /// </summary>
        SocketSession m_session;

        /// <summary>
        /// 获取客户端会话
        /// </summary>
        public SocketSession Session
        {
            get { return m_session; }
        }

        /// <summary>
        /// Hides the base Configuration with the client type; the getter yields null if the stored
        /// configuration is not a SocketClientConfig.
        /// </summary>
        public new SocketClientConfig Configuration
        {
            get { return base.Configuration as SocketClientConfig; }
            protected set { base.Configuration = value; }
        }

        public SocketConnector Connector { get; private set; }

        #endregion 成员变量

        #region 构造及初始化

        /// <summary>
        /// Uses a 256-byte receive buffer by default.
        /// </summary>
        public SocketClient(string serverOrAddress, int port)
            : this(serverOrAddress, port, 256)
        { }

        public SocketClient(string serverOrAddress, int port, int bufferSize)
            : this(new SocketClientConfig(new SocketConnectorConfig(serverOrAddress, port), bufferSize))
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        public SocketClient(SocketClientConfig config)
            : base()
        {
            this.Configuration = config;
        }

        /// <summary>
        /// Runs on every Start, so each start gets a fresh SocketConnector subscribed to
        /// RemoteSocketConnected, replacing the one Stop dropped.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            int bufferSize = Configuration.BufferSize;
            // A zero or negative size becomes 256 and is written back into the configuration, so
            // GetAsyncEventArgs later sizes its buffers from the corrected value.
            if (bufferSize <= 0)
                Configuration.BufferSize = bufferSize = 256;

            this.Connector = CreateConnector(Configuration.Connector);

            this.Connector.RemoteSocketConnected += new EventHandler<SocketEventArgs>(ProcessConnectedSocket);
        }

        void ProcessConnectedSocket(object sender, SocketEventArgs e)
        {
            SocketConnector connector = sender as SocketConnector;

            // Runs inside the connector's connect processing, before Connector.Start returns, so
            // the session is opened and counted before Start sets IsRunning.
            m_session = CreateSession(connector, e.Socket);
            OnSessionCreated(m_session);
        }

        protected virtual SocketSession CreateSession(SocketConnector connector, Socket socket)
        {
            return new ClientCreatedSocketSession(this, connector, socket);
        }

        class ClientCreatedSocketSession : SocketSession
        {
            public ClientCreatedSocketSession(ISocketService service,
                SocketConnector connector, Socket socket)
                : base(service, socket)
            {
                Connector = connector;
            }

            public SocketConnector Connector { get; private set; }
        }

        private SocketConnector CreateConnector(SocketConnectorConfig socketConnectorConfig)
        {
            return new SocketConnector(socketConnectorConfig);
        }

        protected override void OnSeesionClosed(SocketSession session)
        {
            base.OnSeesionClosed(session);

            // A closed session ends the client: the reference is cleared and, if the client is
            // still running, the whole client stops; during Stop, IsRunning is already false, so
            // this does not call Stop again.
            m_session = null;
            if (IsRunning)
                Stop();
        }
        #endregion 构造及初始化

        #region 启动与停止

        public override bool Start()
        {
            // A second Start while running returns true without connecting again.
            if (IsRunning)
                return true;

            if (Logger.IsVerboseEnabled)
                Logger.Verbose("正在启动通信客户端……");

            Initialize();

            base.Start();

            // Blocks until the connect attempt finishes; IsRunning and Started are set only on
            // success, so a failed connect leaves the client stopped while it keeps the new
            // connector.
            if (Connector.Start())
            {
                if (Logger.IsVerboseEnabled)
                    Logger.Verbose("通信客户端启动成功。");

                IsRunning = true;

                OnServiceStarted();

                return true;
            }
            else
            {
                if (Logger.IsVerboseEnabled)
                    Logger.Verbose("通信客户端启动失败。");

                IsRunning = false;

                return false;
            }
        }

        public override void Stop()
        {
            if (!IsRunning)
                return;

            if (Logger.IsVerboseEnabled)
                Logger.Verbose("正在停止通信客户端。");

            // IsRunning is cleared before the session is closed, so if that close reaches
            // OnSeesionClosed it does not call Stop again.
            IsRunning = false;

            if (m_session != null)
            {
                m_session.Close();
            }

            if (Connector != null)
            {
                // Dropping the connector means the next Start's Initialize creates a new one.
                Connector.Stop();
                Connector = null;
            }

            base.Stop();

            m_session = null;
            if (Logger.IsVerboseEnabled)
                Logger.Verbose("通信客户端已停止运行。");
        }
        #endregion 启动与停止

        #region 数据发送

        public void Send(object message)
        {
            // Unless the client is running and has a session, the message is dropped silently and
            // no error is returned.
            if (IsRunning && m_session != null)
                m_session.Send(message);
        }

        public void Send(byte[] packet)
        {
            if (IsRunning && m_session != null)
                m_session.Send(packet);
        }

        #endregion 数据发送

        #region 异步事件参数

        public override SocketAsyncEventArgs GetAsyncEventArgs(Socket socket)
        {
            // Each call allocates new arguments and a new buffer of Configuration.BufferSize bytes
            // instead of drawing from a pool, and copies the socket's remote endpoint into them.
            SocketAsyncEventArgs args = new SocketAsyncEventArgs();
            args.SetBuffer(new byte[Configuration.BufferSize], 0, Configuration.BufferSize);

            args.RemoteEndPoint = socket.RemoteEndPoint;

            return args;
        }

        public override void ReleaseAsyncEventArgs(SocketAsyncEventArgs e)
        {
            e.Dispose();
            // Assigning null only clears the local parameter and leaves the caller's reference
            // unchanged.
            e = null;
        }
        #endregion 异步事件参数
    }
}
