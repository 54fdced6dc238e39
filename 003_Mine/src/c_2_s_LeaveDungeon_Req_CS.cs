/*
 * Protobuf message with no members of its own; it encodes to zero bytes, and unknown fields read
 * in are held by the extension object.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"c_2_s_LeaveDungeon_Req")]
  public partial class c_2_s_LeaveDungeon_Req : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
