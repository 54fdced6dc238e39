/*
 * Describes one tank's stats as a protobuf message of forty numbered fields, which protobuf-net
 * reads and writes through the attributes on each property. Each property is a plain get/set over
 * its private backing field with no checks, so any int, negatives included, round-trips unchanged.
 * Every member is optional, with a DefaultValue of 0, false or the empty string. A value equal to
 * that default is left off the wire, and a reader then keeps the initializer's value, so zero and
 * absent look the same. Fields whose numbers this class does not declare go to the extension
 * object and are written back out.
 */
using System;
using ProtoBuf;

namespace Mine
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BattleTankParam")]
  public partial class BattleTankParam : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Field 1. A PUID of 0 is the default and is not written, so a receiver cannot tell an id of 0
    /// from a missing one.
    /// </summary>
    private int _PUID = default(int);
    /// <summary>
    /// TwosComplement writes the int as a plain varint after tag byte 08 (field 1, varint type):
    /// 300 goes as 08 AC 02, while -1 is sign-extended to ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"PUID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int PUID
    {
      get { return _PUID; }
      set { _PUID = value; }
    }
    /// <summary>
    /// Field 2; like every int here, it encodes in one byte for 0 to 127 and in two bytes for 128
    /// to 16383.
    /// </summary>
    private int _tankid = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"tankid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int tankid
    {
      get { return _tankid; }
      set { _tankid = value; }
    }
    /// <summary>
    /// Starts as the empty string, not null, so reading a message without field 3 still yields a
    /// usable string; an empty name equals the DefaultValue and is skipped on write.
    /// </summary>
    private string _tankname = "";
    /// <summary>
    /// Default format for a string means length-prefixed UTF-8: a name "abc" is sent as 1A 03
    /// followed by its three bytes, 1A being field 3 with the length-delimited wire type.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"tankname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string tankname
    {
      get { return _tankname; }
      set { _tankname = value; }
    }
    /// <summary>
    /// hp is a signed int with no lower bound here; a negative value round-trips but costs ten
    /// bytes, and 0 is not sent at all.
    /// </summary>
    private int _hp = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int hp
    {
      get { return _hp; }
      set { _hp = value; }
    }
    private int _damage = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int damage
    {
      get { return _damage; }
      set { _damage = value; }
    }
    private int _armor = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"armor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int armor
    {
      get { return _armor; }
      set { _armor = value; }
    }
    private int _reloadcd = default(int);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"reloadcd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int reloadcd
    {
      get { return _reloadcd; }
      set { _reloadcd = value; }
    }
    /// <summary>
    /// Field 8 keeps the spelling aimmingtime in both the property and the attribute Name; only the
    /// number 8 travels on the wire.
    /// </summary>
    private int _aimmingtime = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"aimmingtime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int aimmingtime
    {
      get { return _aimmingtime; }
      set { _aimmingtime = value; }
    }
    private int _turrettraversespeed = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"turrettraversespeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int turrettraversespeed
    {
      get { return _turrettraversespeed; }
      set { _turrettraversespeed = value; }
    }
    private int _acctime = default(int);
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"acctime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int acctime
    {
      get { return _acctime; }
      set { _acctime = value; }
    }
    private int _traversespeed = default(int);
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"traversespeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int traversespeed
    {
      get { return _traversespeed; }
      set { _traversespeed = value; }
    }
    /// <summary>
    /// maxaim (field 12) and minaim (field 13) are independent values; nothing in this class keeps
    /// minaim at or below maxaim.
    /// </summary>
    private int _maxaim = default(int);
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"maxaim", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxaim
    {
      get { return _maxaim; }
      set { _maxaim = value; }
    }
    private int _minaim = default(int);
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"minaim", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int minaim
    {
      get { return _minaim; }
      set { _minaim = value; }
    }
    private int _ricochet = default(int);
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"ricochet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ricochet
    {
      get { return _ricochet; }
      set { _ricochet = value; }
    }
    /// <summary>
    /// Field 15 is the highest number whose tag fits in one byte: 15 shifted left by three is 120,
    /// still below 128.
    /// </summary>
    private int _exploadedamage = default(int);
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"exploadedamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int exploadedamage
    {
      get { return _exploadedamage; }
      set { _exploadedamage = value; }
    }
    /// <summary>
    /// From here on, tags take two bytes: field 16 with the varint type is tag 128, written 80 01,
    /// so each of fields 16 to 40 that is written costs one byte more than fields 1 to 15.
    /// </summary>
    private int _penetration = default(int);
    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"penetration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int penetration
    {
      get { return _penetration; }
      set { _penetration = value; }
    }
    private int _resist = default(int);
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"resist", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int resist
    {
      get { return _resist; }
      set { _resist = value; }
    }
    private int _viewrange = default(int);
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"viewrange", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int viewrange
    {
      get { return _viewrange; }
      set { _viewrange = value; }
    }
    private int _aireaction = default(int);
    [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"aireaction", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int aireaction
    {
      get { return _aireaction; }
      set { _aireaction = value; }
    }
    private int _equipquality = default(int);
    [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"equipquality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int equipquality
    {
      get { return _equipquality; }
      set { _equipquality = value; }
    }
    private int _weight = default(int);
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"weight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int weight
    {
      get { return _weight; }
      set { _weight = value; }
    }
    /// <summary>
    /// Worked two-byte-tag example: gascost 1000 is written as B0 01 for field 22, then E8 07 for
    /// the value, four bytes in all.
    /// </summary>
    private int _gascost = default(int);
    [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"gascost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int gascost
    {
      get { return _gascost; }
      set { _gascost = value; }
    }
    private int _shellcost = default(int);
    [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"shellcost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int shellcost
    {
      get { return _shellcost; }
      set { _shellcost = value; }
    }
    private int _steelcost = default(int);
    [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"steelcost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int steelcost
    {
      get { return _steelcost; }
      set { _steelcost = value; }
    }
    /// <summary>
    /// tracktype is a plain int, not an enum, so any number is accepted and sent as is.
    /// </summary>
    private int _tracktype = default(int);
    [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name = @"tracktype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int tracktype
    {
      get { return _tracktype; }
      set { _tracktype = value; }
    }
    private int _critical = default(int);
    [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name = @"critical", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int critical
    {
      get { return _critical; }
      set { _critical = value; }
    }
    /// <summary>
    /// moveminaim is field 27, separate from minaim in field 13; setting one leaves the other
    /// untouched.
    /// </summary>
    private int _moveminaim = default(int);
    [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name = @"moveminaim", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int moveminaim
    {
      get { return _moveminaim; }
      set { _moveminaim = value; }
    }
    /// <summary>
    /// speed (field 28) and backspeed (field 33) are separate ints; neither is derived from the
    /// other or from power.
    /// </summary>
    private int _speed = default(int);
    [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name = @"speed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int speed
    {
      get { return _speed; }
      set { _speed = value; }
    }
    private int _maxload = default(int);
    [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name = @"maxload", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxload
    {
      get { return _maxload; }
      set { _maxload = value; }
    }
    private int _offroad = default(int);
    [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name = @"offroad", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int offroad
    {
      get { return _offroad; }
      set { _offroad = value; }
    }
    private int _power = default(int);
    [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name = @"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int power
    {
      get { return _power; }
      set { _power = value; }
    }
    private int _climbing = default(int);
    [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name = @"climbing", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int climbing
    {
      get { return _climbing; }
      set { _climbing = value; }
    }
    private int _backspeed = default(int);
    [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name = @"backspeed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int backspeed
    {
      get { return _backspeed; }
      set { _backspeed = value; }
    }
    private int _controllability = default(int);
    [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name = @"controllability", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int controllability
    {
      get { return _controllability; }
      set { _controllability = value; }
    }
    /// <summary>
    /// A bool in Default format is a varint 0 or 1; false matches the DefaultValue and is skipped,
    /// so only true is written, as 98 02 01 for field 35.
    /// </summary>
    private bool _isboss = default(bool);
    [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name = @"isboss", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isboss
    {
      get { return _isboss; }
      set { _isboss = value; }
    }
    /// <summary>
    /// Second string field, with the same empty-string start and skip-when-empty rule as tankname;
    /// field 36 makes its tag two bytes, A2 02.
    /// </summary>
    private string _nickname = "";
    [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string nickname
    {
      get { return _nickname; }
      set { _nickname = value; }
    }
    private int _cannonid = default(int);
    [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name = @"cannonid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int cannonid
    {
      get { return _cannonid; }
      set { _cannonid = value; }
    }
    private int _turretid = default(int);
    [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name = @"turretid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int turretid
    {
      get { return _turretid; }
      set { _turretid = value; }
    }
    private int _userLevel = default(int);
    /// <summary>
    /// The Name in each ProtoMember attribute is not part of the binary encoding, which carries
    /// only the number; renaming a property keeps the wire format, while renumbering breaks it for
    /// the other side.
    /// </summary>
    [global::ProtoBuf.ProtoMember(39, IsRequired = false, Name = @"userLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int userLevel
    {
      get { return _userLevel; }
      set { _userLevel = value; }
    }
    /// <summary>
    /// honorLevel is field 40, the last declared; a reader treats any higher number it meets as
    /// unknown and hands it to the extension object.
    /// </summary>
    private int _honorLevel = default(int);
    [global::ProtoBuf.ProtoMember(40, IsRequired = false, Name = @"honorLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int honorLevel
    {
      get { return _honorLevel; }
      set { _honorLevel = value; }
    }
    /// <summary>
    /// Holds fields read from the wire whose numbers match no member above; protobuf-net stores
    /// them here while reading and writes them again when this object is serialized, so they
    /// survive a read-then-write pass.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit IExtensible implementation used by protobuf-net; with createIfMissing false it may
    /// return null, and with true it allocates the store once through the ref and returns that same
    /// instance on later calls.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
