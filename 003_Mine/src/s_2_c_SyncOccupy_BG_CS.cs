/*
 * Protobuf message with two optional ints, camp1 (field 1) and camp2 (field 2), each defaulting to
 * 0. A value of 0 is not written, so camp1 0 with camp2 5 encodes as just 10 05, and a reader
 * cannot tell 0 from absent.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_SyncOccupy_BG")]
  public partial class s_2_c_SyncOccupy_BG : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Neither value is bounded or related to the other here; a negative value round-trips at ten
    /// bytes.
    /// </summary>
    private int _camp1 = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"camp1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int camp1
    {
      get { return _camp1; }
      set { _camp1 = value; }
    }
    private int _camp2 = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"camp2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int camp2
    {
      get { return _camp2; }
      set { _camp2 = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
