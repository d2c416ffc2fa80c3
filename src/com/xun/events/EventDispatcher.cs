namespace com.xun.events
{
    /// <summary>
    /// The same dispatcher as com.jallevia.events.EventDispatcher, under this library's name.
    /// </summary>
    public class EventDispatcher : com.jallevia.events.EventDispatcher
    {
    }
}
