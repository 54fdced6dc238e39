/*
 * Protobuf message holding a repeated field 1 of UserSyncInfo sub-messages, each written
 * length-prefixed under tag 0A in list order. An empty list produces an empty message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_SyncUserInfo_BG")]
  public partial class s_2_c_SyncUserInfo_BG : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// No setter, so decoding fills this list in place; reading into an instance that already holds
    /// entries adds to them instead of replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Mine.UserSyncInfo> _userList = new global::System.Collections.Generic.List<Mine.UserSyncInfo>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"userList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Mine.UserSyncInfo> userList
    {
      get { return _userList; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
