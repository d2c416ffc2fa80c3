/*
 * Holds a static reference resolution and a notch value, plus a conversion from a world position
 * to a point in a canvas's local UI space.
 */
using UnityEngine;

namespace framework.gui
{
    public class ScreenSize
    {
        public static Vector2 Resolution = new Vector2(1920,1080);
        public static int Notch = 150;
        public static Vector3 WorldToUIPoint2(Canvas canvas,Vector3 position)
        {
            Vector2 uiPos;
            // Converts world to screen through the canvas's worldCamera, then screen to the local
            // space of the canvas RectTransform. The canvas must have a worldCamera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, canvas.worldCamera.WorldToScreenPoint(position), canvas.worldCamera, out uiPos);
            return  uiPos;
        }
    }
}
