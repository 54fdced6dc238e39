/*
 * Holds an integer x, y, z triple as a three-field protobuf message, each coordinate optional with
 * default 0. Zero coordinates are not written and read back as 0, so (0, 5, 0) serializes to just
 * the two bytes 10 05. Unknown fields are kept in the extension object and written back out.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Vector3")]
  public partial class Vector3 : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// A negative coordinate such as -1 costs ten bytes as a varint.
    /// </summary>
    private int _x = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    private int _y = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    private int _z = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"z", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int z
    {
      get { return _z; }
      set { _z = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
