/*
 * Lets a GameObject carry event listeners by wrapping an EventDispatcher in a MonoBehaviour. Each
 * method forwards straight to the public dispatcher field, so listeners added through either path
 * reach the same dispatcher.
 */
using System;
using com.jallevia.events;
using UnityEngine;
using Event = com.jallevia.events.Event;

namespace framework.utils
{
    public class MonoEventDispatcher : MonoBehaviour
    {
        public EventDispatcher dispatcher = new EventDispatcher();
        public void AddEventListener(string type, Action<Event> listener)
        {
            dispatcher.AddEventListener(type,listener);
        }

        public void RemoveEventListener(string type, Action<Event> listener)
        {
            dispatcher.RemoveEventListener(type, listener);
        }

        public void RemoveAllListener()
        {
            dispatcher.RemoveAllListener();
        }

        public void DispatchEvent(Event e)
        {
            dispatcher.DispatchEvent(e);
        }

        public void DispatchEvent(string type)
        {
            dispatcher.DispatchEvent(type);
        }
    }

}
