using System.Collections.Generic;

/// <summary>
/// Socket events of ClientSocket.
/// </summary>
public enum EventTypeCode
{
    Undefined,
    SocketConnect,
    SocketReceive,
    SocketClose,
    SocketError,
    SocketConnectTimeout,
}

/// <summary>
/// Hands socket events to the main thread: DispatchEvent (called from socket threads) queues the
/// event, OnTick (called each frame by SocketHandle.Update) calls the registered listeners.
/// </summary>
public class ClientEvent
{
    public delegate void EventCallback(EventBase ev);

    public static readonly ClientEvent instance = new ClientEvent();

    private readonly Dictionary<EventTypeCode, EventCallback> _listeners = new Dictionary<EventTypeCode, EventCallback>();
    private readonly Queue<EventBase> _events = new Queue<EventBase>();

    public void RegistEventListener(EventTypeCode eventName, EventCallback callback)
    {
        EventCallback callbacks;
        _listeners.TryGetValue(eventName, out callbacks);
        _listeners[eventName] = callbacks + callback;
    }

    public void RemoveEventListener(EventTypeCode eventName, EventCallback callback)
    {
        EventCallback callbacks;
        if (_listeners.TryGetValue(eventName, out callbacks))
            _listeners[eventName] = callbacks - callback;
    }

    public void DispatchEvent(EventTypeCode eventName, object[] eventValue)
    {
        lock (_events)
        {
            _events.Enqueue(new EventBase(eventName, eventValue));
        }
    }

    public void OnTick()
    {
        while (true)
        {
            EventBase ev;
            lock (_events)
            {
                if (_events.Count == 0)
                    return;
                ev = _events.Dequeue();
            }
            EventCallback callbacks;
            // An event whose listeners were all removed (RemoveEventListener) has none to call.
            if (_listeners.TryGetValue(ev.sEventName, out callbacks) && callbacks != null)
                callbacks(ev);
        }
    }
}
