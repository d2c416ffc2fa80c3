/*
 * An Image that accepts UI raycasts only while the mouse is outside this object's collider,
 * starting out accepting.
 */
using UnityEngine;
using UnityEngine.UI;

namespace component
{
    public class ImageColliderOut : Image
    {
        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return isIn;
        }

        void OnMouseOver()
        {
            isIn = false;
        }

        void OnMouseExit()
        {
            isIn = true;
        }

        bool isIn = true;
    }
}
