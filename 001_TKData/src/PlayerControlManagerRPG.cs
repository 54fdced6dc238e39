/*
 * Keeps a reference to the unit the player controls and exposes its actions and readings to other
 * code. SetControlUnit takes control away from the previous unit, sets the new one to manual
 * control with the Auto drive type, and queues PrepareSkillPoint to fill its skill counts from the
 * user's items. Fire and UseSpecialSkill share a check on silence and fire cooldown before acting,
 * and each refreshes the battle UI.
 */
using System.IO;

using UnityEngine;

using TKData;
using LitJson;

public class PlayerControlManagerRPG : Singleton<PlayerControlManagerRPG>, IPlayerAction
{
    #region Cache玩家信息/数据

    /// <summary>
    /// The most recent unit passed to SetControlUnit.
    /// </summary>
    public EasyUnitRPG m_player;

    public DriveType m_driveType;

    #endregion Cache玩家信息/数据

    #region 玩家操控API

    public void SetControlUnit(EasyUnitRPG player)
    {
        // default
        m_driveType = DriveType.Auto;

        // 玩家第一次出现，用来决定手动操控摄像机动画是否播放
        bool doFirstKeyFrameAnim = false;

        // 操控控制修正
        if (m_player != null)
        {
            // Only the previous unit loses control; it is not re-enabled for AI here.
            m_player.UnderControl = false;
        }
        else
        {
            // The respawn camera animation plays only the first time a unit is set.
            doFirstKeyFrameAnim = true;
            // 第一次设置玩家
        }

        m_player = player;
        m_player.UnderControl = true;

        if (doFirstKeyFrameAnim)
        {
            // 播放开局动画
            MonoSingleton<GameCameraManager>.Instance.PlayRespawnAni();
        }

        m_player.EnableAI = false;
        m_player.SetDriveType(m_driveType);
        // Skill counts are filled later through TKActionManager, which is why PrepareSkillPoint
        // checks for a null player again.
        Singleton<TKActionManager>.Instance.AddAction(PrepareSkillPoint);
    }

    public void SetDriveType(DriveType type)
    {
        m_player.SetDriveType(m_driveType = type);
    }

    void PrepareSkillPoint()
    {
        if (m_player == null)
        {
            return;
        }

        // Item ids 1 to 4 each fill one count, capped at 8; for example, owning 12 gives 8, and an
        // id with no entry gives 0.
        m_player.MedicalKitNumRemain = Singleton<GameDataCenter>.Instance.UserItems.DataHandler.MapValue.ContainsKey(1)
                                        ? Mathf.Min(8, Singleton<GameDataCenter>.Instance.UserItems.DataHandler.GetValue(1).num)
                                        : 0;
        m_player.AmmoBurningNumRemain = Singleton<GameDataCenter>.Instance.UserItems.DataHandler.MapValue.ContainsKey(2)
                                        ? Mathf.Min(8, Singleton<GameDataCenter>.Instance.UserItems.DataHandler.GetValue(2).num)
                                        : 0;
        m_player.AmmoAPNumRemain = Singleton<GameDataCenter>.Instance.UserItems.DataHandler.MapValue.ContainsKey(3)
                                        ? Mathf.Min(8, Singleton<GameDataCenter>.Instance.UserItems.DataHandler.GetValue(3).num)
                                        : 0;
        m_player.AmmoExplosionNumRemain = Singleton<GameDataCenter>.Instance.UserItems.DataHandler.MapValue.ContainsKey(4)
                                        ? Mathf.Min(8, Singleton<GameDataCenter>.Instance.UserItems.DataHandler.GetValue(4).num)
                                        : 0;
    }

    public void Fire()
    {
        // Firing needs an unsilenced player and a normalized fire time of at least 0.99.
        if (m_player == null || m_player.AIState == UnitRPGAIState.Slience || m_player.GetNormalizedFireTime() < 0.99f)
        {
            return;
        }

        m_player.Fire(FireTypeRPG.Normal);

        // 更新UI
        Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetDirty();
    }

    /// <summary>
    /// 坦克机瞄准后,1)目标在瞄准线上,2)未被遮挡到
    /// </summary>
    public bool IsFocusOnTarget()
    {
        return m_player.IsFocusOnTarget;
    }

    public float NormalizedFireTime()
    {
        return m_player.GetNormalizedFireTime();
    }

    public float NormalizedSkillTime()
    {
        return m_player.NormalizedSkillTime;
    }

    public float GetNormalizedArmor()
    {
        return m_player.GetNormalizedHP();
    }

    public void SmartMove(int dir)
    {
        m_player.SmartMove(dir);
    }

    public void SwitchAiming()
    {
        PlayerCameraMode mode = m_player.GetCameraMode();
        // Zoom-in switches to TPS_Back, and every other mode switches to zoom-in.
        if (mode == PlayerCameraMode.ZoomIn)
        {
            m_player.SetCameraMode(PlayerCameraMode.TPS_Back);
        }
        else
        {
            m_player.SetCameraMode(PlayerCameraMode.ZoomIn);
        }
    }

    public PlayerCameraMode GetCameraMode()
    {
        return m_player.GetCameraMode();
    }

    /// <summary>
    /// 1 开启新的目标搜索;
    /// 2 清空后,EnableAI和DriveType为Auto=>搜索立即清空,听从AI的调度,可配合手动退出为Auto
    /// </summary>
    public void ResetTarget()
    {
        m_player.ResetTarget();
    }

    public int GetCurHP()
    {
        return m_player.CurrentHP;
    }

    /// <summary>
    /// 最近受击时间
    /// </summary>
    public float LastUnderFireTime()
    {
        return m_player.LastUnderFireTime;
    }

    /// <summary>
    /// 最近受击方向
    /// </summary>
    public float LastUnderFireDir()
    {
        return m_player.LastUnderFireDir;
    }

    public void UseSpecialSkill(BattleSpecialSkill skill)
    {
        // Same gate as Fire, plus a skill point for the chosen skill.
        if (m_player.AIState == UnitRPGAIState.Slience || m_player.GetNormalizedFireTime() < 0.99f || !m_player.HasSkillPoint(skill))
        {
            return;
        }

        switch (skill)
        {
            case BattleSpecialSkill.FireAP:
                m_player.Fire(FireTypeRPG.AP);
                break;
            case BattleSpecialSkill.FireBurning:
                m_player.Fire(FireTypeRPG.Burning);
                break;
            case BattleSpecialSkill.FireExplosion:
                m_player.Fire(FireTypeRPG.Explosion);
                break;
            case BattleSpecialSkill.MedicalKit:
                // The medical kit is used by sending AbilityIncrease to the unit instead of
                // firing.
                m_player.ProcessMsg((int)E_Msg_EasyUnitRPG.AbilityIncrease);
                break;
            default:
                LogManager.LogWarning("BattleSpecialSkill type not found!");
                break;
        }

        // 更新UI
        Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetDirty();
    }

    #endregion 玩家操控API

    #region 玩家意图协议，摇杆输入控制

    public void SetMarchPoint(float dirV, float dirH)
    {
        // Does nothing until a player unit has been set.
        if (m_player != null)
        {
            m_player.SetMarchPoint(dirV, dirH);
        }
    }

    #endregion 玩家意图协议，摇杆输入控制
}
