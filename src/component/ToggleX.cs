/*
 * A Toggle that reports value changes to one callback with itself and the new state, while Select
 * changes the state from code without triggering that callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace component
{
    [RequireComponent(typeof(RectTransform))]
    public class ToggleX : Toggle
    {
        UnityAction<ToggleX, bool> changedFunc;

        protected override void Awake()
        {
            base.Awake();
            onValueChanged.AddListener(OnChanged);
        }

        public void SetAction(UnityAction<ToggleX, bool> action)
        {
            changedFunc = action;
        }

        void OnChanged(bool bl)
        {
            changedFunc?.Invoke(this, bl);
        }

        //program call this func
        public void Select(bool bl)
        {
            if (isOn != bl)
            {
                // Runtime listeners are dropped so the isOn setter does not reach OnChanged; any
                // other runtime listeners are removed too, and only OnChanged is re-added.
                onValueChanged.RemoveAllListeners();
                isOn = bl;
                onValueChanged.AddListener(OnChanged);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            changedFunc = null;
        }
    }
}
