// Stand-in for the Unity engine (UnityEngine.EventSystems): EventSystem, raycast results, pointer data, handler
// interfaces and ExecuteEvents (how a host delivers pointer events to the handlers on an object and its parents).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDestroy() { }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        // The first enabled EventSystem on an active object; null while none is (e.g. its object is inactive).
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Find(s => s.isActiveAndEnabled);
            }
        }

        protected override void OnEnable()
        {
            if (!systems.Contains(this)) systems.Add(this);
        }

        // Every enabled raycaster's hits (in the order the raycasters were enabled), each topmost first; an object once.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var found = new List<RaycastResult>();
            foreach (var r in BaseRaycaster.Active())
            {
                found.Clear();
                r.Raycast(eventData, found);
                // Unity instead sorts the hits of all raycasters together and does not drop
                // repeated objects.
                foreach (var hit in found)
                    if (!raycastResults.Exists(x => x.gameObject == hit.gameObject)) raycastResults.Add(hit);
            }
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable()
        {
            if (!all.Contains(this)) all.Add(this);
        }

        internal static List<BaseRaycaster> Active()
        {
            all.RemoveAll(r => r == null);
            return all.FindAll(r => r.isActiveAndEnabled);
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
    }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is ignored; Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        Camera pressCamera;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        // As in Unity, taken from the press raycast's module; a host may also set it.
        public Camera pressEventCamera
        {
            get => pressCamera != null ? pressCamera : pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null;
            set => pressCamera = value;
        }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);

        // Calls the handler on every enabled component of target that implements T; true if there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.GetComponents<Component>())
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled)) { functor(handler, eventData); any = true; }
            return any;
        }
    }
}
