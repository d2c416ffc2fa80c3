using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch area for AdCamera: while touched, GetDirection is the unit direction from the touch
/// point to the drag point; zero otherwise.
/// </summary>
public class SimpleTouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private bool touched;
    private Vector2 origin;
    private Vector2 direction;

    public void OnPointerDown(PointerEventData data)
    {
        touched = true;
        origin = data.position;
        direction = Vector2.zero;
    }

    public void OnDrag(PointerEventData data)
    {
        if (touched)
        {
            direction = (data.position - origin).normalized;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        touched = false;
        direction = Vector2.zero;
    }

    public Vector2 GetDirection()
    {
        return direction;
    }
}
