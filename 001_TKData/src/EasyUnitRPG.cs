using System.Collections.Generic;
using UnityEngine;
using TKData;

/// <summary>
/// A tank in battle: its stats, health and the hits it takes, its gun, its moves and its AI.
/// What needs the front, the camera and the battle HUD is in EasyUnitRPGFrontline.cs, the PVP
/// network object in EasyUnitRPGNetwork.cs; their partial methods are left out until those build.
/// </summary>
public partial class EasyUnitRPG : MonoBehaviour, IMsgHandler
{
    const float TrackBrokenTime = 5f;       // 履带损坏时长 s
    const float BurningTime = 5f;           // 燃烧时长 s, 每秒损失2%最大生命值
    const float DefenceDownTime = 10f;      // 穿甲弹命中后装甲减半时长 s
    const float RespawnDelay = 3f;          // 被击毁到复活 s

    public UnitType m_unitType;
    public UnitType m_targetUnitType;
    public EasyUnitRPG m_targetUnit;
    public EasyUnitRPG m_leader;
    public List<EasyUnitRPG> m_teamMembers = new List<EasyUnitRPG>();
    public PlayerCameraMode m_cameraMode;
    /// <summary>炮塔根 "Turret", with "TurretModel" and the gun root "Cannon" under it.</summary>
    public GameObject m_turret;
    /// <summary>炮管根 "Cannon", with "CannonModel" and the muzzle "DummyFire" under it.</summary>
    public GameObject m_cannon;
    public Transform m_dummyFire;
    public Shader m_outlineShader;
    /// <summary>Aim spread in degrees: widens while the tank moves, narrows over aimmingtime.</summary>
    public float m_curAimAngleBias;
    public int m_maxHP;
    public int m_HUDIdx = -1;
    public bool m_underControl;
    public TankParameters m_tankParameters = new TankParameters();

    MsgHandler m_msgHandler;
    TurretSystemBhv m_turretBhv;
    GameObject m_turretModel;
    GameObject m_cannonModel;
    Dictionary<Renderer, Shader> m_normalShaders = new Dictionary<Renderer, Shader>();

    DriveType m_driveType;
    UnitRPGBodyState m_bodyState = UnitRPGBodyState.Stop;
    Transform m_marchPoint;
    float m_inputV;
    float m_inputH;
    float m_slowEndTime;

    FireTypeRPG m_fireType;
    float m_lastFireTime;
    float m_lastThinkTime;

    float m_trackBrokenEndTime;
    float m_burningEndTime;
    float m_lastBurnTime;
    float m_defenceDownEndTime;
    EasyUnitRPG m_burningAttacker;

    bool m_isNetwork;       // PVP: hits are reported and the server's damage is applied
    bool m_isRemote;        // PVP: driven by another client's sync
    Vector3 m_netPos;
    Vector3 m_netRot;

    public int CurrentHP { get; set; }
    public int AmmoAPNumRemain { get; set; }
    public int AmmoBurningNumRemain { get; set; }
    public int AmmoExplosionNumRemain { get; set; }
    public int MedicalKitNumRemain { get; set; }
    public UnitRPGAIState AIState { get; set; }
    public AIStrategy AIStrategy { get; set; }
    public bool EnableAI { get; set; }

    public bool UnderControl
    {
        get { return m_underControl; }
        set
        {
            m_underControl = value;
            OnUnderControl();
        }
    }

    /// <summary>
    /// The turret has finished turning onto a target that is in sight.
    /// </summary>
    public bool IsFocusOnTarget
    {
        get { return m_targetUnit != null && m_turretBhv.State == TurretState.Stop && IfTargetInSight(m_targetUnit); }
    }

    /// <summary>
    /// Special shells load into the same gun, so they share its reload.
    /// </summary>
    public float NormalizedSkillTime { get { return GetNormalizedFireTime(); } }

    public float LastUnderFireTime { get; private set; }

    /// <summary>
    /// Screen angle of the last attacker: 0 ahead, positive to the left.
    /// </summary>
    public float LastUnderFireDir { get; private set; }

    public GameObject GunFocusDummy { get { return m_turretBhv.GunFocusDummy; } }

