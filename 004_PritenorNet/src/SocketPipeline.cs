/*
 * Builds handler chains for the connection, receiving and sending stages and runs messages through
 * them. Each pipeline keeps a singly linked list of ChainedSocketHandler links built by
 * AddHandler, and Execute chooses a context and calls InvokeHandler with the first link. A link's
 * Process records itself as the context's current handler and clears NextHandler before calling
 * the wrapped handler. That handler continues the chain through
 * SocketHandlerContext.CallNextHandler, and when no link follows, that call fires the context's
 * Completed action. The connection pipeline lets handler exceptions escape, while the receiving
 * and sending pipelines log and swallow them.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Pritenor.Net
{
    /// <summary>
    /// 链式结构的 Socket 处理器。
    /// </summary>
    internal class ChainedSocketHandler : ISocketHandler<object>
    {
        /// <summary>
        /// 获取或设置当前处理器。
        /// </summary>
        public ISocketHandler<object> CurrentHandler { get; set; }

        /// <summary>
        /// 获取或设置下一个处理器。
        /// </summary>
        public ChainedSocketHandler NextHandler { get; set; }

        /// <summary>
        /// 初始化 <see cref="ChainedSocketHandler"/> 类的新实例。
        /// </summary>
        /// <param name="handler">Socket 处理器。</param>
        public ChainedSocketHandler(ISocketHandler<object> handler)
        {
            CurrentHandler = handler;
        }

        /// <summary>
        /// 使用当前处理器处理指定的消息。
        /// </summary>
        /// <param name="context">处理器上下文对象。</param>
        /// <param name="message">要处理的消息对象。</param>
        /// <param name="stage">表示当前正在执行的处理阶段。</param>
        public void Process(SocketHandlerContext context, object message, ProcessingStage stage)
        {
            // CallNextHandler reads the successor from this link, so the link must be recorded on
            // the context before the handler runs.
            context.CurrentHandler = this;
            // Clears whatever successor an earlier link left on the shared context.
            context.NextHandler = null;

            CurrentHandler.Process(context, message, stage);
        }
    }

    /// <summary>
    /// 定义连接处理管道。
    /// </summary>
    internal class ConnectionPipeline : SocketPipelineBase, IConnectionPipeline
    {
        /// <summary>
        /// 使用指定的处理器上下文处理指定的消息。
        /// </summary>
        /// <param name="context">当前 Socket 处理器上下文。</param>
        /// <param name="message">要处理的消息。</param>
        /// <param name="chain">链式结构的处理器，可以通过该处理调用链处理当前消息。</param>
        public override void InvokeHandler(SocketHandlerContext context, object message, ISocketHandler<object> chain)
        {
            try
            {
                // The connection stage passes the accepted Socket as the message, so the cast
                // throws InvalidCastException for any other type.
                chain.Process(context, (Socket)message, ProcessingStage.Connection);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("连接处理管道在调用连接处理器时发生异常。异常信息：{0}", ex));
                // Unlike the other two pipelines, a handler exception here is logged and then
                // propagated to the caller of Execute.
                throw ex;
            }

            // An error a handler recorded without throwing is logged and cleared, because the same
            // context is reset and reused for the next connection and Reset does not clear
            // LastError.
            if (context.LastError != null)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("连接处理管道在调用连接处理器时发生异常。异常信息：{0}", context.LastError));
                context.LastError = null;
            }
        }

        /// <summary>
        /// 为管道执行 Socket 连接请求。
        /// </summary>
        /// <param name="service">当前正在为其执行 Socket 连接的服务实例。</param>
        /// <param name="endPoint">远程终结点。</param>
        /// <param name="socket">即将用于处理本次连接信息的 <see cref="System.Net.Sockets.Socket"/> 实例。</param>
        public virtual bool Execute(SocketService service, IPEndPoint endPoint, Socket socket)
        {
            // Every connection reuses the server's single ConnectionContext, which requires the
            // service to be a SocketServer. Reset stores the new endpoint and socket and sets
            // Allowed back to true, so a rejection from the previous connection is not kept.
            ConnectionHandlerContext ctx = ((SocketServer)service).ConnectionContext;
            ctx.Reset(endPoint, socket);

            // With no connection handlers registered, every connection is accepted.
            if (FirstHandler == null)
            {
                return true;
            }

            InvokeHandler(ctx, socket, FirstHandler);
            // Any handler may set Allowed to false to reject the connection. The value is read
            // only after the synchronous chain has returned.
            return ctx.Allowed;
        }

        /// <summary>
        /// Typed overload that admits only connection handlers into this chain.
        /// </summary>
        public void AddHandler(IConnectionHandler handler)
        {
            base.AddHandler(handler);
        }
    }

    /// <summary>
    /// 定义数据消息接收处理管道。
    /// </summary>
    internal class IncomingMessagePipeline : SocketPipelineBase, IIncomingMessagePipeline
    {
        /// <summary>
        /// 使用指定的处理器上下文处理指定的消息。
        /// </summary>
        /// <param name="context">当前 Socket 处理器上下文。</param>
        /// <param name="message">要处理的消息。</param>
        /// <param name="chain">链式结构的处理器，可以通过该处理调用链处理当前消息。</param>
        public override void InvokeHandler(SocketHandlerContext context, object message, ISocketHandler<object> chain)
        {
            try
            {
                chain.Process(context, message, ProcessingStage.Receiving);
            }
            catch (Exception ex)
            {
                // The exception is stored on the context rather than rethrown, so a failing
                // receive handler never reaches the caller of Execute. It is then logged below,
                // just like an error a handler set itself.
                context.LastError = ex;
            }

            if (context.LastError != null)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("请求处理管道在调用接收处理器时发生异常。异常信息：{0}", context.LastError));
                // Cleared so the error does not linger on the session's receiving context for the
                // next message.
                context.LastError = null;
            }
        }

        public void AddHandler(IIncomingMessageHandler handler)
        {
            base.AddHandler(handler);
        }

        /// <summary>
        /// 将指定的消息推进当前接收数据消息处理管道并进行处理。
        /// </summary>
        /// <param name="session">当前的 Socket 会话。</param>
        /// <param name="message">要推进处理管道以进行处理的消息。</param>
        public virtual void Execute(SocketSession session, object message)
        {
            if (FirstHandler != null)
            {
                InvokeHandler(session.ReceivingMessageContext, message, FirstHandler);
            }
            else
            {
                // With no receive handlers, the message is dropped and only a verbose log line
                // records it.
                if (Logger.IsVerboseEnabled)
                    Logger.Verbose("由于未设置消息接收处理器，系统无法进一步处理，数据被丢弃。");
            }
        }
    }

    /// <summary>
    /// 定义发送数据消息处理管道。
    /// </summary>
    internal class OutgoingMessagePipeline : SocketPipelineBase, IOutgoingMessagePipeline
    {
        /// <summary>
        /// 将指定的消息推进当前发送数据消息处理管道并进行处理。
        /// </summary>
        /// <param name="session">当前的 Socket 会话。</param>
        /// <param name="message">要推进处理管道以进行处理的消息。</param>
        public void Execute(SocketSession session, object message)
        {
            // Each message gets a fresh context, and the context's Completed action hands the
            // final message to the session's sending request.
            InvokeHandler(new OutgoingMessageHandlerContext(session), message, FirstHandler);
        }

        /// <summary>
        /// 使用指定的处理器上下文处理指定的消息。
        /// </summary>
        /// <param name="context">当前 Socket 处理器上下文。</param>
        /// <param name="message">要处理的消息。</param>
        /// <param name="chain">链式结构的处理器，可以通过该处理调用链处理当前消息。</param>
        public override void InvokeHandler(SocketHandlerContext context, object message, ISocketHandler<object> chain)
        {
            try
            {
                // With no outgoing handlers, the message goes straight to Completed, so it still
                // reaches the session unchanged.
                if (chain == null)
                {
                    context.Completed(message);
                    return;
                }

                // context.CurrentStage is Sending for the OutgoingMessageHandlerContext that this
                // pipeline creates.
                chain.Process(context, message, context.CurrentStage);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. If a handler throws before the chain ends,
                // Completed is not reached and the message is not handed to the session.
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("消息发送处理管道在调用消息发送处理器时发生异常。异常信息：{0}", ex));
            }

            if (context.LastError != null)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(string.Format("消息发送处理管道在调用消息发送处理器时发生异常。异常信息：{0}", context.LastError));
                context.LastError = null;
            }
        }

        public void AddHandler(IOutgoingMessageHandler handler)
        {
            base.AddHandler(handler);
        }
    }

    /// <summary>
    /// Holds the chain as head and tail links. Subclasses decide only how InvokeHandler runs the
    /// chain and how its errors are treated.
    /// </summary>
    internal abstract class SocketPipelineBase : ISocketPipeline<ISocketHandler<object>>
    {
        /// <summary>
        /// 表示消息处理链的第一个处理器。
        /// </summary>
        private ChainedSocketHandler m_firstHandler;

        /// <summary>
        /// 表示消息处理链的最后一个处理器。
        /// </summary>
        private ChainedSocketHandler m_lastHandler;

        /// <summary>
        /// 使用指定的处理器上下文处理指定的消息。
        /// </summary>
        /// <param name="context">当前 Socket 处理器上下文。</param>
        /// <param name="message">要处理的消息。</param>
        /// <param name="chain">链式结构的处理器，可以通过该处理调用链处理当前消息。</param>
        public abstract void InvokeHandler(SocketHandlerContext context, object message, ISocketHandler<object> chain);

        /// <summary>
        /// 获取当前处理管道处理的第一个处理器。
        /// </summary>
        public ChainedSocketHandler FirstHandler
        {
            get { return m_firstHandler; }
        }

        /// <summary>
        /// 获取当前处理管道处理的最后一个处理器。
        /// </summary>
        public ChainedSocketHandler LastHandler
        {
            get { return m_lastHandler; }
        }

        public virtual Exception LastError
        {
            get;
            protected set;
        }

        public virtual void AddHandler(ISocketHandler<object> handler)
        {
            // Each registration gets its own link, so handlers run in registration order, and
            // registering the same handler twice runs it twice.
            ChainedSocketHandler link = new ChainedSocketHandler(handler);
            if (m_firstHandler == null)
            {
                // For the first handler, the head and the tail are the same link.
                m_firstHandler = link;
                m_lastHandler = m_firstHandler;
            }
            else
            {
                // Later handlers are appended after the tail in constant time, and earlier links
                // stay unchanged.
                m_lastHandler.NextHandler = link;
                m_lastHandler = link;
            }
        }
    }
}
