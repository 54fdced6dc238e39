using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"c_2_s_SyncUserInfo_Ntf")]
  public partial class c_2_s_SyncUserInfo_Ntf : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Required nested message; a null value is left off the wire without an error, so it must be
    /// assigned before sending.
    /// </summary>
    private Mine.UserSyncInfo _userSyncInfo;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"userSyncInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Mine.UserSyncInfo userSyncInfo
    {
      get { return _userSyncInfo; }
      set { _userSyncInfo = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
