/*
 * A ship's saved state as a protobuf-net message holding a box id, ship number, run flag and road
 * id. data is not a ProtoMember. It looks up the settings row by shipsn through Proxies.data.ship
 * on every read, so it follows any change to shipsn and caches nothing.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ShipDetail")]
    public partial class ShipDetail : global::ProtoBuf.IExtensible
    {
        public ShipDetail()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"boxid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int boxid;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"shipsn", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int shipsn;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"isRun", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isRun;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"roadid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int roadid;

        /// <summary>
        /// The ship's settings row; not saved.
        /// </summary>
        public param.Ship data
        {
            get { return Proxies.data.ship.GetShip(shipsn); }
        }

        /// <summary>
        /// Keeps unknown fields across a load and a save.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
