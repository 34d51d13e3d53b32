/// <summary>
/// EventBase
/// 事件对象
/// </summary>
public class EventBase
{

    /// <summary>
    /// The payload layout depends on the event; for SocketReceive, ClientSocket sends {context,
    /// message}.
    /// </summary>
    public object[] eventValue;

    public EventTypeCode sEventName;

    public EventBase()
    {
        sEventName = EventTypeCode.Undefined;
    }

    public EventBase(EventTypeCode eventName, object[] ev)
    {
        eventValue = ev;
        sEventName = eventName;
    }
}
