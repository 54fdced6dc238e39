// class: AIStrategy
public enum AIStrategy
{
    /// <summary>
    /// None is 0, so an AIStrategy field left at its default reads as None.
    /// </summary>
    None = 0,
    Dodge = 1,
    Assault = 2,
    FollowLeader = 3,
}

// class: AttrType
public enum AttrType
{
    /// <summary>
    /// Each member's TBColumn attribute repeats the member name as its first and third arguments;
    /// values run 0 to 9 in declaration order, so inserting a member shifts all later ones.
    /// </summary>
    [TBColumn("hp",null,"hp")]
    hp = 0,
    [TBColumn("def",null,"def")]
    def = 1,
    [TBColumn("atk",null,"atk")]
    atk = 2,
    [TBColumn("avoid",null,"avoid")]
    avoid = 3,
    [TBColumn("reloadcd",null,"reloadcd")]
    reloadcd = 4,
    [TBColumn("speed",null,"speed")]
    speed = 5,
    [TBColumn("backspeed",null,"backspeed")]
    backspeed = 6,
    [TBColumn("viewscope",null,"viewscope")]
    viewscope = 7,
    [TBColumn("turretspeed",null,"turretspeed")]
    turretspeed = 8,
    [TBColumn("hit",null,"hit")]
    hit = 9,
}

// class: BattleCommand
public enum BattleCommand
{
    Attack = 0,
    Defense = 1,
}

// class: BattleSkillTypeNum
public enum BattleSkillTypeNum
{
    /// <summary>
    /// The same four kinds recur in BattleSpecialSkill, FireTypeRPG and FightRecordType in other
    /// orders: Explosion is 1 here, FireExplosion is 2 and FireTypeRPG.Explosion is 3, so casting
    /// the integer across these enums pairs the wrong kinds.
    /// </summary>
    AP = 0,
    Explosion = 1,
    Burning = 2,
    Medicine = 3,
}

// class: BattleSpecialSkill
public enum BattleSpecialSkill
{
    FireAP = 0,
    FireBurning = 1,
    FireExplosion = 2,
    MedicalKit = 3,
}

// class: DetectTurnDirection
public enum DetectTurnDirection
{
    Right = 0,
    Left = 1,
}

// class: DriveType
public enum DriveType
{
    Auto = 0,
    Manual = 1,
    /// <summary>
    /// TCA and TC are second names for Auto and Manual; a switch can't list both names of one value
    /// as cases, and ToString may return either name.
    /// </summary>
    TCA = Auto,
    TC = Manual,
}

// class: E_BattleResult
public enum E_BattleResult
{
    None = 0,
    Win = 1,
    Lose = 2,
    /// <summary>
    /// Invalid shares 0 with None, so a check against Invalid also matches None and the default
    /// value.
    /// </summary>
    Invalid = None,
}

// class: E_CaptainSentence
public enum E_CaptainSentence
{
    TrackBroken = 0,
    MissShooting = 1,
    FinishTarget = 2,
    Ricochet = 3,
}

// class: GarageControlEvent
enum GarageControlEvent
{
    /// <summary>
    /// No access modifier, so this enum is internal to its assembly, as are TankModMsgType,
    /// GarageMsgDefine, MessageDefine, MsgDefines and RankType.
    /// </summary>
    RefreshGuide = 0,
    TankElement_Click = 1,
}

// class: SDK_MSG_Id
public enum SDK_MSG_Id
{
    Login = 0,
    LoginFinish = 1,
    SwitchAccout = 2,
    ShowConversation = 3,
    Report = 4,
    Pay = 5,
}

// class: E_MSG_SoldierAction
public enum E_MSG_SoldierAction
{
    Damage = 0,
    Die = 1,
}

// class: TankModMsgType
enum TankModMsgType
{
    REFRESH = 0,
    BUTTON_PART_CLICK = 1,
}

// class: _PosFxMessage
public enum _PosFxMessage
{
    set_content = 0,
}

// class: GarageMsgDefine
class GarageMsgDefine { public enum MsgID
{
    UpdateSelectTitle = 0,
}}

