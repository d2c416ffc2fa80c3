/*
 * Event type for a ship doing business, carrying its ShipDetail and RunningShip item; BUSINESS is
 * its only type name.
 */
using com.jallevia.events;
using game.ui;
using managers.protobufvo;

namespace game.events
{
    /// <summary>
    /// 航行事件
    /// </summary>
    public class RunEvent : Event
    {
        /// <summary>
        /// 营业
        /// </summary>
        public const string BUSINESS= "business";

        public ShipDetail ship;

        public RunningShip shipItem;

        public RunEvent(string type) : base(type)
        {
        }
    }
}
