/// <summary>
/// A message queued in MsgManager: its id and up to three arguments.
/// </summary>
public struct ccMESSAGE4
{
    public int uMsg;
    public object msgObj;
    public object wParam;
    public object lParam;
}

/// <summary>
/// A message queued in MsgManager for one handler only.
/// </summary>
public struct ccTARGETMESSAGE4
{
    public MsgHandler msgHandler;
    public ccMESSAGE4 tMessage;
}
