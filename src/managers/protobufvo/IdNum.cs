/*
 * Defines a protobuf-net message pairing two optional integers, numbered 1 and 2. It keeps any
 * undeclared fields it reads, so they are written back when the message is serialized.
 */
using System;
using ProtoBuf;

namespace managers.protobufvo
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"IdNum")]
    public partial class IdNum : global::ProtoBuf.IExtensible
    {
        public IdNum()
        {
        }

        /// <summary>
        /// Numbers defined in the protobuf schema. Renaming is allowed, but renumbering breaks
        /// stored data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int id;

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"num", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public int num;

        /// <summary>
        /// Starts null; Extensible.GetExtensionObject fills it through the ref parameter the first
        /// time storage is requested with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
