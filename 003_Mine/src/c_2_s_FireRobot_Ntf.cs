/*
 * Protobuf message carrying one required int, puid, as field 1. Being required, it is written even
 * when it is 0: a puid of 7 serializes to 08 07, and a puid of 0 to 08 00.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"c_2_s_FireRobot_Ntf")]
  public partial class c_2_s_FireRobot_Ntf : global::ProtoBuf.IExtensible
  {
    private int _puid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"puid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int puid
    {
      get { return _puid; }
      set { _puid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
