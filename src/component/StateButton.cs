/*
 * Turns the button's selection state into callbacks by polling it each frame and firing only when
 * it changes.
 */
using System;
using UnityEngine.UI;

namespace component
{
    public class StateButton : Button
    {
        public Action onPress;
        public Action onNotPress;
        public Action onNormal;
        public Action onHighlighted;

        /// <summary>
        /// Starts at the enum's default value, so a button already in that state fires nothing on
        /// its first frame.
        /// </summary>
        private SelectionState lastState;

        private void Update()
        {
            if (lastState != this.currentSelectionState)
            {
                lastState = this.currentSelectionState;
                // Normal and Highlighted each fire their own callback and then onNotPress. Pressed
                // fires only onPress, and any other state just records the change.
                if (lastState == SelectionState.Normal)
                {
                    if (onNormal != null)
                        onNormal();
                    if (onNotPress != null)
                        onNotPress();
                }
                else if (lastState == SelectionState.Highlighted)
                {
                    if (onHighlighted != null)
                        onHighlighted();
                    if (onNotPress != null)
                        onNotPress();
                }
                else if (lastState == SelectionState.Pressed)
                {
                    if (onPress != null)
                    {
                        onPress();
                    }
                }
            }
        }
    }
}
