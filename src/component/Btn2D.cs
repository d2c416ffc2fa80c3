/*
 * Forwards mouse press and release on this object's collider to optional callbacks, ignoring
 * presses that land on UI.
 */
using System;
using framework.utils;

namespace component
{
    public class Btn2D : MonoEventDispatcher
    {
        public Action mouseDown;
        public Action mouseUp;

        void OnMouseDown()
        {
            if (TouchUtils.IsPointerOverUIObject()) return;
            mouseDown?.Invoke();
        }

        void OnMouseUp()
        {
            mouseUp?.Invoke();
        }
    }
}
