/*
 * Forwards pointer down and click on this object to parameterless callbacks, each invoked only
 * when assigned.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace framework.gui
{
    public class UIInteractiveObject : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerClickHandler,
        IEndDragHandler, IDragHandler
    {
        public System.Action onClick;

        public System.Action onPointerDown;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDown != null)
            {
                onPointerDown();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick();
            }
        }

        /// <summary>
        /// The empty drag handlers make the event system send drags to this object, so drags are
        /// not passed up to a parent handler such as a ScrollRect.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
        }
    }
}
