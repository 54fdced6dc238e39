using UnityEngine;

/// <summary>
/// EasyUnitRPG on its front and under the player's hand: respawn and march along the front, the
/// AI strategies, the camera of the controlled tank and the battle HUD's messages.
/// </summary>
public partial class EasyUnitRPG
{
    const float FollowDistance = 10f;       // 跟随队长的距离 m

    FrontlineRPG m_frontline;

    public void SetFrontLine(FrontlineRPG frontline, bool isNew)
    {
        m_frontline = frontline;
        if (isNew)
        {
            m_marchPoint = null;
        }
    }

    /// <summary>
    /// Back at the front's start, stopped, at full HP.
    /// </summary>
    public void Respawn()
    {
        Transform start = m_frontline.GetStartPositon();
        transform.position = start.position;
        transform.rotation = start.rotation;
        m_marchPoint = null;
        m_bodyState = UnitRPGBodyState.Stop;
        Revive();
    }

    /// <summary>
    /// Marches point by point along the front, then to its station.
    /// </summary>
    public void AutoMarch()
    {
        m_marchPoint = m_frontline.GetPosition(m_marchPoint, 1);
        m_bodyState = UnitRPGBodyState.AutoMove;
    }

    /// <summary>
    /// One point forward (1) or back (-1) along the front.
    /// </summary>
    public void SmartMove(int dir)
    {
        m_marchPoint = m_frontline.GetPosition(m_marchPoint, dir);
        m_bodyState = UnitRPGBodyState.SmartMove;
    }

    partial void OnMarchPointReached()
    {
        if (m_bodyState == UnitRPGBodyState.AutoMove && AIStrategy != AIStrategy.FollowLeader && m_marchPoint != m_frontline.GetStationPositon())
        {
            Transform next = m_frontline.GetPosition(m_marchPoint, 1);
            m_marchPoint = next != m_marchPoint ? next : m_frontline.GetStationPositon();
            return;
        }
        m_bodyState = UnitRPGBodyState.Stop;
    }

    /// <summary>
    /// Dodge backs off a point while reloading with a target and comes back once loaded; Assault
    /// marches on to the station; FollowLeader keeps within FollowDistance of its leader.
    /// </summary>
    partial void UpdateStrategy()
    {
        if (m_frontline == null)
        {
            return;
        }
        switch (AIStrategy)
        {
            case AIStrategy.Dodge:
                if (m_targetUnit != null && m_bodyState == UnitRPGBodyState.Stop)
                {
                    bool loaded = GetNormalizedFireTime() >= 1f;
                    SmartMove(loaded ? 1 : -1);
                    if (!loaded)
                    {
                        AIState = UnitRPGAIState.Dodge;
                    }
                }
                break;
            case AIStrategy.Assault:
                if (m_bodyState == UnitRPGBodyState.Stop && m_marchPoint != m_frontline.GetStationPositon())
                {
                    AutoMarch();
                }
                break;
            case AIStrategy.FollowLeader:
                if (m_leader != null && m_leader.AIState != UnitRPGAIState.Slience)
                {
                    m_marchPoint = m_leader.transform;
                    m_bodyState = Vector3.Distance(transform.position, m_leader.transform.position) > FollowDistance
                        ? UnitRPGBodyState.AutoMove : UnitRPGBodyState.Stop;
                }
                break;
        }
    }

    partial void OnDestroyed(EasyUnitRPG attacker)
    {
        if (attacker != null && attacker.m_underControl)
        {
            SendBattleMsg(BattleSceneMsg.PlayerDestroyEnemy);
        }
        if (m_frontline != null && !m_isNetwork)
        {
            m_frontline.Recharge(RespawnDelay);
        }
    }

    partial void OnS2CRevive()
    {
        m_frontline.S2C_Recharge();
    }

    #region 镜头

    /// <summary>
    /// The controlled tank carries the camera, and its turret follows the camera's aim point.
    /// </summary>
    partial void OnUnderControl()
    {
        GameCameraManager cam = MonoSingleton<GameCameraManager>.Instance;
        if (m_underControl)
        {
            cam.SetBindObj(transform, m_dummyFire);
            cam.SetCameraMode(m_cameraMode);
            m_turretBhv.SetTarget(cam.m_raycastPointDummy.transform);
        }
        else
        {
            m_turretBhv.SetTarget(null);
            if (cam.m_bindObj == transform)
            {
                cam.DetachCamera();
            }
        }
    }

    /// <summary>
    /// The controlled tank's target is the enemy under the crosshair.
    /// </summary>
    partial void UpdateControl()
    {
        EasyUnitRPG aimed = MonoSingleton<GameCameraManager>.Instance.m_raycastHitTarget;
        m_targetUnit = aimed != null && aimed.m_unitType == m_targetUnitType ? aimed : null;
    }

    partial void OnCameraMode()
    {
        if (m_underControl)
        {
            MonoSingleton<GameCameraManager>.Instance.SetCameraMode(m_cameraMode);
        }
    }

    partial void OnFire()
    {
        if (m_underControl)
        {
            MonoSingleton<GameCameraManager>.Instance.PlayShootAni();
        }
    }

    #endregion

    #region 战斗界面

    partial void OnShootMissing()
    {
        if (m_underControl)
        {
            Singleton<GameMessageCenter>.Instance.AddDialog(E_CaptainSentence.MissShooting);
        }
    }

    partial void OnHPChanged(int oldHP)
    {
        if (m_HUDIdx >= 0)
        {
            SendBattleMsg(BattleSceneMsg.UpdateHp, m_HUDIdx, oldHP, CurrentHP, m_maxHP);
        }
        if (m_underControl && CurrentHP < oldHP)
        {
            SendBattleMsg(BattleSceneMsg.PlayerUnderAttack);
            MonoSingleton<GameCameraManager>.Instance.PlayUnderAttackAni();
        }
    }

    /// <summary>
    /// The controlled shooter is told how its shell did; a hit counts toward its combo.
    /// </summary>
    partial void OnHitResolved(EasyUnitRPG attacker, bool ricochet, bool critical, bool trackBroken)
    {
        if (!attacker.m_underControl)
        {
            return;
        }
        if (ricochet)
        {
            SendBattleMsg(BattleSceneMsg.PlayerFireRicochet);
            Singleton<GameMessageCenter>.Instance.AddDialog(E_CaptainSentence.Ricochet);
            return;
        }
        Singleton<BattleInfoManager>.Instance.AddRecord(FightRecordType.AtkComb, 1);
        if (AIState == UnitRPGAIState.Slience)
        {
            Singleton<GameMessageCenter>.Instance.AddDialog(E_CaptainSentence.FinishTarget);
        }
        else if (trackBroken)
        {
            SendBattleMsg(BattleSceneMsg.PlayerFireEnemyTrackBroken);
        }
        else
        {
            SendBattleMsg(critical ? BattleSceneMsg.PlayerFireHitCritical : BattleSceneMsg.PlayerFireHitEnemy);
        }
    }

    partial void OnHUDState(UnitHUDState state, bool isShow)
    {
        if (m_HUDIdx >= 0)
        {
            Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetUnitHUD(this, isShow, state);
        }
    }

    static void SendBattleMsg(BattleSceneMsg msg, params object[] objs)
    {
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlName.UI_BattleAtk_RPG, (int)msg, objs);
    }

    #endregion
}