    void Awake()
    {
        m_turret = QuickTool.FindChildRecursively(transform, "Turret").gameObject;
        m_cannon = QuickTool.FindChildRecursively(transform, "Cannon").gameObject;
        m_dummyFire = QuickTool.FindChildRecursively(transform, "DummyFire");
        Transform model = QuickTool.FindChildRecursively(m_turret.transform, "TurretModel");
        m_turretModel = model == null ? null : model.gameObject;
        model = QuickTool.FindChildRecursively(m_cannon.transform, "CannonModel");
        m_cannonModel = model == null ? null : model.gameObject;

        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.UnderFire, MsgUnderFire);
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.PlayerShootMissingDialog, MsgShootMissing);
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.AbilityIncrease, MsgMedicalKit);
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.UnderAirAttack, MsgUnderAirAttack);
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.S2C_Fire, MsgS2CFire);
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.S2C_UnderFire, MsgS2CUnderFire);
        m_msgHandler.RegisterAction((int)E_Msg_EasyUnitRPG.S2C_Revive, MsgS2CRevive);
        m_msgHandler.RegisterAction((int)Mine.ProtocolId.S_2_C_SYNCUSERINFO_BG, MsgSyncUserInfo);
        m_msgHandler.RegisterAction((int)Mine.ProtocolId.S_2_C_DEPOSITROBOT_NTF, MsgDepositRobot);

        // Shells hit the body collider or a subpart; both hand the hit to this handler.
        QuickTool.SetMsgHandlerBhv(gameObject, m_msgHandler);
        UnitSubpart[] parts = GetComponentsInChildren<UnitSubpart>();
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].UnderFireMsgId = (int)E_Msg_EasyUnitRPG.UnderFire;
            parts[i].Init(m_msgHandler);
        }

        LastUnderFireTime = -100f;
    }

    #region 初始化

    public void ParseTankData(SCBattleTank tankData)
    {
        m_tankParameters.ParseData(tankData);
    }

    /// <summary>
    /// Takes HP from the parameters, sets up the turret and puts on the turret and cannon models
    /// that the parameters name.
    /// </summary>
    public void Init()
    {
        m_maxHP = m_tankParameters.hp;
        if (m_turretBhv == null)
        {
            m_turretBhv = gameObject.AddComponent<TurretSystemBhv>();
            m_turretBhv.Init(m_turret.transform, m_cannon.transform, m_dummyFire, m_tankParameters.turrettraversespeed);
        }
        else
        {
            m_turretBhv.SetParameters(m_tankParameters.turrettraversespeed, 10f);
        }

        ModifyTank(m_tankParameters.turretid > 0 ? m_tankParameters.turretid.ToString() : null,
            m_tankParameters.cannonid > 0 ? m_tankParameters.cannonid.ToString() : null);
        Revive();
    }

    public void InitNetworkObj()
    {
        m_isNetwork = true;
        InitNetwork();
    }

    /// <summary>
    /// Full HP, no target, no lasting hit states, gun loaded.
    /// </summary>
    void Revive()
    {
        int oldHP = CurrentHP;
        CurrentHP = m_maxHP;
        AIState = UnitRPGAIState.None;
        m_targetUnit = null;
        m_trackBrokenEndTime = m_burningEndTime = m_defenceDownEndTime = 0f;
        m_lastFireTime = Time.time - m_tankParameters.reloadcd;
        m_lastThinkTime = -100f;
        OnHPChanged(oldHP);
    }

    /// <summary>
    /// Unregisters the unit and stops it, as the front's battle ends.
    /// </summary>
    public void ClearUnit()
    {
        Singleton<EntityManagerRPG>.Instance.RemoveEntity(this);
        AIState = UnitRPGAIState.Slience;
        m_targetUnit = null;
        m_marchPoint = null;
        m_bodyState = UnitRPGBodyState.Stop;
        EnableAI = false;
    }

    /// <summary>
    /// Puts on the turret and cannon models loaded from Resources Tank/Turret/id and
    /// Tank/Cannon/id; null keeps the present part.
    /// </summary>
    public void ModifyTank(string turretId, string cannonId)
    {
        if (turretId != null)
        {
            m_turretModel = ReplacePart(m_turretModel, m_turret.transform, "Tank/Turret/" + turretId);
        }
        if (cannonId != null)
        {
            m_cannonModel = ReplacePart(m_cannonModel, m_cannon.transform, "Tank/Cannon/" + cannonId);
        }
    }

    GameObject ReplacePart(GameObject oldPart, Transform root, string path)
    {
        Object res = Resources.Load(path);
        if (res == null)
        {
            LogManager.LogWarning("tank part missing: " + path);
            return oldPart;
        }
        if (oldPart != null)
        {
            Destroy(oldPart);
        }
        GameObject part = Instantiate(res) as GameObject;
        QuickTool.AttachParent(part.transform, root);
        return part;
    }

    #endregion

    #region 消息

    public void ProcessMsg(int msgId, object[] objs = null)
    {
        m_msgHandler.ProcessMsg(msgId, objs);
    }

    public void ProcessMsg(EntityMessageType msg, params object[] objs)
    {
        switch (msg)
        {
            case EntityMessageType.Hp:
                // e.g. 10 on 1000 base HP gives 1100; the unit respawns at full HP afterwards.
                m_maxHP = m_tankParameters.hp * (100 + (int)objs[0]) / 100;
                break;
        }
    }

    /// <summary>
    /// A shell hit: sender, hit transform, hit point, and the part type when a UnitSubpart was hit.
    /// </summary>
    void MsgUnderFire(object[] objs)
    {
        EasyUnitRPG attacker = objs[0] as EasyUnitRPG;
        if (attacker == null || AIState == UnitRPGAIState.Slience)
        {
            return;
        }
        if (m_isNetwork)
        {
            // The server computes PVP damage; the shooter's client reports the hit.
            if (!attacker.m_isRemote)
            {
                SendUnderFire(attacker);
            }
            return;
        }
        Vector3 shooter = transform.InverseTransformPoint(attacker.m_dummyFire.position);
        E_UnitSubpartType part = objs.Length > 3 ? (E_UnitSubpartType)objs[3] : FaceToward(shooter);
        ResolveHit(attacker, part, ImpactAngle(part, shooter));
    }

    void MsgShootMissing(object[] objs)
    {
        OnShootMissing();
    }

    /// <summary>
    /// A medical kit, if one is left: a third of max HP back, fire out, tracks mended.
    /// </summary>
    void MsgMedicalKit(object[] objs)
    {
        if (MedicalKitNumRemain <= 0 || AIState == UnitRPGAIState.Slience)
        {
            return;
        }
        MedicalKitNumRemain--;
        if (m_underControl)
        {
            Singleton<BattleInfoManager>.Instance.AddRecord(FightRecordType.MedicalKitCost, 1);
        }
        m_burningEndTime = Mathf.Min(m_burningEndTime, Time.time);
        m_trackBrokenEndTime = Mathf.Min(m_trackBrokenEndTime, Time.time);
        int oldHP = CurrentHP;
        CurrentHP = Mathf.Min(m_maxHP, CurrentHP + m_maxHP / 3);
        OnHPChanged(oldHP);
    }

    /// <summary>
    /// An air strike destroys what it hits.
    /// </summary>
    void MsgUnderAirAttack(object[] objs)
    {
        TakeDamage(CurrentHP, null);
    }

    /// <summary>
    /// A remote tank fired: its shell flies here too, its hits are the server's.
    /// </summary>
    void MsgS2CFire(object[] objs)
    {
        m_fireType = FireTypeRPG.Normal;
        LaunchShell();
    }

    void MsgS2CUnderFire(object[] objs)
    {
        TakeDamage((int)objs[0], null);
    }

    void MsgS2CRevive(object[] objs)
    {
        OnS2CRevive();
    }

    /// <summary>
    /// Position and rotation of a remote tank, in hundredths.
    /// </summary>
    void MsgSyncUserInfo(object[] objs)
    {
        Mine.UserSyncInfo info = objs[0] as Mine.UserSyncInfo;
        m_netPos = FromNet(info.pos);
        m_netRot = FromNet(info.rot);
    }

    /// <summary>
    /// The server hands this robot tank to this client, whose AI now drives it.
    /// </summary>
    void MsgDepositRobot(object[] objs)
    {
        m_isRemote = false;
        EnableAI = true;
        OnDepositRobot();
    }

    #endregion

    #region 伤害

    /// <summary>
    /// The face that looks toward the shooter (shooter in local space).
    /// </summary>
    static E_UnitSubpartType FaceToward(Vector3 shooter)
    {
        if (Mathf.Abs(shooter.z) >= Mathf.Abs(shooter.x))
        {
            return shooter.z > 0 ? E_UnitSubpartType.Body_Front : E_UnitSubpartType.Body_Back;
        }
        return E_UnitSubpartType.Body_Side;
    }

    /// <summary>
    /// Degrees between the shell's path and the normal of the face it hits: 0 head-on.
    /// </summary>
    static float ImpactAngle(E_UnitSubpartType part, Vector3 shooter)
    {
        Vector3 flat = new Vector3(shooter.x, 0f, shooter.z);
        switch (part)
        {
            case E_UnitSubpartType.Body_Front:
            case E_UnitSubpartType.Turret_Front:
                return Vector3.Angle(Vector3.forward, flat);
            case E_UnitSubpartType.Body_Back:
            case E_UnitSubpartType.Turret_Back:
                return Vector3.Angle(Vector3.forward * -1f, flat);
            case E_UnitSubpartType.Body_Side:
            case E_UnitSubpartType.Turret_Side:
                return Vector3.Angle(shooter.x > 0 ? Vector3.right : Vector3.right * -1f, flat);
        }
        return 0f;
    }

    /// <summary>
    /// 命中结算. Past the ricochet angle a normal or burning shell glances off. Otherwise the
    /// damage is the shooter's, times its penetration over the armor on the shell's path (armor /
    /// cos angle), at most 1 (explosive: 1), less resist, times critical from behind, at least 1.
    /// AP doubles penetration and halves the armor for a while; burning hurts for a while; a
    /// track hit stops the tank.
    /// </summary>
    void ResolveHit(EasyUnitRPG attacker, E_UnitSubpartType part, float angle)
    {
        TankParameters atk = attacker.m_tankParameters;
        FireTypeRPG type = attacker.m_fireType;
        if (type != FireTypeRPG.AP && type != FireTypeRPG.Explosion && m_tankParameters.ricochet > 0 && angle > m_tankParameters.ricochet)
        {
            OnHitResolved(attacker, true, false, false);
            return;
        }

        float armor = m_tankParameters.armor * (Time.time < m_defenceDownEndTime ? 0.5f : 1f) / Mathf.Max(0.1f, Mathf.Cos(angle * Mathf.Deg2Rad));
        float ratio = type == FireTypeRPG.Explosion || armor <= 0 ? 1f : Mathf.Min(1f, atk.penetration * (type == FireTypeRPG.AP ? 2f : 1f) / armor);
        float damage = atk.damage * ratio - m_tankParameters.resist;
        bool critical = (part == E_UnitSubpartType.Body_Back || part == E_UnitSubpartType.Turret_Back) && atk.critical > 1f;
        if (critical)
        {
            damage *= atk.critical;
        }

        bool trackBroken = type != FireTypeRPG.Explosion && (part == E_UnitSubpartType.Track_Left || part == E_UnitSubpartType.Track_Right);
        if (trackBroken)
        {
            m_trackBrokenEndTime = Time.time + TrackBrokenTime;
            OnHUDState(UnitHUDState.TrackBroken, true);
        }
        if (type == FireTypeRPG.AP)
        {
            m_defenceDownEndTime = Time.time + DefenceDownTime;
            OnHUDState(UnitHUDState.AP, true);
        }
        else if (type == FireTypeRPG.Burning)
        {
            m_burningEndTime = Time.time + BurningTime;
            m_lastBurnTime = Time.time;
            m_burningAttacker = attacker;
            OnHUDState(UnitHUDState.Burning, true);
        }

        TakeDamage(Mathf.Max(1, (int)damage), attacker);
        OnHitResolved(attacker, false, critical, trackBroken);
    }

    void TakeDamage(int damage, EasyUnitRPG attacker)
    {
        if (AIState == UnitRPGAIState.Slience)
        {
            return;
        }
        int oldHP = CurrentHP;
        CurrentHP = Mathf.Max(0, CurrentHP - damage);
        LastUnderFireTime = Time.time;
        if (attacker != null)
        {
            Vector3 from = transform.InverseTransformPoint(attacker.transform.position);
            float angle = Vector3.Angle(Vector3.forward, new Vector3(from.x, 0f, from.z));
            LastUnderFireDir = from.x > 0 ? -angle : angle;
            // The AI answers fire from an enemy it has no target for; the player aims the tank under its hand.
            if (!m_underControl && m_targetUnit == null && attacker.m_unitType == m_targetUnitType)
            {
                m_targetUnit = attacker;
            }
        }
        OnHPChanged(oldHP);
        if (CurrentHP == 0)
        {
            Die(attacker);
        }
    }

    /// <summary>
    /// Silenced and hidden; its front unregisters and respawns it (PVP: on the server's revive).
    /// </summary>
    void Die(EasyUnitRPG attacker)
    {
        AIState = UnitRPGAIState.Slience;
        m_targetUnit = null;
        m_marchPoint = null;
        m_bodyState = UnitRPGBodyState.Stop;
        if (attacker != null && attacker.m_underControl)
        {
            Singleton<BattleInfoManager>.Instance.AddRecord(FightRecordType.Kill, 1);
        }
        if (m_underControl)
        {
            Singleton<BattleInfoManager>.Instance.AddRecord(FightRecordType.Death, 1);
        }
        OnDestroyed(attacker);
        gameObject.SetActive(false);
    }

    void UpdateHitStates()
    {
        if (m_trackBrokenEndTime > 0 && Time.time >= m_trackBrokenEndTime)
        {
            m_trackBrokenEndTime = 0;
            OnHUDState(UnitHUDState.TrackBroken, false);
        }
        if (m_defenceDownEndTime > 0 && Time.time >= m_defenceDownEndTime)
        {
            m_defenceDownEndTime = 0;
            OnHUDState(UnitHUDState.AP, false);
        }
        if (m_burningEndTime > 0)
        {
            if (Time.time >= m_burningEndTime)
            {
                m_burningEndTime = 0;
                OnHUDState(UnitHUDState.Burning, false);
            }
            else if (Time.time - m_lastBurnTime >= 1f)
            {
                m_lastBurnTime += 1f;
                TakeDamage(Mathf.Max(1, m_maxHP / 50), m_burningAttacker);
            }
        }
    }

    public float GetNormalizedHP()
    {
        return m_maxHP > 0 ? (float)CurrentHP / m_maxHP : 0f;
    }

    #endregion

    #region 开火

    /// <summary>
    /// Fires once the gun has reloaded and, for a special shell, one is left (it is used up).
    /// </summary>
    public void Fire(FireTypeRPG type)
    {
        if (AIState == UnitRPGAIState.Slience || GetNormalizedFireTime() < 0.99f || !UseAmmo(type))
        {
            return;
        }
        m_fireType = type;
        m_lastFireTime = Time.time;
        LaunchShell();
        OnFire();
        if (m_isNetwork)
        {
            SendFire();
        }
    }

    bool UseAmmo(FireTypeRPG type)
    {
        FightRecordType cost;
        switch (type)
        {
            case FireTypeRPG.AP:
                if (AmmoAPNumRemain <= 0) return false;
                AmmoAPNumRemain--;
                cost = FightRecordType.APCost;
                break;
            case FireTypeRPG.Burning:
                if (AmmoBurningNumRemain <= 0) return false;
                AmmoBurningNumRemain--;
                cost = FightRecordType.BurningCost;
                break;
            case FireTypeRPG.Explosion:
                if (AmmoExplosionNumRemain <= 0) return false;
                AmmoExplosionNumRemain--;
                cost = FightRecordType.ExplosionCost;
                break;
            default:
                return true;
        }
        if (m_underControl)
        {
            Singleton<BattleInfoManager>.Instance.AddRecord(cost, 1);
        }
        return true;
    }

    void LaunchShell()
    {
        CannonballBhv cannonball = Singleton<BattleCannonballMgr>.Instance.GetCannonball();
        if (cannonball == null)
        {
            return;
        }
        cannonball.HitMsgId = (int)E_Msg_EasyUnitRPG.UnderFire;
        cannonball.HitMissingMsgId = (int)E_Msg_EasyUnitRPG.PlayerShootMissingDialog;
        cannonball.ProcessMsg((int)E_MSG.GUN_FIRE_YES, new object[] { this, m_dummyFire });
    }

    /// <summary>
    /// Reload progress, 0 just fired to 1 loaded.
    /// </summary>
    public float GetNormalizedFireTime()
    {
        if (m_tankParameters.reloadcd <= 0)
        {
            return 1f;
        }
        return Mathf.Min(1f, (Time.time - m_lastFireTime) / m_tankParameters.reloadcd);
    }

    public bool HasSkillPoint(BattleSpecialSkill skill)
    {
        switch (skill)
        {
            case BattleSpecialSkill.FireAP: return AmmoAPNumRemain > 0;
            case BattleSpecialSkill.FireBurning: return AmmoBurningNumRemain > 0;
            case BattleSpecialSkill.FireExplosion: return AmmoExplosionNumRemain > 0;
            case BattleSpecialSkill.MedicalKit: return MedicalKitNumRemain > 0;
        }
        return false;
    }

    #endregion

    #region 移动

    /// <summary>
    /// Joystick input: dirV drives forward (+) or back (-), dirH turns. Under DriveType.Auto the
    /// march goes on when the stick is let go; otherwise input ends the march.
    /// </summary>
    public void SetMarchPoint(float dirV, float dirH)
    {
        m_inputV = dirV;
        m_inputH = dirH;
        if ((dirV != 0 || dirH != 0) && m_driveType != DriveType.Auto)
        {
            m_bodyState = UnitRPGBodyState.Stop;
        }
    }

    public void SetDriveType(DriveType type)
    {
        m_driveType = type;
    }

    /// <summary>
    /// Knocking a tree down halves the speed for a second.
    /// </summary>
    public void OnKnockTree()
    {
        m_slowEndTime = Time.time + 1f;
    }

    void UpdateMove()
    {
        bool moving = false;
        if (Time.time >= m_trackBrokenEndTime)
        {
            float speed = m_tankParameters.speed * (Time.time < m_slowEndTime ? 0.5f : 1f);
            if (m_inputV != 0 || m_inputH != 0)
            {
                transform.Rotate(Vector3.up, m_inputH * m_tankParameters.traversespeed * Time.deltaTime);
                transform.Translate(0, 0, m_inputV * speed * Time.deltaTime);
                moving = true;
            }
            else if (m_marchPoint != null && (m_bodyState == UnitRPGBodyState.AutoMove || m_bodyState == UnitRPGBodyState.SmartMove))
            {
                moving = MoveTo(m_marchPoint.position, speed);
            }
        }

        // 散布: moving widens it to maxaim, standing narrows it to minaim over aimmingtime
        // (radii in m at 100 m).
        float aim = Mathf.Atan((moving ? m_tankParameters.maxaim : m_tankParameters.minaim) / 100f) * Mathf.Rad2Deg;
        m_curAimAngleBias = m_tankParameters.aimmingtime > 0
            ? Mathf.Lerp(m_curAimAngleBias, aim, Time.deltaTime / m_tankParameters.aimmingtime) : aim;
    }

    /// <summary>
    /// Turns toward the point at traversespeed and drives on once facing it within 30 degrees.
    /// </summary>
    bool MoveTo(Vector3 point, float speed)
    {
        Vector3 local = transform.InverseTransformPoint(point);
        local.y = 0;
        if (local.magnitude < 1f)
        {
            OnMarchPointReached();
            return false;
        }
        float angle = Vector3.Angle(Vector3.forward, local);
        float step = Mathf.Min(angle, m_tankParameters.traversespeed * Time.deltaTime);
        transform.Rotate(Vector3.up, local.x > 0 ? step : -step);
        if (angle < 30f)
        {
            transform.Translate(0, 0, Mathf.Min(local.magnitude, speed * Time.deltaTime));
        }
        return true;
    }

    #endregion

    #region AI

    void Update()
    {
        if (AIState == UnitRPGAIState.Slience)
        {
            return;
        }
        if (m_isRemote)
        {
            transform.position = Vector3.Lerp(transform.position, m_netPos, 10f * Time.deltaTime);
            transform.eulerAngles = m_netRot;
            return;
        }
        UpdateHitStates();
        if (m_underControl)
        {
            UpdateControl();
        }
        if (EnableAI && AIState != UnitRPGAIState.Slience)
        {
            UpdateAI();
        }
        UpdateMove();
    }

    /// <summary>
    /// Every aireaction seconds: keep a target still in sight or pick the first one in sight,
    /// aim at it and fire once loaded and on target; the strategy moves the tank.
    /// </summary>
    void UpdateAI()
    {
        if (Time.time - m_lastThinkTime < Mathf.Max(0.2f, m_tankParameters.aireaction))
        {
            return;
        }
        m_lastThinkTime = Time.time;

        if (m_targetUnit != null && (m_targetUnit.AIState == UnitRPGAIState.Slience || !IfTargetInSight(m_targetUnit)))
        {
            m_targetUnit = null;
        }
        if (m_targetUnit == null)
        {
            m_targetUnit = Singleton<EntityManagerRPG>.Instance.GetTargetInSight(this);
        }

        if (m_targetUnit != null)
        {
            AIState = UnitRPGAIState.Fire;
            m_turretBhv.SetTarget(m_targetUnit.m_turret.transform);
            // The target was just seen, so IsFocusOnTarget's sight test would only repeat it.
            if (m_turretBhv.State == TurretState.Stop && GetNormalizedFireTime() >= 1f)
            {
                Fire(FireTypeRPG.Normal);
            }
        }
        else
        {
            AIState = m_bodyState == UnitRPGBodyState.AutoMove || m_bodyState == UnitRPGBodyState.SmartMove
                ? UnitRPGAIState.March : UnitRPGAIState.FindTarget;
            m_turretBhv.SetTarget(null);
        }
        UpdateStrategy();
    }

    /// <summary>
    /// Drops the target; the next AI step searches again.
    /// </summary>
    public void ResetTarget()
    {
        m_targetUnit = null;
        m_turretBhv.SetTarget(null);
        m_lastThinkTime = -100f;
    }

    /// <summary>
    /// Within view range, and the first collider on the line from this turret to the target's is
    /// the target's.
    /// </summary>
    public bool IfTargetInSight(EasyUnitRPG target)
    {
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            return false;
        }
        Vector3 from = m_turret.transform.position;
        Vector3 dir = target.m_turret.transform.position - from;
        if (dir.magnitude > m_tankParameters.viewrange)
        {
            return false;
        }
        RaycastHit[] hits = Physics.RaycastAll(from, dir, dir.magnitude, GameContants.RaycastLayerMask);
        Transform first = null;
        float nearest = float.MaxValue;
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < nearest && !IsPartOf(hits[i].transform, transform))
            {
                nearest = hits[i].distance;
                first = hits[i].transform;
            }
        }
        return first != null && IsPartOf(first, target.transform);
    }

    /// <summary>
    /// The target lies ahead of the turret.
    /// </summary>
    public bool IfTargetInFront(EasyUnitRPG target)
    {
        return m_turret.transform.InverseTransformPoint(target.transform.position).z > 0;
    }

    static bool IsPartOf(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
        {
            if (t == root) return true;
        }
        return false;
    }

    #endregion

    #region 镜头与外观

    public PlayerCameraMode GetCameraMode()
    {
        return m_cameraMode;
    }

    public void SetCameraMode(PlayerCameraMode mode)
    {
        m_cameraMode = mode;
        OnCameraMode();
    }

    /// <summary>
    /// Outlines the tank (the camera's target); ApplyNormalShader puts the shaders back.
    /// </summary>
    public void ApplyOutlineShader()
    {
        if (m_outlineShader == null)
        {
            return;
        }
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (!m_normalShaders.ContainsKey(renderers[i]))
            {
                m_normalShaders.Add(renderers[i], renderers[i].material.shader);
            }
            renderers[i].material.shader = m_outlineShader;
        }
    }

    public void ApplyNormalShader()
    {
        foreach (KeyValuePair<Renderer, Shader> v in m_normalShaders)
        {
            if (v.Key != null)
            {
                v.Key.material.shader = v.Value;
            }
        }
        m_normalShaders.Clear();
    }

    #endregion

    // EasyUnitRPGFrontline.cs: the front, the camera and the battle HUD.
    partial void OnUnderControl();
    partial void UpdateControl();
    partial void OnCameraMode();
    partial void OnFire();
    partial void OnShootMissing();
    partial void OnHPChanged(int oldHP);
    partial void OnHitResolved(EasyUnitRPG attacker, bool ricochet, bool critical, bool trackBroken);
    partial void OnHUDState(UnitHUDState state, bool isShow);
    partial void OnDestroyed(EasyUnitRPG attacker);
    partial void OnS2CRevive();
    partial void OnMarchPointReached();
    partial void UpdateStrategy();

    // EasyUnitRPGNetwork.cs: the PVP network object.
    partial void InitNetwork();
    partial void SendFire();
    partial void SendUnderFire(EasyUnitRPG attacker);
    partial void OnDepositRobot();
}
