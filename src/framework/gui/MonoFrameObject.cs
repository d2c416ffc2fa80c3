/*
 * Dispatches MonoEvent.UPDATE on itself once per Unity frame; XLater and XTimer hook their
 * per-frame work onto this event.
 */
using framework.gui.events;
using framework.utils;
using UnityEngine;

namespace framework.gui
{
    public class MonoFrameObject : MonoEventDispatcher
    {
        void Update()
        {
            DispatchEvent(MonoEvent.UPDATE);
        }
    }
}
