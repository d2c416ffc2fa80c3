/*
 * An event with a type string and public payload fields for ships, factory boxes, box and road ids
 * and money, none of them set by the constructor.
 */
using com.jallevia.events;
using managers.protobufvo;
using utils;

namespace managers.events
{
    public class PlayerEvent : Event
    {
        public ShipDetail ship;
        public ShipDetail ship1;
        public int boxid;
        public game.ui.ShipFactoryBox box;
        public game.ui.ShipFactoryBox box1;
        public int roadid;
        public Value money;

        public PlayerEvent(string type) : base(type)
        {
        }
    }
}
