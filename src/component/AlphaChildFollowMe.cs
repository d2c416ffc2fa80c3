/*
 * Keeps the Image color of every direct child, alpha included, equal to this object's own Image
 * color. It copies the color once in Awake and again each frame in Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace component
{
    public class AlphaChildFollowMe : MonoBehaviour
    {
        private List<UnityEngine.UI.Image> childImg;
        private UnityEngine.UI.Image image;
        void Awake()
        {
            image = GetComponent<UnityEngine.UI.Image>();
            // The child list is fixed here, so children added after Awake never follow the color.
            // Every direct child needs an Image, or the color assignment below fails on null.
            childImg = new List<UnityEngine.UI.Image>(transform.childCount);
            for (int i = 0; i < transform.childCount; i++)
            {
                var img = transform.GetChild(i).GetComponent<UnityEngine.UI.Image>();
                childImg.Add(img);

                img.color = image.color;
            }

        }

        void Update()
        {

            foreach (var item in childImg)
            {
                item.color = image.color;
            }
        }
    }
}
