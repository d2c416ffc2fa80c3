/*
 * Relays Unity lifecycle callbacks (destroy, application focus change and quit) as MonoEvent
 * events on the dispatcher field. MonoObject.UpdateGameObject assigns that field after adding this
 * component.
 */
using framework.gui.events;
using UnityEngine;

namespace framework.gui
{
    public class MonoEventObject : MonoFrameObject
    {

        void OnDestroy()
        {
            // Each relay is skipped while dispatcher is null, for example when this component was
            // added without going through MonoObject.
            if (dispatcher != null)
            {
                dispatcher.DispatchEvent(MonoEvent.DESTROY);
            }
        }

        void OnApplicationFocus(bool focus)
        {
            // Gaining focus maps to ON_LIVE and losing focus maps to ON_DEAD.
            if (focus)
            {
                if (dispatcher != null)
                    dispatcher.DispatchEvent(MonoEvent.ON_LIVE);
            }
            else
            {
                if (dispatcher != null)
                    dispatcher.DispatchEvent(MonoEvent.ON_DEAD);
            }
        }

        void OnApplicationQuit()
        {
            if (dispatcher != null)
            {
                dispatcher.DispatchEvent(MonoEvent.APPLICATION_QUIT);
            }
        }
    }
}
