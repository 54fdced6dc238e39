/*
 * PvP menu panel that starts matchmaking and shows a matching overlay with elapsed seconds and a
 * waiting-player count. Each start button shows the timer, points the shared TCP client's failure
 * and close callbacks here, then initializes PVPMgr with a host and a 1v1 or 5v5 match type. The
 * team button first refuses when the default tank is on an active expedition. Connection failures
 * queue a message box whose action cancels matching. Cancelling stops the timer, clears the close
 * callback and deinitializes PVPMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TKMsg;
using TKData;
using TKNetwork;
using Mine;

public class PvPSectionControl : GameUIControlBase
{
    private List<PVPPlayerInfo> m_playerList = new List<PVPPlayerInfo>();
    private GameObject m_MatchingObj;
    private UILabel m_MatchingTime;
    private UILabel m_MatchingMember;
    /// <summary>
    /// Built in Awake, started by ShowMatchTimer and stopped only by OnBtnCancelPVP.
    /// </summary>
    private TKTimer m_matchTimer;
    /// <summary>
    /// Time.time when matching began; the label shows whole seconds since then.
    /// </summary>
    private float m_beginTime;

    #region Monobehaviour

    protected override void Awake()
    {
        m_MatchingObj = QuickTool.FindChildRecursively(transform, "Container_Matching").gameObject;
        m_MatchingTime = QuickTool.FindChildRecursively(m_MatchingObj.transform, "Label_m_MatchingTime").GetComponent<UILabel>();
        m_MatchingMember = QuickTool.FindChildRecursively(m_MatchingObj.transform, "Label_m_MatchingMember").GetComponent<UILabel>();
        m_matchTimer = new TKTimer(true, 0.5f, () => {
            // Elapsed time is truncated: 3.9 seconds since m_beginTime shows as "3 s".
            var elapsed = Time.time - m_beginTime;
            var seconds = (int)elapsed;
            m_MatchingTime.text = seconds + " s";

        });

        m_msgHandler = new MsgHandler();
        // Waiting messages go to UpdateWaitingNum, which writes the member-count label.
        m_msgHandler.RegisterAction((int)MessageDefine.Waiting, UpdateWaitingNum);
        base.Awake();
    }

    public override void Init()
    {
        // Sets the top bar's title to pvp, then resets the overlay to hidden with "-" as the
        // waiting count.
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlName.UI_Top, (int)GarageMsgDefine.MsgID.UpdateSelectTitle, new object[] { "pvp" });
        m_MatchingMember.text = "-";
        m_MatchingObj.SetActive(false);
        m_playerList.Clear();
        base.Init();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    #endregion

  
    private void GetPVPInitDataResponse(LitJson.JsonData data)
    {
        // The level name is stored in GameDataCenter before the scene load starts.
        Singleton<GameDataCenter>.Instance.LevelToLoad = "Terrain_01_Big";
        LoadingSceneHelper.NewScene();
    }

    #region 事件

    /// <summary>
    /// 战役
    /// </summary>
    public void OnButtonCampaignClick()
    {
        Singleton<GameUIControlManager>.Instance.PopUI();
        // Before the campaign UI opens, the next battle section is set to maxsectionid.
        Singleton<GameDataCenter>.Instance.CurrentSection.NextBattleSectionId = Singleton<GameDataCenter>.Instance.CurrentSection.maxsectionid;
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_Campaign);
    }

    /// <summary>
    /// 挑战
    /// </summary>
    public void OnButtonChallengeClick()
    {
        Singleton<GameUIControlManager>.Instance.PopUI();
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_Challenge);

    }

    public void OnButtonEnterPVP_Debug1v1(string ip)
    {    
        ShowMatchTimer();
        // Assigned before PVPMgr.Init; plain assignment replaces whatever callbacks the shared TCP
        // client already had.
        Singleton<TKNetworkManager>.Instance.TCP.OnConnectedFailedCallback = OnConnectedFailed;
        Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = OnSocketClose;
        Singleton<PVPMgr>.Instance.Init(ip, MatchType.MatchType_1v1);
    }
   
    public void OnButtonEnterPVP_Debug5v5(string ip)
    {
        // Same steps as the 1v1 debug path, with a 5v5 match type.
        ShowMatchTimer();
        Singleton<TKNetworkManager>.Instance.TCP.OnConnectedFailedCallback = OnConnectedFailed;
        Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = OnSocketClose;
        Singleton<PVPMgr>.Instance.Init(ip, MatchType.MatchType_5v5);
    }

    public void OnBtnPVP_1()
    {
        ShowMatchTimer();
        Singleton<TKNetworkManager>.Instance.TCP.OnConnectedFailedCallback = OnConnectedFailed;
        Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = OnSocketClose;
        // Uses the configured PVPHost instead of a passed-in ip.
        Singleton<PVPMgr>.Instance.Init(Singleton<GameDataCenter>.Instance.PVPHost, MatchType.MatchType_1v1);
    }

    public void OnBtnPVP_Team()
    {
        // A team match is blocked when the default tank is in an expedition with status 0, 1 or 3;
        // nothing else is started.
        if (FindTankInExpedition(Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.DefaultTankUniqueID))
        {
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)Msg.UI_CTRL_SHOW_MSGBOX, 0, new object[] { "tankinexpedition" });
            return;
        }
        ShowMatchTimer();
        Singleton<TKNetworkManager>.Instance.TCP.OnConnectedFailedCallback = OnConnectedFailed;
        Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = OnSocketClose;
        Singleton<PVPMgr>.Instance.Init(Singleton<GameDataCenter>.Instance.PVPHost, MatchType.MatchType_5v5);
    }

    //判断出征中是否有这辆坦克
    bool FindTankInExpedition(int tankId)
    {
        // Checks all four tank slots of every expedition. For example, a match in tankid3 with
        // status 3 returns true, while status 2 lets the search go on.
        for(int i=0; i < Singleton<GameDataCenter>.Instance.ExpeditionList.Count; i++)
        {
            var expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[i];
            if(expedition.tankid1 == tankId)
            {
                if (expedition.status == 0 || expedition.status == 1 || expedition.status == 3)
                {
                    return true;
                }
            }
            if (expedition.tankid2 == tankId)
            {
                if (expedition.status == 0 || expedition.status == 1 || expedition.status == 3)
                {
                    return true;
                }
            }
            if (expedition.tankid3 == tankId)
            {
                if (expedition.status == 0 || expedition.status == 1 || expedition.status == 3)
                {
                    return true;
                }
            }
            if (expedition.tankid4 == tankId)
            {
                if (expedition.status == 0 || expedition.status == 1 || expedition.status == 3)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void OnConnectedFailed()
    {
        // The message box is queued through TKActionManager rather than shown here; clearing the
        // close callback stops OnSocketClose from being called afterwards.
        Singleton<TKActionManager>.Instance.AddAction(()=> {
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)Msg.UI_CTRL_SHOW_MSGBOX, 0, new object[] { "Connected failed!" , new Action(OnBtnCancelPVP)});
            Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = null;
        });
    }

    void OnSocketClose()
    {
        // ReqWaitingNum(false) runs at once; only the message box is queued.
        Singleton<PVPMgr>.Instance.ReqWaitingNum(false);
        Singleton<TKActionManager>.Instance.AddAction(() => {
            Singleton<GameUIControlManager>.Instance.ProcessMsg((int)Msg.UI_CTRL_SHOW_MSGBOX, 0, new object[] { "Connect closed.", new Action(OnBtnCancelPVP) });
        });
    }

    void ShowMatchTimer()
    {
        m_beginTime = Time.time;
        // Resets the label now rather than waiting for the first timer tick.
        m_MatchingTime.text = "0 s";
        m_MatchingObj.SetActive(true);
        m_matchTimer.Start();
    }

    void UpdateWaitingNum(params object[] objs)
    {
        // The first argument must be a boxed int; any other type makes the unboxing cast throw.
        m_MatchingMember.text = ((int)objs[0]).ToString();
    }

    public void OnBtnCancelPVP()
    {
        m_matchTimer.Stop();
        m_MatchingObj.SetActive(false);
        Singleton<PVPMgr>.Instance.ReqWaitingNum(false);
        // The close callback is cleared before Deinit, so a close raised during Deinit does not
        // show the "Connect closed." box.
        Singleton<TKNetworkManager>.Instance.TCP.OnSocketClosedCallback = null;
        Singleton<PVPMgr>.Instance.Deinit();
    }

    #endregion
}

/// <summary>
/// Player entry read from the JSON keys uid, combat and nickname; each cast throws if its key holds
/// another type.
/// </summary>
class PVPPlayerInfo
{
    public string UID;
    public int Combat;
    public string NickName;

    public void ReadFromJson(LitJson.JsonData data)
    {
        UID = (string)data["uid"];
        Combat = (int)data["combat"];
        NickName = (string)data["nickname"];
    }
}
