/*
 * When useAuto is on, each size change moves this RectTransform's anchored y by the amount its
 * height exceeds that of its grandparent, so 500 against 300 gives 200. A grandparent with a
 * RectTransform is required.
 */
using UnityEngine;
using UnityEngine.UI;

namespace component
{
    public class AutoScroll : MonoBehaviour
    {


        private RectTransform rect;
        private RectTransform ppRect;

        public bool useAuto;

        void Awake()
        {
            rect = gameObject.GetComponent<RectTransform>();
            ppRect = gameObject.transform.parent.parent.gameObject.GetComponent<RectTransform>();


        }

        void OnRectTransformDimensionsChange()
        {
            if (useAuto && rect.sizeDelta.y > ppRect.sizeDelta.y)
            {
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x,
                    (rect.sizeDelta.y - ppRect.sizeDelta.y));

            }
        }
    }
}
