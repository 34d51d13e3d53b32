/*
 * Connection pipeline whose Execute result decides if accepted sockets become sessions.
 */
using System.Net;
using System.Net.Sockets;

namespace Pritenor.Net
{
	public interface IConnectionPipeline : ISocketPipeline<IConnectionHandler>
	{
		bool Execute(SocketService service, IPEndPoint endPoint, Socket socket);
	}
}
