/*
 * Hands out SocketAsyncEventArgs bound to a socket and takes them back.
 */
using System.Net.Sockets;

namespace Pritenor.Net
{
	public interface IAsyncEventArgsProvider
	{
		SocketAsyncEventArgs GetAsyncEventArgs(Socket socket);
		void ReleaseAsyncEventArgs(SocketAsyncEventArgs e);
	}
}
