/*
 * Wraps one SocketClient and turns its connection lifecycle and incoming CustomMessages into
 * ClientEvent dispatches keyed by EventTypeCode. Connect builds the client, registers the codec
 * and handlers, then starts it. Close stops the client and clears it, and can suppress the next
 * SocketClose through the shared Notify flag.
 */
using UnityEngine;
using System;
using Pritenor.Net;
using Pritenor.Net.Protobuf;
using Message;
using Message.Message;


public class ClientSocket : IClientSocket
{
    SocketClient _socket;
    int _connectTimeoutCount;
    bool Reconnect;
    bool Notify = true;
    private ClientSocket()
    {
        _socket = null;
        _connectTimeoutCount = 0;
    }
    /// <summary>
    /// Every read builds a new ClientSocket, so callers must keep the returned object; two reads
    /// never share a connection.
    /// </summary>
    public static IClientSocket instance {
        get {
            return new ClientSocket ();
        }
    }

	public bool Connect(string ip, int port, bool reconnect = false)
	{
        // A second connection is refused while a client is held; after a failed start the stopped
        // client stays assigned, so Close must run before Connect can retry.
        if (_socket != null)
        {
            return false;

        }
		Reconnect = reconnect;
        _socket = new SocketClient(ip, port);
        RegListener();
        if (!_socket.IsRunning && !_socket.Start())
        {
            _socket.Stop();
			// The count grows with each failed attempt and resets only on success; for example,
			// the third failure in a row sends (byte)3 with the reconnect flag.
			object[] ob = new object[]{ (byte)(++_connectTimeoutCount), Reconnect };
            EventTypeCode eventName = EventTypeCode.SocketConnectTimeout;
            ClientEvent.instance.DispatchEvent(eventName, ob);
            return false;
        }
        _connectTimeoutCount = 0;
        return true;
    }
    public bool Close(bool bNotify = true)
    {
        if(_socket == null)
        {
            return false;
        }
        if (_socket.IsRunning)
        {
            // False makes the EndSession handler skip one SocketClose dispatch; that handler sets
            // it back to true.
            Notify = bNotify;
            _socket.Stop();
        }
        _socket = null;
        return true;
    }

    public bool SendData(CustomMessage message)
    {

        if(_socket == null)
        {
            return false;
        }
        _socket.Send(message);
        return true;
    }
    public bool isValid
    {
        get
        {
            if (_socket != null && _socket.IsRunning)
            {
                return true;
            }
            return false;
        }
    }

    private void RegListener()
    {
        _socket.RegisterHandler(new DelimitedPacketCodecHandler());
        _socket.RegisterIncomingMessageHandler<CustomMessage>((context, message) => {
            var  evObj = new object[]{context, message};
            EventTypeCode eventName = EventTypeCode.SocketReceive;
            ClientEvent.instance.DispatchEvent(eventName, evObj);
        });

        _socket.EndSession += (service, session) => {
            var evObj = new object[]{service, session};
            EventTypeCode eventName = EventTypeCode.SocketClose;
            if (Notify)
            {
                ClientEvent.instance.DispatchEvent(eventName, evObj);
            }
            Notify = true;
        };


        _socket.SessionError += (session, ex) => {
            var evObj = new object[]{session, ex};
            EventTypeCode eventName = EventTypeCode.SocketError;
            ClientEvent.instance.DispatchEvent(eventName, evObj);
        };
        _socket.BeginSession += this.Client_BeginSession;
    }

    private void Client_BeginSession(ISocketService service, SocketSession session)
    {
        var evObj = new System.Object[]{Reconnect, session};
        EventTypeCode eventName = EventTypeCode.SocketConnect;
        ClientEvent.instance.DispatchEvent(eventName, evObj);
    }
}