// class: E_MSG_UI_BattleTutorial
public enum E_MSG_UI_BattleTutorial
{
    NextStep = 0,
}

// class: E_MSG_UI_Loading
public enum E_MSG_UI_Loading
{
    SetProcess = 0,
}

// class: E_MSG_UI_Login
public enum E_MSG_UI_Login
{
    OnLoginFinish = 0,
    SetDownloadInfo = 1,
}

// class: MSGUI
public enum MSGUI
{
    MSGUI_MessageBox = 0,
}

// class: MessageDefine
enum MessageDefine
{
    Waiting = 0,
}

// class: E_MSG_UI_PVPTeamView
public enum E_MSG_UI_PVPTeamView
{
    /// <summary>
    /// Same name and value as E_MSG_UI_Loading.SetProcess, but as separate enum types the two don't
    /// compare without a cast.
    /// </summary>
    SetProcess = 0,
}

// class: MsgDefines
class MsgDefines { public enum PartsDevelopMsg
{
    MSGREG_SETDETAIL_LOTTERY = 0,
    MSGREG_SETDETAIL_COMPOSE = 1,
}
/// <summary>A control id and a message of it: the top bar's title.</summary>
public enum GameUIControlMsg
{
    /// <summary>
    /// Both values come from other enums: MSGPRI_NULL resolves to 0 and MSGREG_SETTILTE to 5, so
    /// renumbering GarageMsgDefine.MsgID or UIControlName.UI_Top changes these too.
    /// </summary>
    MSGPRI_NULL = (int)GarageMsgDefine.MsgID.UpdateSelectTitle,
    MSGREG_SETTILTE = (int)UIControlName.UI_Top,
}}

// class: TutorialMsgDef
public class TutorialMsgDef { public enum MsgID
{
    Populate_Mask_Button = 0,
}}

// class: MainUIMsgDef
public class MainUIMsgDef { public enum MsgID
{
    Set_Waiting_Content = 0,
    /// <summary>
    /// Takes 5 from UIControlName.UI_Top, leaving 1 to 4 unused between the two members.
    /// </summary>
    Play_Aim_Locus = (int)UIControlName.UI_Top,
}}

// class: E_Msg_EasyUnitRPG
public enum E_Msg_EasyUnitRPG
{
    UnderFire = 0,
    PlayerShootMissingDialog = 1,
    AbilityIncrease = 2,
    UnderAirAttack = 3,
    S2C_Fire = 4,
    S2C_UnderFire = 5,
    S2C_Revive = 6,
}

// class: BattleSceneMsg
public enum BattleSceneMsg
{
    /// <summary>
    /// The tutorial members take consecutive values 12 to 15; the number in a name is not its
    /// value, e.g. BattleTutorial_6 is 13.
    /// </summary>
    UpdateTankInfo = 0,
    BindHUD = 1,
    UnBindHUD = 2,
    PlayerUnderAttack = 3,
    PlayerDestroyEnemy = 4,
    PlayerFireHitEnemy = 5,
    PlayerFireHitCritical = 6,
    PlayerFireRicochet = 7,
    PlayerFireEnemyTrackBroken = 8,
    UpdateHp = 9,
    RefreshOccupyPVP = 10,
    ShowWatch = 11,
    BattleTutorial_1 = 12,
    BattleTutorial_6 = 13,
    BattleTutorial_9 = 14,
    BattleTutorial_10 = 15,
}

// class: E_SoldierState
public enum E_SoldierState
{
    Idle = 0,
    Track = 1,
    Fire = 2,
}

// class: E_TankSFX
public enum E_TankSFX
{
    Fire = 0,
    Explosion = 1,
    AP = 2,
    Ricochet = 3,
}

// class: E_TutorialTriggerType
public enum E_TutorialTriggerType
{
    Collider = 0,
    Click = 1,
    DestroyEnemy = 2,
}

