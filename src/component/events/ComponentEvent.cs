/*
 * Event type for component notifications, carrying an expand flag and an index alongside string
 * type names for mouse, expand and selected events.
 */
using com.jallevia.events;

namespace component.events
{
    public class ComponentEvent : Event
    {
        public bool isExpand;
        public int index;

        public ComponentEvent(string type) : base(type)
        {
        }

        public static string ON_MOUSE_DOWN = "on_mouse_down";

        public static string ON_MOUSE_UP = "on_mouse_up";

        public static string ON_MOUSE_ENTER = "on_mouse_enter";

        public static string ON_MOUSE_EXIT = "on_mouse_exit";

        public static string EXPAND = "EXPAND";

        public static string SELECTED = "SELECTED";
    }
}
