/*
 * Runs one player-versus-player session. Init connects TCP to the given host on the PVP port.
 * ReqMatch and the waiting-count timer ask for a match and the queue size, and ReqEnterRoom asks
 * to enter. PrepareBattle turns the server's enter reply into battle state and loads the scene.
 * The local PUID and the robot PUID list decide which network objects this client owns. On socket
 * close, Clear resets the timer, network objects and robots, and a message box offers to leave the
 * battle.
 */
using Mine;
using System;
using System.Collections.Generic;
using TKData;
using TKNetwork;
using UnityEngine;


public class PVPMgr : Singleton<PVPMgr>
{
    /// <summary>
    /// PUIDs of robot tanks this client drives; IsLocalNetworkObj counts them as local, and Clear
    /// empties the list.
    /// </summary>
    public List<int> RobotPuid;
    MatchType m_matchType;
    TKTimer m_waitingNumTimer;
    int m_puid;

	public bool m_occupy_1 = false;
	public bool m_occupy_2 = false;
	public int m_playerkill = 0;
	public int m_enemykill = 0;

    public PVPMgr()
    {
        // The timer's callback is the waiting-count sender, so starting it repeats the same
        // request that ReqMatch sends once.
        m_waitingNumTimer = new TKTimer(true, 1f, C_2_S_GETWAITINGNUM_REQ);
        RobotPuid = new List<int>();
    }

    public int PUID { get { return m_puid; } }

    public void Init(string ip = "203.0.113.10", MatchType pvpType = MatchType.BattlePVP)
    {
        // The stored PUID is text; a non-numeric value makes int.Parse throw before any connection
        // starts.
        m_puid = int.Parse(GameDataCenter.Instance.UserInfo.PUID);
        m_matchType = pvpType;
        Singleton<TKNetworkManager>.Instance.TCP.ConnectAsyn(ip, TKData.GameDataCenter.Instance.PVPPort);
        LogManager.Log("TCP connect: " + ip);
    }

    public void Deinit()
    {
        Singleton<TKNetworkManager>.Instance.DisconnectTCP();
    }


    /// <summary>
    /// 判断是否是本地玩家坦克.
    /// </summary>
    public bool IsLocalPlayer(int puid)
    {
        return m_puid == puid;
    }

    /// <summary>
    /// 判断是否是本地玩家坦克.
    /// 包括本地用户自己的PUID或是本地用户改造出来的机器人坦克.
    /// </summary>
    public bool IsLocalNetworkObj(int puid)
    {
        return m_puid == puid || RobotPuid.Contains(puid);
    }

    /// <summary>
    /// 匹配
    /// </summary>
    public void ReqMatch()
    {
        c_2_s_RequestMatch_Req request = new c_2_s_RequestMatch_Req();
        request.type = m_matchType;
        Singleton<TKNetworkManager>.Instance.TCP.Send(ProtocolId.C_2_S_REQUESTMATCH_REQ, request);
        
        // One immediate waiting-count request, so the count appears without waiting for the timer.
        C_2_S_GETWAITINGNUM_REQ();
    }

    public void ReqWaitingNum(bool enable)
    {
        if (enable)
        {
            m_waitingNumTimer.Start();
        }
        else
        {
            m_waitingNumTimer.Stop();
        }
    }

    void C_2_S_GETWAITINGNUM_REQ()
    {
        c_2_s_GetWaitingNum_Req request = new c_2_s_GetWaitingNum_Req();
        request.type = m_matchType;
        Singleton<TKNetworkManager>.Instance.TCP.Send(ProtocolId.C_2_S_GETWAITINGNUM_REQ, request);
    }

    public void ReqEnterRoom()
    {
        c_2_s_EnterDungeon_Req request = new c_2_s_EnterDungeon_Req();
        Singleton<TKNetworkManager>.Instance.TCP.Send(ProtocolId.C_2_S_ENTERDUNGEON_REQ, request);
    }

    public void PrepareBattle(s_2_c_EnterDungeon_Ack msg)
    {
        GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.PVP;
        GameDataCenter.Instance.LevelToLoad = "Terrain_01_Big";

        GameDataCenter.Instance.ServerDataBattle.ReadFromProto(msg);
        // A new dungeon starts the server's tank states afresh with camp 1's; camp 2's follow in
        // S_2_C_USERTANKPARAM_NTF.
        GameDataCenter.Instance.NetRTData.Clear();
        ParseNetRTData(msg.playerList_camp1);
        // Camp 1 is taken as the player's side: its occupy flag and kill count go to m_occupy_1
        // and m_playerkill, and camp 2's go to the enemy fields.
        m_occupy_1 = msg.Occupy_camp1 == YesOrNo.Yes ? true : false;
        m_occupy_2 = msg.Occupy_camp2 == YesOrNo.Yes ? true : false;
        m_playerkill = msg.killTime1;
        m_enemykill = msg.killTime2;
        // Local kill and death records start at zero for each new battle.
        Singleton<BattleInfoManager>.Instance.SetRecord(FightRecordType.Kill, 0);
        Singleton<BattleInfoManager>.Instance.SetRecord(FightRecordType.Death, 0);

        // The scene load is queued as an action rather than run directly inside this handler.
        Singleton<TKActionManager>.Instance.AddAction(() =>
        {
            LoadingSceneHelper.NewScene();
        });
    }

    public void ParseNetRTData(List<UserTankParam> tkParamList)
    {
        for (int i = 0; i < tkParamList.Count; i++)
        {
            // Entries lacking either a position or a rotation get no runtime data at all.
            if (tkParamList[i].pos != null && tkParamList[i].rot != null)
            {
                var rtData = new TKNetObjRTData();
                // Coordinates arrive as integers scaled by 100: a pos.x of 1250 becomes 12.5, and
                // rotations are scaled the same way.
                rtData.pos = new UnityEngine.Vector3(tkParamList[i].pos.x / 100f, tkParamList[i].pos.y / 100f, tkParamList[i].pos.z / 100f);
                rtData.rot = new UnityEngine.Vector3(tkParamList[i].rot.x / 100f, tkParamList[i].rot.y / 100f, tkParamList[i].rot.z / 100f);
                rtData.hp = tkParamList[i].curHP;
                // Keyed by the tank's PUID, taken from the nested param.
                GameDataCenter.Instance.NetRTData.Add(tkParamList[i].param.PUID, rtData);
            }
        }
    }

    /// <summary>
    /// Register socket closed callback.
    /// 注册socket关闭的回调.
    /// </summary>
    public void RegisterSocketCloseCallback()
    {
        // Assigns rather than adds, so this replaces any close callback the TCP client held.
        Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = OnSocketClose;
    }

    void OnSocketClose()
    {
        Clear();
        Singleton<TKActionManager>.Instance.AddAction(() =>
        {
            // The message box gets the text and LeaveBattle as its action; like the scene load, it
            // is queued.
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)Msg.UI_CTRL_SHOW_MSGBOX, 0, new object[] { "Disconnecting.", 
                (Action)GameFlowManager.Instance.LeaveBattle});
        });
    }

    public void Clear()
    {
        // Stops the waiting-count requests, so none are sent after the session ends.
        m_waitingNumTimer.Stop();
        Singleton<TKNetworkManager>.Instance.NetworkObjGroup.Clear();
        
        RobotPuid.Clear();
    }

    public void ShowBattleResult()
    {
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_BattleAtk_RPG);
		InputManagerRPG.Instance.ShowJoystick(false);
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_PVPStatistics);
    }
}
