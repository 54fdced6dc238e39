using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TKData;
using TKNetwork;

/// <summary>
/// One battle mode's flow: its GameRoundConfigs run in turn. A won round that is not the last starts
/// the next; any other result ends the battle, shown in UI_PVEStatistics. Where the tutorial has set
/// a BattleResultCallback, a round's result runs it first, once, so that the tutorial steps on and still
/// reaches its results screen. In PVP the client tells the server it is ready, the round starts
/// on the server's clock (S_2_C_READYBATTLE_ACK), and the server ends the battle.
/// </summary>
public class GameFlowConfig : MonoBehaviour
{
    public GameRoundConfig[] m_gameRoundCfgs;

    public int m_curRnd;

    public Action BattleResultCallback;

    bool m_battleOver;

    public GameRoundConfig CurrentGameRound
    {
        get { return m_gameRoundCfgs[m_curRnd]; }
    }

    public void Init()
    {
        m_curRnd = 0;
        m_battleOver = false;
        StartRound();
    }

    public List<EasyUnitRPG> GetUnitList(UnitType type)
    {
        return CurrentGameRound.GetUnitList(type);
    }

    /// <summary>
    /// Both sides take their fronts, and the round's first player unit comes under the player's
    /// hand; in PVP the local player's own tank, on either side, and the round starts on the
    /// server's clock. Elsewhere it starts after its cut scenes, if it has any, with their screen gone.
    /// </summary>
    void StartRound()
    {
        GameRoundConfig round = CurrentGameRound;
        round.Init();
        round.PrepareBattle(m_curRnd, UnitType.Player);
        round.PrepareBattle(m_curRnd, UnitType.Enemy);
        bool pvp = Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP;
        EasyUnitRPG player = !pvp ? round.GetUnitList(UnitType.Player)[0]
            : round.GetUnitList(UnitType.Player).Concat(round.GetUnitList(UnitType.Enemy))
                .First(u => Singleton<PVPMgr>.Instance.IsLocalPlayer(u.m_tankParameters.puid));
        if (Singleton<PlayerControlManagerRPG>.Instance.m_player != player)
        {
            Singleton<PlayerControlManagerRPG>.Instance.SetControlUnit(player);
        }
        if (pvp)
        {
            Singleton<TKNetworkManager>.Instance.TCP.Send(Mine.ProtocolId.C_2_S_READYBATTLE_NTF, new Mine.c_2_s_ReadyBattle_Ntf());
            return;
        }
        if (round.m_cutScenes != null && round.m_cutScenes.Length > 0)
        {
            round.PlayCutScene(() =>
            {
                Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_CutScene);
                round.StartBattle();
            });
        }
        else
        {
            round.StartBattle();
        }
    }

    void Update()
    {
        if (m_battleOver || Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP)
        {
            return;
        }
        E_BattleResult result = CurrentGameRound.RoundUpdate();
        if (result == E_BattleResult.None)
        {
            return;
        }
        if (BattleResultCallback != null)
        {
            Action callback = BattleResultCallback;
            BattleResultCallback = null;
            callback();
        }
        CurrentGameRound.ClearBattle();
        if (result == E_BattleResult.Win && m_curRnd < m_gameRoundCfgs.Length - 1)
        {
            m_curRnd++;
            // The last round's pending respawns go with it; the next round takes its own units.
            Singleton<TKActionManager>.Instance.Clear();
            StartRound();
            Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetDirty();
            return;
        }
        m_battleOver = true;
        Singleton<GameDataCenter>.Instance.BattleResult = result;
        Singleton<BattleInfoManager>.Instance.SetRecord(FightRecordType.Result, result == E_BattleResult.Win ? 1 : 0);
        BattleBoot.HideBattleUI();
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_PVEStatistics);
    }
}
