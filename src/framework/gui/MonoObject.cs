/*
 * Plain event dispatcher that gets Unity lifecycle events and coroutines by attaching a
 * MonoEventObject to a GameObject and pointing that component's dispatcher back at itself.
 */
using UnityEngine;
using System.Collections;
using com.jallevia.events;

namespace framework.gui
{
    public class MonoObject : EventDispatcher
    {
        public MonoEventObject eventObj;

        public void UpdateGameObject(GameObject gameObject)
        {
            // Each call adds a new component and makes it the one eventObj refers to.
            eventObj = gameObject.AddComponent<MonoEventObject>();
            this.eventObj.dispatcher = this;
        }

        public void StartCoroutine(IEnumerator beginLoad)
        {
            // UpdateGameObject must run first, since eventObj stays null until then.
            this.eventObj.StartCoroutine(beginLoad);
        }
    }
}
