/*
 * A ship path as a protobuf-net message: an array of ShipPathDataPos points under member 1, each
 * written as a nested message. tweenPath has no initializer, so a new instance holds null rather
 * than an empty array.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"ShipPathData")]
    public partial class ShipPathData : global::ProtoBuf.IExtensible
    {
        public ShipPathData()
        {
        }

        [global::ProtoBuf.ProtoMember(1, Name = @"tweenPath", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ShipPathDataPos[] tweenPath;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
