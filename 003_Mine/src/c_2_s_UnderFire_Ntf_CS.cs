/*
 * Protobuf message carrying a single required int, puidDef, as field 1, with no attacker id
 * alongside it. A puidDef of 200 is written as 08 C8 01, and unknown fields read in go to the
 * extension object.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"c_2_s_UnderFire_Ntf")]
  public partial class c_2_s_UnderFire_Ntf : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required field 1; protobuf-net always writes it, zero included.
    /// </summary>
    private int _puidDef;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"puidDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
