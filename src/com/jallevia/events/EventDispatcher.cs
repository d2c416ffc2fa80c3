using System;
using System.Collections.Generic;

namespace com.jallevia.events
{
    /// <summary>
    /// Listeners by event type. A listener is kept once per type; a dispatch calls the listeners
    /// that were there when it began, so listeners may add or remove listeners meanwhile.
    /// </summary>
    public class EventDispatcher
    {
        private Dictionary<string, List<Action<Event>>> listeners = new Dictionary<string, List<Action<Event>>>();

        public void AddEventListener(string type, Action<Event> listener)
        {
            List<Action<Event>> list;
            if (!listeners.TryGetValue(type, out list))
            {
                listeners[type] = list = new List<Action<Event>>();
            }
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void RemoveEventListener(string type, Action<Event> listener)
        {
            List<Action<Event>> list;
            if (listeners.TryGetValue(type, out list))
            {
                list.Remove(listener);
            }
        }

        public void RemoveAllListener()
        {
            listeners.Clear();
        }

        public void DispatchEvent(Event e)
        {
            List<Action<Event>> list;
            if (listeners.TryGetValue(e.type, out list))
            {
                foreach (var listener in list.ToArray())
                {
                    listener(e);
                }
            }
        }

        public void DispatchEvent(string type)
        {
            DispatchEvent(new Event(type));
        }
    }
}
