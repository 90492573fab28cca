using System.Collections.Generic;

/// <summary>
/// Game-wide events by int id (EventID and the other id names). Handlers run in the order they were
/// added; a handler added with AddListenerOnce runs at the next dispatch of its id only.
/// </summary>
public class EventDispatcher : SingletonTemplate<EventDispatcher>
{
    private Dictionary<int, EventAction> listeners = new Dictionary<int, EventAction>();
    private Dictionary<int, EventAction> onceListeners = new Dictionary<int, EventAction>();

    /// <summary>
    /// Adding the same handler twice makes it run twice, so callers remove it first.
    /// </summary>
    public void AddListener(int evtId, EventAction handler)
    {
        EventAction old;
        listeners.TryGetValue(evtId, out old);
        listeners[evtId] = old + handler;
    }

    public void AddListenerOnce(int evtId, EventAction handler)
    {
        EventAction old;
        onceListeners.TryGetValue(evtId, out old);
        onceListeners[evtId] = old + handler;
    }

    public void RemoveListener(int evtId, EventAction handler)
    {
        Remove(listeners, evtId, handler);
        Remove(onceListeners, evtId, handler);
    }

    private static void Remove(Dictionary<int, EventAction> map, int evtId, EventAction handler)
    {
        EventAction old;
        if (map.TryGetValue(evtId, out old))
        {
            EventAction rest = old - handler;
            if (rest == null)
            {
                map.Remove(evtId);
            }
            else
            {
                map[evtId] = rest;
            }
        }
    }

    /// <summary>
    /// Runs the handlers registered when the dispatch starts; ones added or removed by a handler
    /// count from the next dispatch.
    /// </summary>
    public void DispatchEvent(int evtId, object para)
    {
        EventAction handlers;
        listeners.TryGetValue(evtId, out handlers);
        EventAction once;
        if (onceListeners.TryGetValue(evtId, out once))
        {
            onceListeners.Remove(evtId);
        }
        if (handlers != null)
        {
            handlers(evtId, para);
        }
        if (once != null)
        {
            once(evtId, para);
        }
    }
}
