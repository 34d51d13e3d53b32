/*
 * Connects a client socket to the rest of the game. On Awake it stores itself as the static
 * instance, subscribes its callbacks to socket connect, receive, close, error and connect-timeout
 * events, and registers with the message manager. Update pumps that event source and the message
 * manager once per frame. Connecting, whether called directly or through a connect message, closes
 * the old socket, resolves the configured host to an IP and connects to the configured port.
 * SendData starts a timer that any incoming message cancels; if the timer fires, the loading
 * display is hidden and the socket closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Pritenor.Serialization;
using EagleEyeHelp;
using Message;
using Common;
using System.Net.Sockets;
using System.Net;
using System.Xml.Serialization;
/// <summary>
/// SOCKET击菜函数实例
/// </summary>
public class SocketHandle : MsgHandler, ISocketHandle
{

    /// <summary>
    /// Set in Awake, so Instance() returns null until Awake has run.
    /// </summary>
    private static ISocketHandle _socketHandle;
    private int i = 0;

    /// <summary>
    /// Taken from ClientSocket.instance in the constructor; every connect, send and close call goes
    /// through this reference.
    /// </summary>
    private IClientSocket _pIClientSocket;


    /// <summary>
    /// Holds a single handler, so a later RegSocketHandler call replaces the earlier one.
    /// </summary>
    private SocketCallback _socketHandler;
    public SocketHandle() : base()
    {

        _pIClientSocket = ClientSocket.instance;
    }

    private void Awake()
    {
        _socketHandle = this;

        // Each listener added here is removed in OnDestroy with the same event code, so the two
        // lists must be changed together.
        ClientEvent.instance.RegistEventListener(EventTypeCode.SocketConnect, new ClientEvent.EventCallback(OnConnect));
        ClientEvent.instance.RegistEventListener(EventTypeCode.SocketReceive, new ClientEvent.EventCallback(OnMessageIncome));
        ClientEvent.instance.RegistEventListener(EventTypeCode.SocketClose, new ClientEvent.EventCallback(OnClose));
        ClientEvent.instance.RegistEventListener(EventTypeCode.SocketError, new ClientEvent.EventCallback(OnException));
        ClientEvent.instance.RegistEventListener(EventTypeCode.SocketConnectTimeout, new ClientEvent.EventCallback(OnConnectTimeOut));
        // A static setting that switches BinarySerializer to big-endian byte order for every user
        // of the serializer, not just this class.
        BinarySerializer.IsLittleEndian = false;
        MsgManager.instance.registerMsgDelegate(this);
    }
    void Start()
    {

    }
    void OnDestroy()
    {
        ClientEvent.instance.RemoveEventListener(EventTypeCode.SocketConnect, OnConnect);
        ClientEvent.instance.RemoveEventListener(EventTypeCode.SocketReceive, OnMessageIncome);
        ClientEvent.instance.RemoveEventListener(EventTypeCode.SocketClose, OnClose);
        ClientEvent.instance.RemoveEventListener(EventTypeCode.SocketError, OnException);
        ClientEvent.instance.RemoveEventListener(EventTypeCode.SocketConnectTimeout, OnConnectTimeOut);
        MsgManager.instance.unregisterMsgDelegate(this);
        Close(false);
    }
    //系统回调
    void Update()
    {
        ClientEvent.instance.OnTick();
        MsgManager.instance.update();
    }

    public static ISocketHandle Instance()
    {
        return _socketHandle;
    }

    public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        // The raw message id is cast to FunEnum; only connect is acted on, and every other value
        // is ignored.
        FunEnum mun = (FunEnum)uMsg;
        switch (mun)
        {
            case FunEnum.connect:
                {
                    // A non-null pMsgObj must be a boxed bool carrying the reconnect flag, so
                    // sending true leads to Connect(true).
                    if (pMsgObj != null)
                        Connect((bool)pMsgObj);
                    else
                        Connect();
                }
                break;
               
            default:
                break;
        }
    }

    public IClientSocket IClientSocket
    {
        get
        {
            return _pIClientSocket;
        }
    }

    public void Connect(bool reconnect = false)
    {
        // Closes the existing connection before every connect attempt.
        _pIClientSocket.Close();
        // The host name from shared configuration is resolved to an IP string before the connect
        // call.
        _pIClientSocket.Connect(DoGetHostAddresses(General.InstanceGeneralClasss.socketServerUrl), General.InstanceGeneralClasss.PortNumberValue, reconnect);
    }

    #region 做域名解析,WINDOWS可以直接连接域名,IOS需要转换成IP连接,限制IPV6
    /// <summary>
    /// IOS必须做此操作
    /// </summary>
    private string DoGetHostAddresses(string hostname)
    {
        // Dns.GetHostAddresses blocks until resolution completes and can return IPv4 and IPv6
        // entries; only the first entry is used.
        IPAddress[] IPs = Dns.GetHostAddresses(hostname);

        UnityEngine.Debug.Log(string.Format("GetHostAddresses({0}) returns:", hostname));

        return IPs[0].ToString();
    }
    #endregion

    /// <summary>
    /// 发送数据
    /// </summary>
    /// <param name="msg">被发送的数据</param>
    public void SendData(Message.Message.CustomMessage msg)
    {
        // Restarts the timer on each send, so the timeout counts from the latest send: with
        // TimeOutTime 10 and sends at 0 s and 4 s, TimeOut runs at 14 s unless a message arrives
        // first.
        if (IsInvoking("TimeOut"))
        {
            CancelInvoke("TimeOut");
        }
        Invoke("TimeOut", General.InstanceGeneralClasss.TimeOutTime);
        _pIClientSocket.SendData(msg);
    }

    /// <summary>
    /// 关闭socket
    /// </summary>
    public void Close(bool bNotify)
    {
        _pIClientSocket.Close(bNotify);
    }

    /// <summary>
    /// 注册处理响应
    /// </summary>
    public void RegSocketHandler(SocketCallback handler)
    {
        _socketHandler = handler;
    }

    /// <summary>
    /// 连接成功回调
    /// </summary>
    public void OnConnect(EventBase arg)
    {
       UnityEngine.Debug.Log(">>>>连接服务器成功<<<<");
        _socketHandler.OnConnect((bool)arg.eventValue[0]);
    }

    /// <summary>
    /// 收到数据回调
    /// </summary>
    public void OnMessageIncome(EventBase arg)
    {
        // Any incoming message cancels the pending timeout, whether or not it answers the last
        // send.
        if (base.IsInvoking("TimeOut"))
        {
            base.CancelInvoke("TimeOut");
        }

        UnityEngine.Debug.Log(">>>>socket消息进入<<<<");

        // The received message is read from slot 1 of the event values.
        Message.Message.CustomMessage container = (Message.Message.CustomMessage)arg.eventValue[1];

        // Unlike the other callbacks, this one checks the handler for null and skips forwarding
        // when none is registered.
        if (_socketHandler != null)
        {
            _socketHandler.OnMessageIncome(container);

        }
    }

    /// <summary>
    /// 关闭连接回调
    /// </summary>
    public void OnClose(EventBase arg)
    {
        UnityEngine.Debug.Log(">>>>连接关闭<<<<");
        _socketHandler.OnClose();
    }

    /// <summary>
    /// 异常回调
    /// </summary>
    public void OnException(EventBase arg)
    {
        UnityEngine.Debug.Log(">>>>连接异常<<<<");
        _socketHandler.OnException();
    }

    /// <summary>
    /// 连接超时
    /// </summary>
    public void OnConnectTimeOut(EventBase arg)
    {
        UnityEngine.Debug.Log(">>>>连接服务器超时<<<<");
        // Slot 0 is unboxed as a byte and widened to the int connectCount parameter, and slot 1 is
        // the reconnect flag.
        _socketHandler.OnConnectTimeOut((byte)arg.eventValue[0], (bool)arg.eventValue[1]);
    }

    /// <summary>
    /// 发送数据超时
    /// </summary>
    private void TimeOut()
    {
        // Runs only when the timer started in SendData expires; it hides loading and then closes
        // with notification turned on.
        @global.Global.GlobalSC.HideLoading();
        Close(true);
    }
    
}

/// <summary>
/// A base class with empty virtual callbacks; subclasses override the ones they need and pass
/// themselves to RegSocketHandler.
/// </summary>
public class SocketCallback : MsgHandler
{

    /// <summary>
    /// 连接成功回调
    /// </summary>
    public virtual void OnConnect(bool reconnect)
    {

    }

    /// <summary>
    /// 连接已关闭
    /// </summary>
    public virtual void OnClose()
    {

    }

    /// <summary>
    /// 连接异常
    /// </summary>
    public virtual void OnException()
    {
    }

    /// <summary>
    /// 收到数据回调
    /// </summary>
    public virtual void OnMessageIncome(Message.Message.CustomMessage cm)
    {
    }

    /// <summary>
    /// 连接超时
    /// </summary>
    public virtual void OnConnectTimeOut(int connectCount, bool reconnect)
    {

    }

}
