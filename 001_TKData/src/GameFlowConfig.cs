using System;
using System.Collections.Generic;
using UnityEngine;
using TKData;
using TKNetwork;

/// <summary>
/// One battle mode's flow: runs its GameRoundConfigs in turn. A won round leads to the next; the last
/// result ends the battle with UI_PVEStatistics, or with BattleResultCallback where one is set. A PVP
/// round starts on the server's ready clock, and the server ends the battle.
/// </summary>
public class GameFlowConfig : MonoBehaviour
{
    public GameRoundConfig[] m_gameRoundCfgs;

    public int m_curRnd;

    public Action BattleResultCallback;

    public GameRoundConfig CurrentGameRound
    {
        get { return m_gameRoundCfgs[m_curRnd]; }
    }

    public void Init()
    {
        m_curRnd = 0;
        StartRound();
    }

    /// <summary>
    /// Prepares both sides, then starts after the round's cut scenes. PVP tells the server it is
    /// ready instead; S_2_C_READYBATTLE_ACK starts the round.
    /// </summary>
    void StartRound()
    {
        GameRoundConfig round = CurrentGameRound;
        round.Init();
        round.PrepareBattle(m_curRnd, UnitType.Player);
        round.PrepareBattle(m_curRnd, UnitType.Enemy);
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            Singleton<TKNetworkManager>.Instance.TCP.Send(Mine.ProtocolId.C_2_S_READYBATTLE_NTF, new Mine.c_2_s_ReadyBattle_Ntf());
        }
        else if (round.m_cutScenes != null && round.m_cutScenes.Length > 0)
        {
            round.PlayCutScene(() => round.StartBattle());
        }
        else
        {
            round.StartBattle();
        }
    }

    void Update()
    {
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            return;
        }
        E_BattleResult result = CurrentGameRound.RoundUpdate();
        if (result == E_BattleResult.None)
        {
            return;
        }
        CurrentGameRound.ClearBattle();
        if (result == E_BattleResult.Win && m_curRnd + 1 < m_gameRoundCfgs.Length)
        {
            m_curRnd++;
            StartRound();
            return;
        }
        enabled = false;
        Singleton<GameDataCenter>.Instance.BattleResult = result;
        if (BattleResultCallback != null)
        {
            BattleResultCallback();
        }
        else
        {
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_PVEStatistics);
        }
    }

    public List<EasyUnitRPG> GetUnitList(UnitType type)
    {
        return CurrentGameRound.GetUnitList(type);
    }
}
