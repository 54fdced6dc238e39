/*
 * Defines the protobuf-net wire contracts for a match. Three message classes carry per-player
 * movement sync, tank state and end-of-battle tallies. Enums cover error codes, match kinds and
 * sizes, player and dungeon stages, protocol ids and camps. Each message keeps plain backing
 * fields behind properties whose ProtoMember tags fix the wire layout, plus an extension store
 * that keeps fields the reader does not recognise so they survive a re-serialize. Enums travel as
 * their integer values, so the alias names that share a value with a tagged member encode
 * identically. No member validates anything: any ordering of stages or protocol ids exists only in
 * the numbers chosen.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
namespace Mine
{   
    #region Messages
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserSyncInfo")]
    public partial class UserSyncInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// These fields have no initializer, so a new message, or a decoded one that lacked a
        /// field, holds 0 or null. That matches each property's DefaultValue, so protobuf-net skips
        /// writing those values and a reader sees no difference between absent and default.
        /// </summary>
        private int _timestamp;
        private int _puid;
        /// <summary>
        /// Mine.Vector3 is a reference type, since UserTankParam assigns null to the same type. The
        /// setters below store the caller's object itself, so changing that object after assignment
        /// also changes what this message will serialize.
        /// </summary>
        private global::Mine.Vector3 _pos;
        private global::Mine.Vector3 _rot;
        private global::Mine.Vector3 _fpnt;
        /// <summary>
        /// Holds fields with unknown tags read from the wire. It stays null until
        /// GetExtensionObject is asked to create it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// TwosComplement writes a plain varint, as standard protobuf int32 does: a small positive
        /// value takes one or two bytes, but any negative value takes ten. Only the tag number
        /// identifies the field on the wire, so renumbering a member breaks decoding for every peer
        /// using the old contract.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        /// <summary>
        /// A puid of 0 equals the default and is not written, so a reader cannot tell a zero id
        /// from one that was never set.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"puid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int puid
        {
            get { return _puid; }
            set { _puid = value; }
        }

        /// <summary>
        /// pos, rot and fpnt are nested messages under tags 3 to 5. A null one is simply omitted,
        /// and after decoding a message that lacked it the property reads null, so callers have to
        /// check before dereferencing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::Mine.Vector3 pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rot", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::Mine.Vector3 rot
        {
            get { return _rot; }
            set { _rot = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fpnt", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::Mine.Vector3 fpnt
        {
            get { return _fpnt; }
            set { _fpnt = value; }
        }
        /// <summary>
        /// Explicit IExtensible implementation that protobuf-net calls. Passing the field by ref
        /// lets the library allocate the store when createIfMissing is true and otherwise return
        /// whatever is there, possibly null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserTankParam")]
    public partial class UserTankParam : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The initializers restate the language defaults, null and 0, which agree with the
        /// DefaultValue attributes below. Absent fields therefore behave exactly as in
        /// UserSyncInfo.
        /// </summary>
        private global::Mine.BattleTankParam _param = null;
        private global::Mine.Vector3 _pos = null;
        private global::Mine.Vector3 _rot = null;
        private int _curHP = default(int);
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Here pos and rot sit at tags 2 and 3 instead of 3 and 4 as in UserSyncInfo, so tags are
        /// per message. Decoding bytes of one class as the other would put data into the wrong
        /// properties.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"param", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::Mine.BattleTankParam param
        {
            get { return _param; }
            set { _param = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::Mine.Vector3 pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rot", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::Mine.Vector3 rot
        {
            get { return _rot; }
            set { _rot = value; }
        }
        /// <summary>
        /// curHP of 0 is the default and is not written, so after decoding, a tank with 0 in curHP
        /// and one whose curHP was never set look the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"curHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int curHP
        {
            get { return _curHP; }
            set { _curHP = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UserBattleEndInfo")]
    public partial class UserBattleEndInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The strings start equal to their DefaultValue, so a decoded message that lacks them
        /// returns a non-null string rather than null. The setters still accept null.
        /// </summary>
        private string _username = "";
        private string _tankname = "";
        private int _deadtimes;
        private int _killtimes;
        private int _puid;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Strings with DataFormat.Default are written as length-prefixed UTF-8, the standard
        /// protobuf string encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tankname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tankname
        {
            get { return _tankname; }
            set { _tankname = value; }
        }
        /// <summary>
        /// deadtimes and killtimes are plain int counters under tags 3 and 4. puid comes last here
        /// at tag 5, whereas UserSyncInfo puts it at tag 2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"deadtimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int deadtimes
        {
            get { return _deadtimes; }
            set { _deadtimes = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"killtimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int killtimes
        {
            get { return _killtimes; }
            set { _killtimes = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"puid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int puid
        {
            get { return _puid; }
            set { _puid = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
    #region Enums
    /// <summary>
    /// Only the integer goes on the wire; each ProtoEnum Name is the schema name. EC_NONE is 0, the
    /// value of an unassigned ErrorCode, so a success test has to compare with EC_OK (1), not with
    /// zero.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ErrorCode")]
    public enum ErrorCode
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"EC_NONE", Value=0)]
        EC_NONE = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EC_OK", Value=1)]
        EC_OK = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EC_SYSTEM_INNER_ERROR", Value=2)]
        EC_SYSTEM_INNER_ERROR = 2,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EC_USER_AUTHED", Value=3)]
        EC_USER_AUTHED = 3,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EC_AUTHEN_FAILED", Value=4)]
        EC_AUTHEN_FAILED = 4,
            
        [global::ProtoBuf.ProtoEnum(Name=@"EC_USER_RECONNECT", Value=5)]
        EC_USER_RECONNECT = 5,
        /// <summary>
        /// OK and ALREADY_IN_ROOM have no ProtoEnum attribute and reuse the values 1 and 5. They
        /// compare equal to EC_OK and EC_USER_RECONNECT and encode the same. .NET does not define
        /// which of two names sharing a value ToString returns.
        /// </summary>
        OK = EC_OK,
        ALREADY_IN_ROOM = EC_USER_RECONNECT,
            
        /// <summary>
        /// The explicit value keeps EC_REDIS_ERROR at 6 no matter where the aliases above are
        /// declared.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"EC_REDIS_ERROR", Value=6)]
        EC_REDIS_ERROR = 6
    }
        
    /// <summary>
    /// Values do not follow the digits in the names. PVP_5 is 4, right after PVP_3 at 3, so
    /// (int)MatchType.PVP_5 yields 4, not 5.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MatchType")]
    public enum MatchType
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_NULL", Value=0)]
        PVP_NULL = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_1", Value=1)]
        PVP_1 = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_2", Value=2)]
        PVP_2 = 2,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_3", Value=3)]
        PVP_3 = 3,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_5", Value=4)]
        PVP_5 = 4,
        /// <summary>
        /// MatchType_1v1 and BattlePVP both alias PVP_1 (1), and MatchType_5v5 aliases PVP_5 (4).
        /// All of them encode as those numbers.
        /// </summary>
        MatchType_1v1 = PVP_1,
        MatchType_5v5 = PVP_5,
        BattlePVP = PVP_1,
            
        /// <summary>
        /// PVP_MAX is 5, one above the highest other value.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_MAX", Value=5)]
        PVP_MAX = 5
    }
        
    /// <summary>
    /// Each value is twice the digit in its name: PVP_1_NUM is 2, PVP_2_NUM 4, PVP_3_NUM 6 and
    /// PVP_5_NUM 10. It cannot be derived from MatchType by cast or arithmetic: MatchType.PVP_5 is
    /// 4, and 4 times 2 gives 8, not 10. A conversion has to pair members explicitly.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MatchUserNum")]
    public enum MatchUserNum
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_NUM_NULL", Value=0)]
        PVP_NUM_NULL = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_1_NUM", Value=2)]
        PVP_1_NUM = 2,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_2_NUM", Value=4)]
        PVP_2_NUM = 4,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_3_NUM", Value=6)]
        PVP_3_NUM = 6,
            
        [global::ProtoBuf.ProtoEnum(Name=@"PVP_5_NUM", Value=10)]
        PVP_5_NUM = 10
    }
        
    /// <summary>
    /// Stages run 0 to 10 in declaration order with no gaps, so a numeric comparison such as stage
    /// &gt;= USERSTAGE_BATTLE follows that order. A stage added between existing ones needs a fresh
    /// number, since changing any existing value changes what peers decode.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"UserStage")]
    public enum UserStage
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_NULL", Value=0)]
        USERSTAGE_NULL = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_AUTHEN", Value=1)]
        USERSTAGE_AUTHEN = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_MATE_WAITING", Value=2)]
        USERSTAGE_MATE_WAITING = 2,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_MATE_CONFIRM", Value=3)]
        USERSTAGE_MATE_CONFIRM = 3,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_LOADING_RES", Value=4)]
        USERSTAGE_LOADING_RES = 4,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_BEGAN_COUNTDOWN", Value=5)]
        USERSTAGE_BEGAN_COUNTDOWN = 5,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_BATTLE", Value=6)]
        USERSTAGE_BATTLE = 6,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_DEAD", Value=7)]
        USERSTAGE_DEAD = 7,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_END_COUNTDOWN", Value=8)]
        USERSTAGE_END_COUNTDOWN = 8,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_AWARD", Value=9)]
        USERSTAGE_AWARD = 9,
            
        [global::ProtoBuf.ProtoEnum(Name=@"USERSTAGE_LEAVE", Value=10)]
        USERSTAGE_LEAVE = 10
    }
        
    /// <summary>
    /// Several names repeat UserStage with different numbers: DUNGEONSTAGE_BATTLE is 4 while
    /// USERSTAGE_BATTLE is 6. Casting 4 across to UserStage gives USERSTAGE_LOADING_RES. With no
    /// waiting or dead stage, the values here run 0 to 7.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"DungeonStage")]
    public enum DungeonStage
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_NULL", Value=0)]
        DUNGEONSTAGE_NULL = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_MATE_CONFIRM", Value=1)]
        DUNGEONSTAGE_MATE_CONFIRM = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_LOADING_RES", Value=2)]
        DUNGEONSTAGE_LOADING_RES = 2,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_BEGAN_COUNTDOWN", Value=3)]
        DUNGEONSTAGE_BEGAN_COUNTDOWN = 3,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_BATTLE", Value=4)]
        DUNGEONSTAGE_BATTLE = 4,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_END_COUNTDOWN", Value=5)]
        DUNGEONSTAGE_END_COUNTDOWN = 5,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_AWARD", Value=6)]
        DUNGEONSTAGE_AWARD = 6,
            
        [global::ProtoBuf.ProtoEnum(Name=@"DUNGEONSTAGE_LEAVE", Value=7)]
        DUNGEONSTAGE_LEAVE = 7
    }
        
    /// <summary>
    /// NO is 0, so an unassigned YesOrNo reads as NO.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"YesOrNo")]
    public enum YesOrNo
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"NO", Value=0)]
        NO = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"YES", Value=1)]
        YES = 1,
        /// <summary>
        /// Yes has no ProtoEnum attribute and shares 1 with YES, so the two are interchangeable in
        /// code and on the wire.
        /// </summary>
        Yes = YES
    }
        
    /// <summary>
    /// Marker members bound numeric ranges. Every C_2_S_ and S_2_C_ id lies strictly between
    /// C_S_BEGIN (8192, 0x2000) and C_S_END (10649, 0x2999). Every BS_2_GS_ and GS_2_BS_ id lies
    /// strictly between BS_GS_BEGIN (12288, 0x3000) and BS_GS_END (14745, 0x3999). HEARTBEAT_NTF
    /// (4097, 0x1001) falls in neither range.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"ProtocolId")]
    public enum ProtocolId
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"PROTOCOLID_NULL", Value=0)]
        PROTOCOLID_NULL = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"HEARTBEAT_NTF", Value=4097)]
        HEARTBEAT_NTF = 4097,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_S_BEGIN", Value=8192)]
        C_S_BEGIN = 8192,
            
        /// <summary>
        /// In hexadecimal these ids read 0x2001, 0x2002, 0x2005, 0x2006, 0x2008 and so on. A
        /// decimal jump such as 8200 to 8214 is 0x2008 to 0x2016.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_USERAUTHEN_REQ", Value=8193)]
        C_2_S_USERAUTHEN_REQ = 8193,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_USERAUTHEN_ACK", Value=8194)]
        S_2_C_USERAUTHEN_ACK = 8194,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_REQUESTMATCH_REQ", Value=8197)]
        C_2_S_REQUESTMATCH_REQ = 8197,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_REQUESTMATCH_ACK", Value=8198)]
        S_2_C_REQUESTMATCH_ACK = 8198,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_MATEWAITINGEND_BG", Value=8200)]
        S_2_C_MATEWAITINGEND_BG = 8200,
        /// <summary>
        /// S_2_C_MATCHED_NTF has no ProtoEnum attribute and shares 8200 with
        /// S_2_C_MATEWAITINGEND_BG, so a received 8200 compares equal to either name.
        /// </summary>
        S_2_C_MATCHED_NTF = S_2_C_MATEWAITINGEND_BG,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_ENTERDUNGEON_REQ", Value=8214)]
        C_2_S_ENTERDUNGEON_REQ = 8214,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_ENTERDUNGEON_ACK", Value=8215)]
        S_2_C_ENTERDUNGEON_ACK = 8215,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_REAUTHEN_NTF", Value=8217)]
        S_2_C_REAUTHEN_NTF = 8217,
        /// <summary>
        /// S_2_C_REAUTHEN_REQ is likewise an alias of 8217, so switch statements cannot list both
        /// names as separate cases.
        /// </summary>
        S_2_C_REAUTHEN_REQ = S_2_C_REAUTHEN_NTF,
            
        /// <summary>
        /// 8224 is 0x2020, directly after 0x2019 in hexadecimal. Decimal 8218 to 8223 are not
        /// assigned.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_REAUTHEN_ACK", Value=8224)]
        C_2_S_REAUTHEN_ACK = 8224,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_GETWAITINGNUM_REQ", Value=8225)]
        C_2_S_GETWAITINGNUM_REQ = 8225,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_GETWAITINGNUM_ACK", Value=8226)]
        S_2_C_GETWAITINGNUM_ACK = 8226,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_DEPOSITROBOT_NTF", Value=8227)]
        S_2_C_DEPOSITROBOT_NTF = 8227,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_USERTANKPARAM_NTF", Value=8228)]
        S_2_C_USERTANKPARAM_NTF = 8228,
            
        /// <summary>
        /// These ids start a second block at 8449 (0x2101), above the 0x20xx ids and still below
        /// C_S_END.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_READYBATTLE_NTF", Value=8449)]
        C_2_S_READYBATTLE_NTF = 8449,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_READYBATTLE_ACK", Value=8450)]
        S_2_C_READYBATTLE_ACK = 8450,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_SYNCUSERINFO_NTF", Value=8451)]
        C_2_S_SYNCUSERINFO_NTF = 8451,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_SYNCUSERINFO_BG", Value=8452)]
        S_2_C_SYNCUSERINFO_BG = 8452,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_BATTLEEND_BG", Value=8454)]
        S_2_C_BATTLEEND_BG = 8454,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_BATTLEEND_ACK", Value=8455)]
        C_2_S_BATTLEEND_ACK = 8455,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_LEAVEDUNGEON_BG", Value=8464)]
        S_2_C_LEAVEDUNGEON_BG = 8464,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_FIRE_NTF", Value=8465)]
        C_2_S_FIRE_NTF = 8465,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_FIRE_BG", Value=8466)]
        S_2_C_FIRE_BG = 8466,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_UNDERFIRE_NTF", Value=8467)]
        C_2_S_UNDERFIRE_NTF = 8467,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_UNDERFIRE_BG", Value=8468)]
        S_2_C_UNDERFIRE_BG = 8468,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_REVIVE_BG", Value=8469)]
        S_2_C_REVIVE_BG = 8469,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_FIREROBOT_NTF", Value=8470)]
        C_2_S_FIREROBOT_NTF = 8470,
            
        [global::ProtoBuf.ProtoEnum(Name=@"C_2_S_UNDERFIREROBOT_NTF", Value=8472)]
        C_2_S_UNDERFIREROBOT_NTF = 8472,
            
        [global::ProtoBuf.ProtoEnum(Name=@"S_2_C_SYNCOCCUPY_BG", Value=8480)]
        S_2_C_SYNCOCCUPY_BG = 8480,
            
        /// <summary>
        /// No other listed id comes near C_S_END; the highest one below it is S_2_C_SYNCOCCUPY_BG
        /// at 8480 (0x2120).
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"C_S_END", Value=10649)]
        C_S_END = 10649,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BS_GS_BEGIN", Value=12288)]
        BS_GS_BEGIN = 12288,
            
        /// <summary>
        /// The BS_2_GS_ and GS_2_BS_ ids run consecutively from 12289 to 12295 (0x3001 to 0x3007).
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name=@"BS_2_GS_GROUPINFO_NTF", Value=12289)]
        BS_2_GS_GROUPINFO_NTF = 12289,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BS_2_GS_GROUPDEL_NTF", Value=12290)]
        BS_2_GS_GROUPDEL_NTF = 12290,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BS_2_GS_USERDESTROY_NTF", Value=12291)]
        BS_2_GS_USERDESTROY_NTF = 12291,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GS_2_BS_USERCLOSE_NTF", Value=12292)]
        GS_2_BS_USERCLOSE_NTF = 12292,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BS_2_GS_GROUPADDUSER_NTF", Value=12293)]
        BS_2_GS_GROUPADDUSER_NTF = 12293,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BS_2_GS_GROUPDELUSER_NTF", Value=12294)]
        BS_2_GS_GROUPDELUSER_NTF = 12294,
            
        [global::ProtoBuf.ProtoEnum(Name=@"GS_2_BS_SYNCUSERINFO_NTF", Value=12295)]
        GS_2_BS_SYNCUSERINFO_NTF = 12295,
            
        [global::ProtoBuf.ProtoEnum(Name=@"BS_GS_END", Value=14745)]
        BS_GS_END = 14745
    }
        
    /// <summary>
    /// CAMP_NEUTRAL is 0, so a Camp left unassigned reads as neutral rather than as CAMP_ENEMY or
    /// CAMP_US.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"Camp")]
    public enum Camp
    {
            
        [global::ProtoBuf.ProtoEnum(Name=@"CAMP_NEUTRAL", Value=0)]
        CAMP_NEUTRAL = 0,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CAMP_ENEMY", Value=1)]
        CAMP_ENEMY = 1,
            
        [global::ProtoBuf.ProtoEnum(Name=@"CAMP_US", Value=2)]
        CAMP_US = 2
    }
        
    #endregion
}
