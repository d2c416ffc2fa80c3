/*
 * An event is just its type string; the constants are three shared type names.
 */
namespace com.xun.events
{
    public class Event
    {
        public const string COMPLETE = "complete";
        public const string CHANGED = "changed";
        public const string ERROR = "error";

        public string type;

        public Event(string type)
        {
            this.type = type;
        }
    }
}