// class: EnhanceType
public enum EnhanceType
{
    /// <summary>
    /// Values are not in declaration order: EnhanceTankman (12) follows EnhanceTankequip (101).
    /// EnhanceTank and EnhanceTankman match ItemType.tank (11) and tankman (12), but
    /// EnhanceTankequip differs from ItemType.tankequip (13).
    /// </summary>
    EnhanceTank = 11,
    EnhanceTankequip = 101,
    EnhanceTankman = 12,
}

// class: FightRecordType
public enum FightRecordType
{
    Kill = 0,
    KillRank = 1,
    Death = 2,
    AtkComb = 3,
    Result = 4,
    LeftHP = 5,
    APCost = 6,
    BurningCost = 7,
    ExplosionCost = 8,
    MedicalKitCost = 9,
}

// class: FireType
public enum FireType
{
    Type_1 = 0,
    Type_2 = 1,
    Line = 2,
    Parabola = 3,
}

// class: FireTypeRPG
public enum FireTypeRPG
{
    Normal = 0,
    AP = 1,
    Burning = 2,
    Explosion = 3,
}

// class: GameMode
public enum GameMode
{
    PVE = 0,
    /// <summary>
    /// CampaignMode, SingleNormalMode, BattleNormal and NoviceMode all equal PVE (0), so they can't
    /// be told apart at run time; None is 6, so default(GameMode) is PVE.
    /// </summary>
    CampaignMode = PVE,
    SingleNormalMode = PVE,
    BattleNormal = PVE,
    NoviceMode = PVE,
    PVP = 1,
    TimeTrial = 2,
    KingSlayer = 3,
    EndlessMode = 4,
    BattleTutorial = 5,
    None = 6,
}

// class: IPlayerAction
interface IPlayerAction
{
    /// <summary>
    /// Only signatures are fixed here; the range of the Normalized values and the meaning of dir
    /// are left to implementers.
    /// </summary>
    void Fire();
    bool IsFocusOnTarget();
    float NormalizedFireTime();
    float NormalizedSkillTime();
    float GetNormalizedArmor();
    void SmartMove(int dir);
    void SwitchAiming();
    PlayerCameraMode GetCameraMode();
    void UseSpecialSkill(BattleSpecialSkill skill);
    void ResetTarget();
}

// class: ItemType
public enum ItemType
{
    /// <summary>
    /// rand is -1, values skip 7, 10 and 14 to 19 and jump to 1000, so an arbitrary int cast to
    /// ItemType may name no member; Enum.IsDefined tells which do.
    /// </summary>
    rand = -1,
    Exp = 0,
    Coin = 1,
    Diamond = 2,
    freecash = 3,
    Gas = 4,
    steel = 5,
    shell = 6,
    Honor = 8,
    rankScore = 9,
    tank = 11,
    tankman = 12,
    tankequip = 13,
    tankchip = 20,
    item = 21,
    shopother = 1000,
}

// class: PVESectionDifficulty
public enum PVESectionDifficulty
{
    /// <summary>
    /// None is -1, so an unset field defaults to Easy, not None.
    /// </summary>
    None = -1,
    Easy = 0,
    Normal = 1,
    Hard = 2,
}

// class: PlayerCameraMode
public enum PlayerCameraMode
{
    TPS_Back = 0,
    /// <summary>
    /// FollowOut is another name for TPS_Back (0).
    /// </summary>
    FollowOut = TPS_Back,
    ZoomIn = 1,
    CaptainView = 2,
}

// class: PlayerData
public enum PlayerData
{
    UserName = 0,
    Deviceid = 1,
    ServerID = 2,
    StaticDataVersion = 3,
    StaticData = 4,
}

// class: RankType
enum RankType
{
    RankType_Level = 0,
    RankType_Fight = 1,
    RankType_Collect = 2,
}

// class: Repeate
public enum Repeate
{
    /// <summary>
    /// The only member is -1; the default 0 names no member.
    /// </summary>
    RepeateForver = -1,
}

// class: RewardStatus
public enum RewardStatus
{
    InActive = 0,
    Active = 1,
    Done = 2,
}

