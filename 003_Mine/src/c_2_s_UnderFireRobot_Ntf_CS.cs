/*
 * Protobuf message with two required ints, puid as field 1 and puidDef as field 2, both written on
 * every serialize, zero included. protobuf-net writes them in field-number order, so puid 3 with
 * puidDef 9 encodes as 08 03 10 09.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"c_2_s_UnderFireRobot_Ntf")]
  public partial class c_2_s_UnderFireRobot_Ntf : global::ProtoBuf.IExtensible
  {
    private int _puid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"puid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int puid
    {
      get { return _puid; }
      set { _puid = value; }
    }
    /// <summary>
    /// Field 2 uses tag byte 10; puidDef is independent of puid, and nothing here stops the two
    /// from being equal.
    /// </summary>
    private int _puidDef;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"puidDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int puidDef
    {
      get { return _puidDef; }
      set { _puidDef = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
