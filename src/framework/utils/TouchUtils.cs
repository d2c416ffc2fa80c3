/*
 * Answers whether the pointer is over UI, and switches all UI input off and on by activating or
 * deactivating the current EventSystem's GameObject. While interaction is off, both hit tests
 * report true so callers treat the pointer as blocked. DisableInteractiveInTime pairs this with
 * Core.delay to restore input after a number of seconds.
 */
using System;
using com.jallevia.events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace framework.utils
{
    public class TouchEventArgs : EventArgs
    {
        public Vector2 touchedPos;

        public float twoMvDis = -1f;

        public TouchEventArgs(Vector2 pos, float mvDis)
        {
            // The position is stored after conversion by UnityHelper.GetGenScreenPos rather than
            // as passed in, while twoMvDis takes mvDis as given.
            touchedPos = UnityHelper.GetGenScreenPos(pos);
            twoMvDis = mvDis;
        }

        public override string ToString()
        {
            return string.Format("touchedPos: {0}\t twoMvDis: {1}", touchedPos, twoMvDis);
        }
    }

    public class TouchUtils
    {
        public static bool isInteractive = true;

        static EventSystem current;

        public static bool IsPointerOverUIObject()
        {
            if(!isInteractive)
            {
                return true;
            }
            if (EventSystem.current == null)
            {
                return true;
            }

            // Casts at the mouse position against every raycaster the EventSystem knows, so a hit
            // on any UI element counts as over UI.
            var eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y);
            var results = new System.Collections.Generic.List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        public static bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
        {
            if (!isInteractive)
            {
                return true;
            }

            if (EventSystem.current == null)
            {
                return true;
            }

            var eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = screenPosition;

            // Only this canvas's GraphicRaycaster is queried, so the canvas needs that component
            // and hits on other canvases are ignored.
            var canvasGraphicRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
            var results = new System.Collections.Generic.List<RaycastResult>();
            canvasGraphicRaycaster.Raycast(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        /// <summary>
        /// Keeps the last non-null EventSystem.current, so SetInteractive(true) still has an object
        /// to reactivate if current has become null while input was off.
        /// </summary>
        static public EventSystem Current
        {
            get
            {
                if (EventSystem.current != null)
                {
                    current = EventSystem.current;
                }
                return current;
            }
        }

        public static void SetInteractive(bool bl)
        {
            isInteractive = bl;
            if (Current != null)
            {
                Current.gameObject.SetActive(isInteractive);
            }
        }

        /// <summary>
        /// time is in seconds because SetTimeOut is called in its default non-frame mode, and
        /// Core.Init must have run so that Core.delay exists.
        /// </summary>
        public static void DisableInteractiveInTime(float time)
        {
            SetInteractive(false);
            Core.delay.SetTimeOut(EnableInteractive, time);
        }

        private static void EnableInteractive()
        {
            SetInteractive(true);
        }
    }
}
