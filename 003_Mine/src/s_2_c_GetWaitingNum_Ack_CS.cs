using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_GetWaitingNum_Ack")]
  public partial class s_2_c_GetWaitingNum_Ack : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Field 1 is required, yet a message without it decodes with type PVP_NULL; num is only
    /// meaningful for this match type.
    /// </summary>
    private Mine.MatchType _type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Mine.MatchType type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Required field 2; TwosComplement writes a negative count as a ten-byte varint, so counts are
    /// expected to be non-negative.
    /// </summary>
    private int _num;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    /// <summary>
    /// Holds unknown fields from a newer peer so they survive a deserialize and reserialize round
    /// trip instead of being dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
