/*
 * Drives tooltip callbacks from a 2D collider: tips show on a press or on entry while any key or
 * button is held, and close on exit or on any frame where no input is held.
 */
using System;
using framework;
using UnityEngine;

namespace component
{
    public class TipsUsedBox2d : MonoBehaviour
    {
        public Action ShowTips;
        public Action CloseTips;
        public Action PointerDown;

        void OnMouseEnter()
        {
            if (Input.anyKey) Core.CallLater(ShowTips);
        }

        void OnMouseExit()
        {
            if (CloseTips != null) CloseTips();
        }

        void OnMouseDown()
        {
            if (framework.utils.TouchUtils.IsPointerOverUIObject()) return;
            Core.CallLater(ShowTips);
            if (PointerDown != null) PointerDown();
        }

        void Update()
        {
            if (Input.anyKey) return;
            if (CloseTips != null) CloseTips();
        }
    }
}
