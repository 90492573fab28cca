// Stand-in for FairyGUI's events: EventListener, EventContext and the callback delegates.
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    /// <summary>
    /// EventContext here carries only sender and data; FairyGUI's also has type, initiator and
    /// inputEvent, and supports StopPropagation and PreventDefault.
    /// </summary>
    public class EventContext
    {
        public object sender;
        public object data;
    }

    public class EventListener
    {
        readonly object _owner;
        readonly List<System.Delegate> _callbacks = new List<System.Delegate>();

        public EventListener(object owner)
        {
            _owner = owner;
        }

        public void Add(EventCallback0 callback) { AddDelegate(callback); }
        public void Add(EventCallback1 callback) { AddDelegate(callback); }
        public void Remove(EventCallback0 callback) { _callbacks.Remove(callback); }
        public void Remove(EventCallback1 callback) { _callbacks.Remove(callback); }

        public void Set(EventCallback0 callback)
        {
            _callbacks.Clear();
            AddDelegate(callback);
        }

        public void Set(EventCallback1 callback)
        {
            _callbacks.Clear();
            AddDelegate(callback);
        }

        public void Clear()
        {
            _callbacks.Clear();
        }

        void AddDelegate(System.Delegate callback)
        {
            // A callback that is already in the list is not added twice.
            if (callback != null && !_callbacks.Contains(callback))
            {
                _callbacks.Add(callback);
            }
        }

        public bool Call()
        {
            return Call(null);
        }

        public bool Call(object data)
        {
            if (_callbacks.Count == 0)
            {
                return false;
            }
            EventContext context = new EventContext { sender = _owner, data = data };
            foreach (System.Delegate d in _callbacks.ToArray())
            {
                if (d is EventCallback1 c1)
                {
                    c1(context);
                }
                else
                {
                    ((EventCallback0)d)();
                }
            }
            return true;
        }
    }
}
