/*
 * Protobuf message with one repeated int field, puid, numbered 1. Without packing, each element
 * gets its own tag, so [1, 2] encodes as 08 01 08 02; order and duplicates are kept, and an empty
 * list writes nothing.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_DepositRobot_Ntf")]
  public partial class s_2_c_DepositRobot_Ntf : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list has no setter; decoding appends to it rather than replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _puid = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"puid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> puid
    {
      get { return _puid; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
