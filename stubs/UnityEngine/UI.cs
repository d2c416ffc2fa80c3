// Stand-in for the Unity engine (UnityEngine.UI): graphics, Image, Text, selectables (Button, Toggle, InputField)
// and GraphicRaycaster, which hit tests the graphics under its canvas. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material defaultMaterial => s_DefaultUI ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>
        /// Accepts every point; Unity's Image matches this only while alphaHitTestMinimumThreshold
        /// stays at zero, and otherwise tests the sprite's alpha.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        // No font here: each character is taken as half the font size wide.
        public virtual float preferredWidth => m_Text.Length * m_FontSize * 0.5f;
    }

    // Pointer handlers keep the selection state; a host delivers them with ExecuteEvents.
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
    {
        /// <summary>
        /// Unlike Unity's Selectable, this one has no OnPointerExit and no pointer-button or
        /// selection handling, so isPointerInside, once set, stays true.
        /// </summary>
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        [SerializeField] bool m_Interactable = true;
        [NonSerialized] bool isPointerInside, isPointerDown;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public virtual bool IsInteractable() => m_Interactable;

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed : isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        public virtual void OnPointerDown(PointerEventData eventData) { isPointerDown = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { isPointerDown = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity also requires the left pointer button; this stub ignores eventData.
            if (isActiveAndEnabled && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>
        /// Unity gives null here for a screen-space-overlay canvas; this stub has no render mode
        /// and always uses worldCamera.
        /// </summary>
        public override Camera eventCamera => GetComponent<Canvas>().worldCamera;

        // Hits, topmost first, of the active graphics under this canvas whose raycastTarget is on, whose rect
        // holds the point and whose raycast filter (Image.IsRaycastLocationValid) accepts it.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            Collect(transform, eventData.position, eventCamera, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        void Collect(Transform t, Vector2 pos, Camera cam, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var g in t.GetComponents<Graphic>())
                if (g.enabled && g.raycastTarget
                    && RectTransformUtility.ScreenPointToLocalPointInRectangle(g.rectTransform, pos, cam, out var local)
                    && g.rectTransform.rect.Contains(local)
                    && (!(g is ICanvasRaycastFilter f) || f.IsRaycastLocationValid(pos, cam)))
                    hits.Add(new RaycastResult { gameObject = g.gameObject, module = this });
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), pos, cam, hits);
        }
    }
}
