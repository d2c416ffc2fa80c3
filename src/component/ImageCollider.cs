/*
 * An Image that accepts UI raycasts only while the mouse is over this object's collider, tracked
 * through OnMouseOver and OnMouseExit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace component
{
    public class ImageCollider : Image
    {
        private bool isIn;

        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return isIn;
        }

        void OnMouseOver()
        {
            isIn = true;
        }

        void OnMouseExit()
        {
            isIn = false;
        }
    }
}
