using com.jallevia.events;
using UnityEngine;

namespace game.events
{
    /// <summary>
    /// The main screen's dispatcher for drag, click and run events; root is the canvas that drag
    /// points are converted into.
    /// </summary>
    public class GameEventDispather : EventDispatcher
    {
        public RectTransform root;

        public GameEventDispather(RectTransform root)
        {
            this.root = root;
        }
    }
}
