/*
 * Controls an orthographic camera's zoom: Awake sets the normal size, ChangeOrthographicSize
 * subtracts a delta clamped between the minimum and normal sizes and dispatches CHANGED only when
 * the size really changes, and GetSacle reports the size relative to normal.
 */
using component.events;
using framework.utils;
using UnityEngine;

namespace component
{
    public class MainCamera : MonoEventDispatcher
    {
        public const float orthographicSizeMin = 3.4f;
        public const float orthographicSizeNormal = 5.4f;
        public Camera cameraItem;

        void Awake()
        {
            cameraItem = transform.GetComponent<Camera>();
            cameraItem.orthographicSize = orthographicSizeNormal;
        }

        public virtual float GetSacle()
        {
            return cameraItem.orthographicSize / orthographicSizeNormal;
        }

        public void ChangeOrthographicSize(float f)
        {
            // A positive f zooms in, e.g. 5.4 - 3 = 2.4 clamps up to 3.4; a negative f can never
            // go past 5.4.
            var size = cameraItem.orthographicSize - f;
            if (size < orthographicSizeMin)
            {
                size = orthographicSizeMin;
            }
            else if (size > orthographicSizeNormal)
            {
                size = orthographicSizeNormal;
            }

            if (cameraItem.orthographicSize == size) return;
            cameraItem.orthographicSize = size;
            DispatchEvent(ComponentEvent.CHANGED);
        }
    }
}
