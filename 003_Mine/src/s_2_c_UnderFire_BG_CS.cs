/*
 * Protobuf message with two required ints, puidDef (field 1) and damageDef (field 2), both written
 * on every serialize. puidDef 4 with damageDef 150 encodes as 08 04 10 96 01.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_UnderFire_BG")]
  public partial class s_2_c_UnderFire_BG : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Both fields are required, yet a hit without a damage value still decodes, with damageDef 0.
    /// </summary>
    private int _puidDef;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"puidDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int puidDef
    {
      get { return _puidDef; }
      set { _puidDef = value; }
    }
    /// <summary>
    /// damageDef is a signed int with no range check here; a negative value round-trips as a
    /// ten-byte varint.
    /// </summary>
    private int _damageDef;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"damageDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int damageDef
    {
      get { return _damageDef; }
      set { _damageDef = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
