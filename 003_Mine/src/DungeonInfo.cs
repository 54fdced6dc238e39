/*
 * Declares protobuf-net message contracts: each class keeps a private field behind a property
 * tagged with a wire field number, and the serializer reads and writes the message through those
 * properties. Every scalar member is required and uses TwosComplement, so ints and enums go out as
 * ordinary varints, and a negative value costs ten bytes. Each class also holds an IExtension
 * slot, so fields this contract lacks are kept when read and written back when the object is
 * serialized again.
 */
using System;
using ProtoBuf;

namespace Mine
{
	/// <summary>
	/// Only tag numbers appear on the wire, so renaming a class or property leaves the bytes
	/// unchanged, while changing a tag number breaks compatibility with any peer built on the old
	/// numbering.
	/// </summary>
	[Serializable, ProtoContract(Name=@"bs_2_gs_GroupInfo_Ntf")]
	public class bs_2_gs_GroupInfo_Ntf : IExtensible
	{
		private int _roomId;
		/// <summary>
		/// Required fields are always written, even when zero; protobuf-net does not throw on
		/// deserialize when the tag is absent, but leaves the member at zero.
		/// </summary>
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private MatchType _type;
		/// <summary>
		/// The enum goes out as the varint of its numeric value, so both ends must agree on
		/// MatchType's numbers; its member names never reach the wire.
		/// </summary>
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public MatchType type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// Backing store for IExtensible. It stays null until GetExtensionObject is called with
		/// createIfMissing true, which protobuf-net does when it meets an unknown tag while
		/// reading.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"bs_2_gs_GroupDel_Ntf")]
	public class bs_2_gs_GroupDel_Ntf : IExtensible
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
	
	[Serializable, ProtoContract(Name=@"bs_2_gs_UserDestroy_Ntf")]
	public class bs_2_gs_UserDestroy_Ntf : IExtensible
	{
		private int _sessionId;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int sessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"gs_2_bs_UserClose_Ntf")]
	public class gs_2_bs_UserClose_Ntf : IExtensible
	{
		private int _sessionId;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int sessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Tags follow the property attributes, roomId at 1 and sessionId at 2. With roomId 300 and
	/// sessionId 5 the body is 08 AC 02 10 05, five bytes in all.
	/// </summary>
	[Serializable, ProtoContract(Name=@"bs_2_gs_GroupAddUser_Ntf")]
	public class bs_2_gs_GroupAddUser_Ntf : IExtensible
	{
		private int _roomId;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private int _sessionId;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int sessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"bs_2_gs_GroupDelUser_Ntf")]
	public class bs_2_gs_GroupDelUser_Ntf : IExtensible
	{
		private int _roomId;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private int _sessionId;
		[ProtoMember(2, IsRequired = true, DataFormat = DataFormat.TwosComplement)]
		public int sessionId
		{
			get { return _sessionId; }
			set { _sessionId = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// userSyncInfo is a required nested message, yet protobuf-net writes nothing for a null value
	/// instead of failing, and the receiver then reads null.
	/// </summary>
	[Serializable, ProtoContract(Name=@"gs_2_bs_SyncUserInfo_Ntf")]
	public class gs_2_bs_SyncUserInfo_Ntf : IExtensible
	{
		private UserSyncInfo _userSyncInfo;
		[ProtoMember(1, IsRequired = true, DataFormat = DataFormat.Default)]
		public UserSyncInfo userSyncInfo
		{
			get { return _userSyncInfo; }
			set { _userSyncInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// With no members it serializes to an empty body; an instance can still carry unknown fields
	/// through its extension slot.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Heartbeat_ntf")]
	public class Heartbeat_ntf : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	

}
