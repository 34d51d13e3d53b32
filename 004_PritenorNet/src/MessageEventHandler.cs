/*
 * Event signature carrying the service, the session and the message involved.
 */
namespace Pritenor.Net
{
	public delegate void MessageEventHandler(ISocketService service, SocketSession session, object message);
}
