/*
 * Client-side socket service exposing its connector and sending objects or raw packets.
 */
using System;
using System.Net.Sockets;

namespace Pritenor.Net
{
	public interface ISocketClient : ISocketService, IServiceProvider
	{
		SocketConnector Connector { get; }

		void Send(object message);
		void Send(byte[] packet);
	}
}
