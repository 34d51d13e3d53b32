/*
 * Context for the sending stage: its Completed action wraps the message that leaves the last
 * outgoing handler in a SendingRequest and passes it to the session's ProcessSendingRequest.
 */
namespace Pritenor.Net
{
    /// <summary>
    /// 发送消息处理器上下文。
    /// </summary>
    public class OutgoingMessageHandlerContext : SocketHandlerContext
    {
        internal OutgoingMessageHandlerContext(SocketSession session)
            : base(session.Service, session)
        {
            Completed = m => session.ProcessSendingRequest(new SendingRequest(m));
        }

        /// <summary>
        /// 获取当前已执行的阶段名称。
        /// </summary>
        internal override ProcessingStage CurrentStage
        {
            get { return ProcessingStage.Sending; }
        }
    }
}
