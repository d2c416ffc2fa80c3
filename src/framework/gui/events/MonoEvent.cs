/*
 * String keys for the events that MonoFrameObject and MonoEventObject dispatch. Listeners are
 * matched on these values, so each value has to stay distinct from the others.
 */
namespace framework.gui.events
{
    public class MonoEvent
    {
        public static string UPDATE = "mono在更新真实帧了";
        public static string APPLICATION_QUIT = "APPLICATION_QUIT";
        public static string DESTROY = "DESTROY";
        public static string ON_RECTTRANSFORM_DIMENSIONS_CHANGE = "OnRectTransformDimensionsChange";
        public static string ON_LIVE = "ONLIVE";
        public static string ON_DEAD = "ON_DEAD";

        public MonoEvent()
        {
        }
    }
}
