/*
 * Protobuf message whose only content is a repeated field 1 of UserBattleEndInfo sub-messages.
 * Each element is written as its own length-prefixed entry under tag 0A, in list order, and an
 * empty list writes nothing.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"s_2_c_BattleEnd_BG")]
  public partial class s_2_c_BattleEnd_BG : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Readonly and without a setter: protobuf-net adds decoded entries to this existing list, so
    /// reading into a used instance keeps the old entries; to replace the contents, clear the list
    /// and add to it in place.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Mine.UserBattleEndInfo> _infos = new global::System.Collections.Generic.List<Mine.UserBattleEndInfo>();
    [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"infos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Mine.UserBattleEndInfo> infos
    {
      get { return _infos; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
