/*
 * One x, y point of a ship path as a protobuf-net message. Each float is written as a four-byte
 * fixed field, and a coordinate of 0 is left out and reads back as 0.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ShipPathDataPos")]
    public partial class ShipPathDataPos : global::ProtoBuf.IExtensible
    {
        public ShipPathDataPos()
        {
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float x;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float y;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
