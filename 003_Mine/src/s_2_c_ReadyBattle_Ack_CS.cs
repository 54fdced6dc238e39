/*
 * Protobuf reply with one required int, clock, in field 1, passed through unchanged; a clock of
 * 1000 encodes as 08 E8 07. Unknown fields read in are kept in the extension object.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_ReadyBattle_Ack")]
  public partial class s_2_c_ReadyBattle_Ack : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required; protobuf-net always writes clock, zero included, and reads 0 if it is absent.
    /// </summary>
    private int _clock;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"clock", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int clock
    {
      get { return _clock; }
      set { _clock = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
