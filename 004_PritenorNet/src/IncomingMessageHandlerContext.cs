namespace Pritenor.Net
{
    /// <summary>
    /// 接收消息处理器上下文。
    /// </summary>
    public class IncomingMessageHandlerContext : SocketHandlerContext
    {
        /// <summary>
        /// 初始化 <see cref="IncomingMessageHandlerContext"/> 类的新实例。
        /// </summary>
        public IncomingMessageHandlerContext() : this(null)
        { }

        /// <summary>
        /// 初始化 <see cref="IncomingMessageHandlerContext"/> 类的新实例。
        /// </summary>
        /// <param name="session">与当前处理器关联的 Socket 会话。</param>
        public IncomingMessageHandlerContext(SocketSession session)
            : base(session != null ? session.Service : null, session)
        { }

        /// <summary>
        /// 向当前 Socket 会话的对方发送指定的消息内容。
        /// </summary>
        /// <param name="response">要发送的消息。</param>
        public void Reply(object response)
        {
            // Sending goes through the session, so the reply passes through the outgoing pipeline
            // like any other send.
            Session.Send(response);
        }

        /// <summary>
        /// 获取当前已执行的阶段名称。
        /// </summary>
        internal override ProcessingStage CurrentStage
        {
            get { return ProcessingStage.Receiving; }
        }
    }
}
