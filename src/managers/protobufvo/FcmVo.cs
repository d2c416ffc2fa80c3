/*
 * Defines a protobuf-net message with an optional boolean field numbered 1 and an optional integer
 * field numbered 2. It also keeps any fields the contract does not declare, so they survive a read
 * and a rewrite.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"FcmVo")]
    public partial class FcmVo : global::ProtoBuf.IExtensible
    {
        public FcmVo() {
        }

        /// <summary>
        /// Numbers defined in the protobuf schema. Renaming is allowed, but renumbering breaks
        /// stored data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ok", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ok;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"adult", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int adult;

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface member called by protobuf-net; Extensible allocates extensionObject
        /// only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
