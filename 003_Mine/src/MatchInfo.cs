/*
 * Declares protobuf-net message contracts: small classes whose properties carry wire field numbers
 * and are read and written by the serializer through their getters and setters. Most members are
 * required ints or enums encoded as plain varints. Several messages pair a _Req with an _Ack, and
 * the ack puts an ErrorCode at tag 1 and echoes the request's field at tag 2, as type in
 * s_2_c_RequestMatch_Ack and agree in s_2_c_MateConfirm_Ack. s_2_c_EnterDungeon_Ack differs: past
 * its code, its members are optional with declared defaults plus a repeated list, and
 * s_2_c_UserTankParam_Ntf carries a second list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace Mine
{
	/// <summary>
	/// Four required ints at tags 1 to 4, each always written. Even an all-zero request encodes as
	/// four one-byte keys plus four zero bytes, eight bytes in total.
	/// </summary>
	[Serializable, ProtoContract(Name=@"c_2_s_UserAuthen_Req")]
	public class c_2_s_UserAuthen_Req : IExtensible
	{
		private int _puid;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int puid
		{
			get { return _puid; }
			set { _puid = value; }
		}
		private int _serverId;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int serverId
		{
			get { return _serverId; }
			set { _serverId = value; }
		}
		private int _uid;
		[ProtoMember(3, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int uid
		{
			get { return _uid; }
			set { _uid = value; }
		}
		private int _userTankId;
		[ProtoMember(4, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int userTankId
		{
			get { return _userTankId; }
			set { _userTankId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// ErrorCode travels as the varint of its numeric value, so both ends must agree on the enum's
	/// numbers; renaming its members does not change the bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_UserAuthen_Ack")]
	public class s_2_c_UserAuthen_Ack : IExtensible
	{
		private ErrorCode _code;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public ErrorCode code
		{
			get { return _code; }
			set { _code = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"s_2_c_UserStage_Ntf")]
	public class s_2_c_UserStage_Ntf : IExtensible
	{
		private UserStage _stage;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public UserStage stage
		{
			get { return _stage; }
			set { _stage = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// As with the other enum members, stage is encoded as its numeric value, so DungeonStage
	/// numbering must match on both ends.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_DungeonStage_BG")]
	public class s_2_c_DungeonStage_BG : IExtensible
	{
		private DungeonStage _stage;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public DungeonStage stage
		{
			get { return _stage; }
			set { _stage = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"c_2_s_RequestMatch_Req")]
	public class c_2_s_RequestMatch_Req : IExtensible
	{
		private MatchType _type;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public MatchType type
		{
			get { return _type; }
			set { _type = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Echoes the MatchType at tag 2 next to the code at tag 1. Both are required, so type is
	/// written even when it holds the enum's zero value.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_RequestMatch_Ack")]
	public class s_2_c_RequestMatch_Ack : IExtensible
	{
		private ErrorCode _code;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public ErrorCode code
		{
			get { return _code; }
			set { _code = value; }
		}
		private MatchType _type;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public MatchType type
		{
			get { return _type; }
			set { _type = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// time is a plain int, and the contract gives it no unit or range. As a TwosComplement varint,
	/// values up to 127 take one byte and a negative value takes ten.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_MateWaitingStage_Ntf")]
	public class s_2_c_MateWaitingStage_Ntf : IExtensible
	{
		private int _time;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"s_2_c_MateWaitingEnd_BG")]
	public class s_2_c_MateWaitingEnd_BG : IExtensible
	{
		private int _roomId;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"c_2_s_MateConfirm_Req")]
	public class c_2_s_MateConfirm_Req : IExtensible
	{
		private YesOrNo _agree;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public YesOrNo agree
		{
			get { return _agree; }
			set { _agree = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"s_2_c_MateConfirm_Ack")]
	public class s_2_c_MateConfirm_Ack : IExtensible
	{
		private ErrorCode _code;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public ErrorCode code
		{
			get { return _code; }
			set { _code = value; }
		}
		private YesOrNo _agree;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public YesOrNo agree
		{
			get { return _agree; }
			set { _agree = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"s_2_c_MateConfirmStage_Ntf")]
	public class s_2_c_MateConfirmStage_Ntf : IExtensible
	{
		private int _time;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries a puid at tag 1 with an agree value at tag 2, both required.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_MateConfirm_BG")]
	public class s_2_c_MateConfirm_BG : IExtensible
	{
		private int _puid;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int puid
		{
			get { return _puid; }
			set { _puid = value; }
		}
		private YesOrNo _agree;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public YesOrNo agree
		{
			get { return _agree; }
			set { _agree = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Here agree takes tag 1 and roomId tag 2. A peer must match these tag numbers, not the order
	/// of the properties.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_MateConfirmsEnd_BG")]
	public class s_2_c_MateConfirmsEnd_BG : IExtensible
	{
		private YesOrNo _agree;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public YesOrNo agree
		{
			get { return _agree; }
			set { _agree = value; }
		}
		private int _roomId;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"c_2_s_LoadingRes_Ntf")]
	public class c_2_s_LoadingRes_Ntf : IExtensible
	{
		private int _progress;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int progress
		{
			get { return _progress; }
			set { _progress = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// progress has no range in the contract: 100 encodes in one byte, 128 in two, and nothing here
	/// clamps it.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_LoadingRes_Ntf")]
	public class s_2_c_LoadingRes_Ntf : IExtensible
	{
		private int _puid;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int puid
		{
			get { return _puid; }
			set { _puid = value; }
		}
		private int _progress;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int progress
		{
			get { return _progress; }
			set { _progress = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// roomId is required here, but in s_2_c_EnterDungeon_Ack it is optional and left out when 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"c_2_s_EnterDungeon_Req")]
	public class c_2_s_EnterDungeon_Req : IExtensible
	{
		private int _roomId;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only code is required. protobuf-net omits each optional member whose value equals its
	/// DefaultValue, and a reader that finds the tag absent keeps the field initializer. Because
	/// those defaults are 0, empty or NO, a receiver cannot tell an unsent roomId from a roomId of
	/// 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_EnterDungeon_Ack")]
	public class s_2_c_EnterDungeon_Ack : IExtensible
	{
		private ErrorCode _code;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public ErrorCode code
		{
			get { return _code; }
			set { _code = value; }
		}
		/// <summary>
		/// The initializer must stay equal to the DefaultValue. If they differed, a value equal to
		/// the attribute would be skipped on write and then read back as the initializer.
		/// </summary>
		private int _roomId = default(int);
		[ProtoMember(2, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		/// <summary>
		/// An empty mapName is not written at all, and a reader gets the initializer's empty string
		/// back.
		/// </summary>
		private string _mapName = "";
		[ProtoMember(3, IsRequired = false, DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string mapName
		{
			get { return _mapName; }
			set { _mapName = value; }
		}
		private int _battleTimeRemain = default(int);
		[ProtoMember(4, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int battleTimeRemain
		{
			get { return _battleTimeRemain; }
			set { _battleTimeRemain = value; }
		}
		private int _curSectionId = default(int);
		[ProtoMember(5, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int curSectionId
		{
			get { return _curSectionId; }
			set { _curSectionId = value; }
		}
		/// <summary>
		/// A repeated field with no setter: protobuf-net fills the existing list through the
		/// getter, appending each element it reads, and an empty list writes nothing. Callers add
		/// to the list rather than replace it, and readonly keeps the same instance for the
		/// object's lifetime.
		/// </summary>
		private readonly List<UserTankParam> _playerList_camp1 = new List<UserTankParam>();
		[ProtoMember(6, DataFormat = DataFormat.Default)]
		public List<UserTankParam> playerList_camp1
		{
			get { return _playerList_camp1; }
		}
	
		/// <summary>
		/// Starts at YesOrNo.NO, matching its DefaultValue, so NO is never written and an absent
		/// tag reads back as NO.
		/// </summary>
		private YesOrNo _Occupy_camp1 = YesOrNo.NO;
		[ProtoMember(7, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(YesOrNo.NO)]
		public YesOrNo Occupy_camp1
		{
			get { return _Occupy_camp1; }
			set { _Occupy_camp1 = value; }
		}
		private YesOrNo _Occupy_camp2 = YesOrNo.NO;
		[ProtoMember(8, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(YesOrNo.NO)]
		public YesOrNo Occupy_camp2
		{
			get { return _Occupy_camp2; }
			set { _Occupy_camp2 = value; }
		}
		/// <summary>
		/// Optional ints that are omitted when 0, so a value of 0 and an absent tag read back the
		/// same.
		/// </summary>
		private int _killTime1 = default(int);
		[ProtoMember(9, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int killTime1
		{
			get { return _killTime1; }
			set { _killTime1 = value; }
		}
		private int _killTime2 = default(int);
		[ProtoMember(10, IsRequired = false, DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int killTime2
		{
			get { return _killTime2; }
			set { _killTime2 = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds only the camp2 list, at tag 1; the camp1 list is in s_2_c_EnterDungeon_Ack at tag 6.
	/// It fills the same way, through the getter.
	/// </summary>
	[Serializable, ProtoContract(Name=@"s_2_c_UserTankParam_Ntf")]
	public class s_2_c_UserTankParam_Ntf : IExtensible
	{
		private readonly List<UserTankParam> _playerList_camp2 = new List<UserTankParam>();
		[ProtoMember(1, DataFormat = DataFormat.Default)]
		public List<UserTankParam> playerList_camp2
		{
			get { return _playerList_camp2; }
		}
	
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// This class and s_2_c_ReAuthen_Ntf have no members and serialize to an empty body; they carry
	/// no data of their own.
	/// </summary>
	[Serializable, ProtoContract(Name=@"c_2_s_ReadyBattle_Ntf")]
	public class c_2_s_ReadyBattle_Ntf : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"s_2_c_ReAuthen_Ntf")]
	public class s_2_c_ReAuthen_Ntf : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single required ErrorCode at tag 1, the same body layout as s_2_c_UserAuthen_Ack.
	/// </summary>
	[Serializable, ProtoContract(Name=@"c_2_s_ReAuthen_Ack")]
	public class c_2_s_ReAuthen_Ack : IExtensible
	{
		private ErrorCode _code;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public ErrorCode code
		{
			get { return _code; }
			set { _code = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Same body as c_2_s_RequestMatch_Req, a single required MatchType at tag 1, so the two differ
	/// only by contract name.
	/// </summary>
	[Serializable, ProtoContract(Name=@"c_2_s_GetWaitingNum_Req")]
	public class c_2_s_GetWaitingNum_Req : IExtensible
	{
		private MatchType _type;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public MatchType type
		{
			get { return _type; }
			set { _type = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	

}