// class: SceneName
public enum SceneName
{
    GameStartMenu = 0,
}

// class: ShopBuyPriceType
public enum ShopBuyPriceType
{
    /// <summary>
    /// none is -1, so the default 0 reads as free.
    /// </summary>
    none = -1,
    free = 0,
    coin = 1,
    crash = 2,
}

// class: Special
public enum Special
{
    /// <summary>
    /// Names match GameMode members but the numbers are unrelated: GameMode.TimeTrial is 2,
    /// Special.TimeTrial is 90001.
    /// </summary>
    TimeTrial = 90001,
    EndlessMode = 70001,
    KingSlayer = 80001,
}

// class: TankCode
public enum TankCode
{
    Tiger = 1,
    KV_1 = 2,
    M3 = 3,
    PzIV = 4,
    T34 = 5,
    T26 = 6,
    BT_SV = 7,
    PzII = 8,
    PzIII_A = 9,
    M22 = 10,
    MTLS = 11,
    T_28 = 12,
    T_25 = 13,
    VK3001H = 14,
    M4_Sherman = 15,
    KV = 16,
    KV_220 = 17,
    VK3601 = 18,
    B2 = 19,
    T1 = 20,
    T14 = 21,
    Churchill_LL = 22,
}

// class: TankEquipType
public enum TankEquipType
{
    none = -1,
    tank = 0,
    cannon = 1,
    turret = 2,
    armor = 3,
    track = 4,
    engine = 5,
    loader = 6,
}

// class: TankManType
public enum TankManType
{
    Leader = 1,
    Gunner = 2,
    Operator = 3,
    Reloader = 4,
}

// class: TankSpecialState
public enum TankSpecialState
{
    None = 0,
    DefenceDown = 1,
}

// class: TankTon
public enum TankTon
{
    /// <summary>
    /// Values 1, 2 and 4 skip 3 and there is no Flags attribute, so ToString on 3 gives "3"; the
    /// default 0 names no member.
    /// </summary>
    none = -1,
    light = 1,
    mid = 2,
    height = 4,
}

// class: TaskModule
public enum TaskModule
{
    /// <summary>
    /// None is 11, so default(TaskModule), 0, names no member.
    /// </summary>
    None = 11,
    CompleteSection = 12,
    CompleteSections = 13,
    UpgradeTank = 23,
    UpgradeEquipmentCount = 24,
    UpgradeEquipment = 25,
    /// <summary>
    /// These five are second names with the same values as earlier members, e.g. Refit equals
    /// UpgradeEquipment (25).
    /// </summary>
    Annex = None,
    DungeonNormal = CompleteSection,
    SpecificDungeon = CompleteSections,
    OutTank = UpgradeTank,
    Refit = UpgradeEquipment,
    /// <summary>
    /// The task screen's PVP goal; no older member means it, so it takes a value of its own.
    /// </summary>
    Pvp = 31,
}

// class: TaskStatus
public enum TaskStatus
{
    /// <summary>
    /// unShow is -1, so default(TaskStatus) is unactive.
    /// </summary>
    unShow = -1,
    unactive = 0,
    active = 1,
    finish = 2,
    reward = 3,
    Ongoing = active,
    /// <summary>
    /// Finished, StatusUnGet and StatusGetNoAccept all equal finish (2) and Ongoing equals active
    /// (1); a stored 2 can't tell these names apart, and ToString returns just one of them.
    /// </summary>
    Finished = finish,
    StatusUnGet = finish,
    StatusGetNoAccept = finish,
}

// class: TaskTimeCheckType
public enum TaskTimeCheckType
{
    before = 0,
    current = 1,
    behind = 2,
    outday = 3,
}

// class: TaskType
public enum TaskType
{
    Daily = 0,
    Main = 1,
    Tutorial = 2,
}

// class: TechTree
public enum TechTree
{
    D = 0,
    M = 1,
    S = 2,
}

// class: TimeValues
public enum TimeValues
{
    /// <summary>
    /// 86400 is 24 × 60 × 60, the seconds in a day.
    /// </summary>
    oneDay = 86400,
}

