/*
 * Protobuf reply with a single required ErrorCode in field 1, written as the varint of the enum's
 * underlying number even when that number is 0. Unknown fields go to the extension object.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_LeaveDungeon_Ack")]
  public partial class s_2_c_LeaveDungeon_Ack : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required; an ErrorCode value not defined in the enum still decodes, keeping its number.
    /// </summary>
    private Mine.ErrorCode _code;
    /// <summary>
    /// Only the number travels, so renumbering ErrorCode members changes what both sides read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Mine.ErrorCode code
    {
      get { return _code; }
      set { _code = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
