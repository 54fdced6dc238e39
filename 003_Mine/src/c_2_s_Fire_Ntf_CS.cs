/*
 * Field-less protobuf message whose serialized form is empty; any field numbers found on reading
 * go to the extension object.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"c_2_s_Fire_Ntf")]
  public partial class c_2_s_Fire_Ntf : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
