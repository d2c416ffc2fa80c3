using framework.gui;
using UnityEngine;

namespace framework.utils
{
    public class UnityHelper
    {
        /// <summary>
        /// Scales a screen point to the design resolution in ScreenSize.Resolution.
        /// </summary>
        public static Vector2 GetGenScreenPos(Vector2 pos)
        {
            return new Vector2(pos.x * ScreenSize.Resolution.x / Screen.width, pos.y * ScreenSize.Resolution.y / Screen.height);
        }
    }
}
