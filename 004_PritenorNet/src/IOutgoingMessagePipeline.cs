/*
 * Pipeline of outgoing handlers run on a message a session sends.
 */
namespace Pritenor.Net
{
	public interface IOutgoingMessagePipeline : ISocketPipeline<IOutgoingMessageHandler>
	{
		void Execute(SocketSession session, object message);
	}
}
