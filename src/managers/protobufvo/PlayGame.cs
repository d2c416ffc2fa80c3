/*
 * Player state read and written by protobuf-net, with member numbers 1 to 18 fixing the wire
 * layout. buyDict has no ProtoMember attribute, so the before-serialization hook flattens it into
 * the private buyList, which is written as member 13. The after-deserialization hook folds buyList
 * back into buyDict and empties it. After a load, buyDict holds the counts and buyList is empty;
 * after a save, buyList still holds the entries just written.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace managers.protobufvo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlayGame")]
    public partial class PlayGame : global::ProtoBuf.IExtensible
    {
        public PlayGame()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public double value;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"exponent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public long exponent;

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"lv", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int lv;

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int exp;

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public long time;

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"signPlat", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string signPlat;

        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"language", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string language;

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"noVolume", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool noVolume;

        /// <summary>
        /// A new record is a new player: the tutorial at step 1, ship 1 as the best merged.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"newbieStep", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int newbieStep = 1;

        /// <summary>
        /// As with newbieStep, DefaultValue(1) and the initializer must agree: protobuf-net leaves
        /// out a field equal to its DefaultValue, and a read that finds no field keeps what the
        /// constructor set, so a stored 1 comes back as 1 only while both say 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"maxComboShipId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int maxComboShipId = 1;

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"fastBeginTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public long fastBeginTime;

        /// <summary>
        /// Reading adds to the list the initializer built, so a record without ships yields an
        /// empty list rather than null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, Name = @"shipList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ShipDetail> shipList = new List<ShipDetail>();

        /// <summary>
        /// Bought count per ship id; on the wire each entry is an IdNum.
        /// </summary>
        public Dictionary<int, int> buyDict = new Dictionary<int, int>();

        /// <summary>
        /// Written under buyDict's name and number 13, so in the saved data it appears as the
        /// dictionary.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, Name = @"buyDict", DataFormat = global::ProtoBuf.DataFormat.Default)]
        private List<IdNum> buyList = new List<IdNum>();

        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"onSaleShip", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int onSaleShip;

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"onSaleAdWatched", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool onSaleAdWatched;

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"onSaleBeginTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public long onSaleBeginTime;

        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"onSaleRandomNum", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int onSaleRandomNum;

        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"percentOff", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float percentOff;

        [global::ProtoBuf.ProtoBeforeSerialization]
        private void BeforeSerialize()
        {
            // Nothing empties buyList after a save, so without this clear a second save would
            // write every entry again.
            buyList.Clear();
            foreach (var item in buyDict)
            {
                // Each pair becomes one IdNum; for example, buyDict {3: 2, 7: 1} is written as
                // IdNum(3, 2) and IdNum(7, 1).
                buyList.Add(new IdNum { id = item.Key, num = item.Value });
            }
        }

        [global::ProtoBuf.ProtoAfterDeserialization]
        private void AfterDeserialize()
        {
            foreach (var item in buyList)
            {
                // Indexer assignment rather than Add, so an id that appears twice keeps its last
                // num instead of throwing.
                buyDict[item.id] = item.num;
            }
            buyList.Clear();
        }

        /// <summary>
        /// Holds fields this contract does not know, so they are written back out unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
