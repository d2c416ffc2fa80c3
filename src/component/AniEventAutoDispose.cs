/*
 * Destroys a GameObject when its AniEventBehaviour dispatches END. It subscribes in the
 * constructor and unsubscribes just before the destroy, so each instance acts at most once.
 */
using UnityEngine;

namespace component
{
    public class AniEventAutoDispose
    { 
        private GameObject gameObject;
        private AniEventBehaviour dispatcher;
        public AniEventAutoDispose(GameObject gameObject)
        { 
            this.gameObject = gameObject;
            // The GameObject must already carry an AniEventBehaviour; otherwise this is null and
            // the next line throws.
            dispatcher = gameObject.GetComponent<AniEventBehaviour>();
            dispatcher.AddEventListener(AniEventBehaviour.END, End);
        }

        void End(com.jallevia.events.Event e)
        {
            dispatcher.RemoveEventListener(AniEventBehaviour.END, End);
            Object.Destroy(gameObject);
        }
    }
}
