using com.jallevia.events;

namespace managers.events
{
    public class PlatEvent : Event
    {
        /// <summary>
        /// The platform that was signed out of.
        /// </summary>
        public string outPlat;

        public PlatEvent(string type) : base(type)
        {
        }
    }
}
