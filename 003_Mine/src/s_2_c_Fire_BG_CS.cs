/*
 * Protobuf message with one required int, puidAtk, in field 1; puidAtk 300 encodes as 08 AC 02.
 * Unknown fields met while reading are kept in the extension object and written back on
 * reserialize.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_Fire_BG")]
  public partial class s_2_c_Fire_BG : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required field 1; always written, yet a message missing it still decodes, with 0.
    /// </summary>
    private int _puidAtk;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"puidAtk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int puidAtk
    {
      get { return _puidAtk; }
      set { _puidAtk = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
