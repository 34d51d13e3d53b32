/*
 * Pipeline of incoming handlers run on a session's received message.
 */
namespace Pritenor.Net
{
	public interface IIncomingMessagePipeline : ISocketPipeline<IIncomingMessageHandler>
	{
		void Execute(SocketSession session, object message);
	}
}
