using Message.Message;

/// <summary>
/// The client's socket to the game server (ClientSocket).
/// </summary>
public interface IClientSocket
{
    bool Connect(string ip, int port, bool reconnect = false);
    bool Close(bool bNotify = true);
    bool SendData(CustomMessage message);
    bool isValid { get; }
}

/// <summary>
/// The game scenes' handle on the socket (SocketHandle.Instance()).
/// </summary>
public interface ISocketHandle
{
    void RegSocketHandler(SocketCallback handler);
    void SendData(CustomMessage msg);
    void Close(bool bNotify = true);
}
