using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_DeadUser_BG")]
  public partial class s_2_c_DeadUser_BG : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required field 1; the only payload, though a message missing it still decodes, with puid 0.
    /// </summary>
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