// class: UIAimmingType
public enum UIAimmingType
{
    MT = 0,
    AT = 1,
}

// class: UIControlName
public enum UIControlName
{
    /// <summary>
    /// Values run 0 to 45 without gaps; UI_Top (5) also sets
    /// MsgDefines.GameUIControlMsg.MSGREG_SETTILTE and MainUIMsgDef.MsgID.Play_Aim_Locus.
    /// </summary>
    None = 0,
    UI_Login = 1,
    UI_LoadingGear = 2,
    UI_Loading = 3,
    UI_MainUI = 4,
    UI_Top = 5,
    UI_Garage = 6,
    UI_WareHouse = 7,
    UI_Campaign = 8,
    UI_PvPSection = 9,
    UI_BattleAtk_RPG = 10,
    UI_Waiting = 11,
    UI_MessageBox = 12,
    UI_Http_Retry_Root = 13,
    UI_Dialog = 14,
    UI_HeadDialog = 15,
    UI_PVEStatistics = 16,
    UI_PVPStatistics = 17,
    UI_ItemTip = 18,
    UI_RewardList = 19,
    UI_SignIn = 20,
    UI_Task = 21,
    UI_Mail = 22,
    UI_ContainerTanks = 23,
    UI_Technology = 24,
    UI_CutScene = 25,
    UI_Tutorial = 26,
    UI_Challenge = 27,
    UI_Announcement = 28,
    UI_BuyGas = 29,
    UI_Broadcast = 30,
    UI_LevelUp = 31,
    UI_TankMod = 32,
    UI_PartsDevelop = 33,
    UI_TankPaint = 34,
    UI_QuitGame = 35,
    UI_Friend = 36,
    UI_Chat = 37,
    UI_AttributeTip = 38,
    UI_PVPTeamView = 39,
    UI_BattleTutorial = 40,
    UI_Debug = 41,
    UI_Ranking = 42,
    UI_Charge = 43,
    UI_Shop = 44,
    UI_Prize = 45,
}

// class: UIPreType
public enum UIPreType
{
    Default = 0,
    LVUPType = 1,
}

// class: UISkip
public enum UISkip
{
    /// <summary>
    /// Values come in groups by tens with gaps: 1–2, 11–13, 21–22.
    /// </summary>
    current_section = 1,
    fight_mode = 2,
    tankequipt_up = 11,
    tank_up = 12,
    tankman_up = 13,
    shop_tank = 21,
    shop_tankman = 22,
}

// class: UISkipType
public enum UISkipType
{
    pushui = 0,
    changeui = 1,
    showui = 2,
}

// class: UnitBattleLine
public enum UnitBattleLine
{
    Front = 0,
    Middle = 1,
    Back = 2,
    Base = 3,
    /// <summary>
    /// All (4) is one more plain value after the four lines, not a bit combination of them.
    /// </summary>
    All = 4,
}

// class: UnitHUDState
public enum UnitHUDState
{
    TrackBroken = 0,
    AP = 1,
    Burning = 2,
}

// class: UnitRPGAIState
public enum UnitRPGAIState
{
    None = 0,
    March = 1,
    FindTarget = 2,
    Fire = 3,
    Dodge = 4,
    Slience = 5,
}

// class: UnitRPGBodyState
public enum UnitRPGBodyState
{
    Brake = 0,
    Stop = 1,
    AutoMove = 2,
    SmartMove = 3,
    Rot = 4,
    None = 5,
}

// class: UnitState
public enum UnitState
{
    Pause = 0,
    Standby = 1,
    Detect = 2,
    March = 3,
    Rot = 4,
    Follow = 5,
    Fire = 6,
    Escape = 7,
    EscapeStandby = 8,
    Freeze = 9,
    Dead = 10,
    ForceMove = 11,
}

// class: UnitType
public enum UnitType
{
    Observer = 0,
    Player = 1,
    Partner = 2,
    Enemy = 3,
    OtherPlayer = 4,
    All = 5,
}
