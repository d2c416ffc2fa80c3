/*
 * Base wrapper that joins an EventDispatcher to a Unity GameObject, so plain C# classes such as
 * TabGroup can drive UI. The mouse and MonoEventObject helpers are fetched or added lazily on
 * first use. Clicks reach OnClickHandler only after UseClick assigns it to the interaction
 * component.
 */
using com.xun.events;
using framework.gui;
using UnityEngine;
using utils;

namespace uihandler
{
    public class UIItem : EventDispatcher
    {
        public GameObject gameObject;
        /// <summary>
        /// Computed from gameObject on each access, so it throws until SetTransform has run.
        /// </summary>
        public Transform transform => this.gameObject.transform;
        public RectTransform rect;
        private MonoEventObject _mono;
        protected MonoEventObject mono
        {
            get
            {
                // Looks for an existing component first, adds one only if none is found, and
                // caches the result for later calls.
                if (_mono == null)
                {
                    _mono = this.gameObject.GetComponent<MonoEventObject>();
                }
                return _mono ??
                (_mono = this.transform.gameObject.AddComponent<MonoEventObject>());
            }
        }

        private UIInteractiveObject _mouse;
        protected UIInteractiveObject mouse
        {
            get
            {
                if (_mouse == null)
                {
                    _mouse = this.gameObject.GetComponent<UIInteractiveObject>();
                }
                return _mouse ??
                (_mouse = this.transform.gameObject.AddComponent<UIInteractiveObject>());
            }
        }

        public virtual void UseClick()
        {
            mouse.onClick = OnClickHandler;
        }

        protected virtual void OnClickHandler()
        { }

        protected virtual void ShowTips() { }
        protected virtual void CloseTips() { }

        public UIItem(Transform transformV)
        {
            // A null transform leaves the item unbound; a subclass can bind it later through
            // SetTransform.
            if (transformV != null)
                this.SetTransform(transformV);
        }

        protected void SetTransform(Transform transformV)
        {
            this.gameObject = transformV.gameObject;
            // rect stays null when the object has no RectTransform.
            this.rect = transformV.GetComponent<RectTransform>();
        }

        protected void print(object obj)
        {
            Debug.Log(obj.ToString());
        }

        public T GetChild<T>(string childName)
        {
            return UnityUtils.GetChild<T>(this.transform, childName);
        }

        public Transform Find(string childName)
        {
            return transform.Find(childName);
        }

        public virtual void SetActive(bool bl)
        {
            gameObject.SetActive(bl);
        }

    }

}
