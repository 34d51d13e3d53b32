using System;
using System.Collections.Concurrent;

namespace Pritenor.Net
{
    /// <summary>
    /// 定义一个类，该类用于表示 Socket 会话当前关联的处理器上下文。
    /// </summary>
    public abstract class SocketHandlerContext
    {
        /// <summary>
        /// 初始化 <see cref="SocketHandlerContext"/> 类的新实例。
        /// </summary>
        /// <param name="service">当前 Socket 服务。</param>
        /// <param name="session">与当前处理器关联的 Socket 会话。</param>
        internal SocketHandlerContext(ISocketService service, SocketSession session)
        {
            // The Items dictionary is created once and only cleared on Reset, so entries written
            // by one handler are visible to the later handlers for the same message.
            Items = new ConcurrentDictionary<string, object>();
            Service = service;
            Session = session;
        }

        /// <summary>
        /// 获取当前已执行的阶段名称。
        /// </summary>
        internal abstract ProcessingStage CurrentStage { get; }

        /// <summary>
        /// 获取或设置当前处理器。
        /// </summary>
        internal ChainedSocketHandler CurrentHandler { get; set; }

        /// <summary>
        /// 获取或设置下一个处理器。
        /// </summary>
        internal ChainedSocketHandler NextHandler { get; set; }

        /// <summary>
        /// 获取或设置用于指示当前任务处理完成后应执行的操作。
        /// </summary>
        internal Action<object> Completed = message => { };

        /// <summary>
        /// 触发后续的处理器完成消息处理工作。
        /// </summary>
        /// <param name="context">与后续处理器关联的上下文实例。</param>
        /// <param name="message">要继续处理的消息。</param>
        public virtual void CallNextHandler(SocketHandlerContext context, object message)
        {
            // With no current handler (CallNextHandler called outside a chain), nothing is
            // forwarded and Completed never fires.
            if (CurrentHandler != null)
            {
                // The successor is taken from the chain link, not from context.NextHandler,
                // because ChainedSocketHandler.Process clears NextHandler on entry. It is kept in
                // a local, so a later link clearing context.NextHandler does not make this link
                // look like the end of the chain.
                ChainedSocketHandler next = CurrentHandler.NextHandler;
                context.NextHandler = next;
                if (next != null)
                {
                    // The next handler runs synchronously; the last link fires Completed.
                    next.Process(context, message, CurrentStage);
                }

                // 判断当前管道是否已达到处理管道的结尾，如果已达到，则触发已完成指示器。
                if (next == null)
                    Completed(message);
            }
        }

        /// <summary>
        /// 重置当前实例以便重用。
        /// </summary>
        /// <param name="session">新的 Socket 会话实例。</param>
        internal virtual void Reset(SocketSession session)
        {
            // Service and the handler pointers are kept across Reset; only per-message state is
            // cleared.
            Session = session;
            Items.Clear();
            LastError = null;
        }

        /// <summary>
        /// 获取当前 Socket 服务实例。
        /// </summary>
        public virtual ISocketService Service { get; internal set; }

        /// <summary>
        /// 获取当前 Socket 会话实例。
        /// </summary>
        public virtual SocketSession Session { get; internal set; }

        /// <summary>
        /// 获取当前处理器上下文中存储的内容集合。
        /// </summary>
        public ConcurrentDictionary<string, object> Items { get; private set; }

        /// <summary>
        /// 获取或设置当前处理器上下文发生的错误。
        /// </summary>
        public Exception LastError { get; set; }
    }
}
