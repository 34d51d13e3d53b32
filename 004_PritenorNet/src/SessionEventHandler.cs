using System;

namespace Pritenor.Net
{
    /// <summary>
    /// 会话事件处理器
    /// </summary>
    public delegate void SessionEventHandler(ISocketService service, SocketSession session);

    /// <summary>
    /// 会话异常事件处理器
    /// </summary>
    public delegate void SessionExceptionEventHandler(SocketSession seesion, Exception exception);
}
