/*
 * The dispatcher's event; it only passes its type to base.
 */
namespace com.jallevia.events
{
    public class Event : com.xun.events.Event
    {
        public Event(string type) : base(type)
        {
        }
    }
}
