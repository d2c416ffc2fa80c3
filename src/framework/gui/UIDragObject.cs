/*
 * Forwards Unity pointer events on this object to callbacks that other code assigns, and skips any
 * callback left null. The names do not match the events: beginDrag runs on pointer down and
 * endDrag on pointer up, so both fire on a plain press with no movement. drag runs only on real
 * drag events.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace framework.gui
{
    public class UIDragObject : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
        , IPointerClickHandler
    {
        public System.Action<PointerEventData> beginDrag;
        public System.Action<PointerEventData> drag;
        public System.Action<PointerEventData> endDrag;
        public System.Action<PointerEventData> click;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (beginDrag != null)
            {
                beginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (drag != null)
            {
                drag(eventData);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (endDrag != null)
            {
                endDrag(eventData);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (click != null)
            {
                click(eventData);
            }
        }
    }
}
