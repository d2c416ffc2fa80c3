/*
 * An event with a type string and the AwardType it concerns.
 */
using com.jallevia.events;

namespace managers.events
{
    public class AdsEvent : Event
    {
        public AwardType awardType;

        public AdsEvent(string type) : base(type)
        {
        }
    }
}
