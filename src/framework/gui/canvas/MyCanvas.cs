/*
 * Wraps a Canvas GameObject and converts world positions to canvas-local UI points. At
 * construction it also computes the centered area of the canvas pixel rect that matches the
 * ScreenSize reference aspect ratio.
 */
using UnityEngine;
using utils;

namespace framework.gui.canvas
{
    public class MyCanvas
    {
        public GameObject gameObject;
        public Canvas canvas;

        protected MonoEventObject mono;

        public Transform transform;

        public Rect size1080P;

        public MyCanvas(GameObject gameObject)
        {
            this.gameObject = gameObject;
            this.transform = gameObject.transform;
            canvas = gameObject.transform.GetComponent<Canvas>();
            // Computed only here, so later changes to the canvas pixel size do not update
            // size1080P.
            size1080P = Get1080PSacleSize();
        }

        public Vector3 WorldToUIPoint(Vector3 position)
        {
            Vector2 uiPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, canvas.worldCamera.WorldToScreenPoint(position), canvas.worldCamera, out uiPos);
            // The Vector2 widens to a Vector3 with z = 0.
            return uiPos;
        }

        /// <summary>
        /// Fits the largest rect with the reference aspect ratio inside the canvas pixel rect and
        /// centers it. For 2400x1080 pixels, scaleX 0.8 &lt; scaleY 1, so width becomes 1080 ×
        /// 1920/1080 = 1920 and the x offset is (2400 − 1920)/2 = 240, giving (240, 0, 1920, 1080).
        /// For 1920x1440, scaleX 1 &gt; scaleY 0.75, so height becomes 1080 with a y offset of 180.
        /// Equal ratios leave the full rect at the origin.
        /// </summary>
        private Rect Get1080PSacleSize()
        {
            float scaleX = ScreenSize.Resolution.x / canvas.pixelRect.size.x;
            float scaleY = ScreenSize.Resolution.y / canvas.pixelRect.size.y;
            float scale = ScreenSize.Resolution.x / ScreenSize.Resolution.y;

            var vector = new Vector2();
            var size = canvas.pixelRect.size.Clone();
            if (scaleX > scaleY)
            {
                size.y = size.x / scale;
                vector.y = (canvas.pixelRect.height - size.y) / 2;
            }else if(scaleX < scaleY)
            {
                size.x = size.y * scale;
                vector.x = (canvas.pixelRect.width - size.x) / 2;
            }

            return new Rect(vector, size);
        }
    }
}
