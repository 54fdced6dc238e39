/*
 * Runs the expedition screen. It asks the server for the expedition list, draws one row per
 * expedition, and draws either a setup panel or an in-progress panel for the selected row. It also
 * lets the player put tanks into team slots, start, cancel, finish early or collect a reward.
 * Every server reply handled here goes through UpdateExpeditionList, which rebuilds the list first
 * and the panel second. That order matters because the list pass fills the countdown table and the
 * working count that the panel reads. A timer counts the remaining seconds down locally and asks
 * for a fresh list when any countdown reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TKData;
using TKMsg;
using TKBaseValue;

public class ChallengeControl : GameUIControlBase {
    #region -----变量---
    private GameObject m_teamRoot;
    private UIGrid m_gridExpeditions = null;
    private GameObject m_expeditionElement;
    /// <summary>
    /// Remaining seconds per expedition, keyed by expeditionid rather than by list index. Only
    /// Ready expeditions get entries: ShowExpeditionList adds them and RefreshTimerLabel decrements
    /// and removes them.
    /// </summary>
    private Dictionary<int, int> m_secondsLeft = new Dictionary<int, int>();
    /// <summary>
    /// This is an index into ExpeditionList, not an expedition id. Every button handler reads the
    /// selected expedition through it, and only the plain list reply resets it to 0.
    /// </summary>
    private int m_selectedExpeditionId = 0;
    /// <summary>
    /// Number of expeditions in Ready, Completed or Error status, counted during the last list
    /// rebuild. The setup panel turns it into the free-team count out of 2.
    /// </summary>
    private int m_workingExpedition = 0;

    /// <summary>
    /// The team slot whose tank picker is open. OnButtonSelectTankClick redraws it and then sets it
    /// to null.
    /// </summary>
    private GameObject m_curSelectTeamItem;
    /// <summary>
    /// Slot position counted from 1, as sent in the set-tank request.
    /// </summary>
    private int m_curSelectTeamPos;

    /// <summary>
    /// The picker row that is currently marked. Null means no tank is chosen, and confirming then
    /// empties the slot.
    /// </summary>
    private GameObject m_curSelectedTankItem;

    /// <summary>
    /// Ticks RefreshTimerLabel; it runs between Init and Deinit.
    /// </summary>
    private TKTimer m_timers;
    #region --详细--
    private GameObject m_detail;
    private UISprite m_rewardIcon1;
    private UILabel m_lbRewardNum1;
    private UISprite m_rewardIcon2;
    private UILabel m_lbRewardNum2;

    private UISprite m_extraReward1Icon1;
    private UILabel m_lbeExtraReward1Num1;
    private UISprite m_extraReward1Icon2;
    private UILabel m_lbeExtraReward1Num2;

    private UISprite m_extraReward2Icon1;
    private UILabel m_lbeExtraReward2Num1;

    private UILabel m_lbRequest1;
    private UILabel m_lbRequest2;

    private UILabel m_lbTeam;
    private UIGrid m_gridTeams = null;
    private GameObject m_teamElement;
    /// <summary>
    /// Four pooled team slot objects created once in Awake, one for each of the tankid1 to tankid4
    /// fields. They are shown and hidden but never destroyed.
    /// </summary>
    private List<GameObject> m_teamList = new List<GameObject>();
    private GameObject m_reward3;
    #endregion

    #region --工作中--
    private GameObject m_work;

    private GameObject m_btnBuy;
    private GameObject m_btnCancel;
    private GameObject m_btnGetPrice;
    private GameObject m_lbWork;
    private GameObject m_lbFinish;
    private UILabel m_lbTimeLeft;
    private UILabel m_lbBuyDemon;
    private GameObject m_expeditionDes;
    private UILabel m_lbBuyNowCash;
    #endregion

    #region -----dialog--
    private GameObject m_dlgCancelExpedition;
    private GameObject m_dlgBuyExpedition;
    #endregion

    #region -----tank select-----
    private GameObject m_tankSelect;
    private UIGrid m_gridTanks = null;
    private GameObject m_selTankElement;
    #endregion

    #endregion
    #region -----function---
    protected override void Awake() {
        // Every widget reference below is found once, by the child names in the screen's prefab.
        m_teamRoot = QuickTool.FindChildRecursively(transform, "Container_Expedition").gameObject;
        m_gridExpeditions = QuickTool.FindChildRecursively(m_teamRoot.transform, "Grid_Expedition").GetComponent<UIGrid>();
        m_expeditionElement = QuickTool.FindChildRecursively(m_teamRoot.transform, "Btn_ExpeditionList").gameObject;
        #region -----detail---
        m_detail = QuickTool.FindChildRecursively(m_teamRoot.transform, "Container_Detail").gameObject;
        GameObject rewardNode = QuickTool.FindChildRecursively(m_detail.transform, "Sprite_Reward1").gameObject;
        m_rewardIcon1 = QuickTool.FindChildRecursively(rewardNode.transform, "Sprite_Icon1").GetComponent<UISprite>();
        m_lbRewardNum1 = QuickTool.FindChildRecursively(rewardNode.transform, "Label_m_Number1").GetComponent<UILabel>();
        m_rewardIcon2 = QuickTool.FindChildRecursively(rewardNode.transform, "Sprite_Icon2").GetComponent<UISprite>();
        m_lbRewardNum2 = QuickTool.FindChildRecursively(rewardNode.transform, "Label_m_Number2").GetComponent<UILabel>();

        GameObject extraRewardNode1 = QuickTool.FindChildRecursively(m_detail.transform, "Sprite_Reward2").gameObject;
        m_extraReward1Icon1 = QuickTool.FindChildRecursively(extraRewardNode1.transform, "Sprite_Icon1").GetComponent<UISprite>();
        m_lbeExtraReward1Num1 = QuickTool.FindChildRecursively(extraRewardNode1.transform, "Label_m_Number1").GetComponent<UILabel>();
        m_extraReward1Icon2 = QuickTool.FindChildRecursively(extraRewardNode1.transform, "Sprite_Icon2").GetComponent<UISprite>();
        m_lbeExtraReward1Num2 = QuickTool.FindChildRecursively(extraRewardNode1.transform, "Label_m_Number2").GetComponent<UILabel>();
        m_reward3 = QuickTool.FindChildRecursively(m_detail.transform, "Sprite_Reward3").gameObject;
        m_extraReward2Icon1 = QuickTool.FindChildRecursively(m_reward3.transform, "Sprite_Icon1").GetComponent<UISprite>();
        m_lbeExtraReward2Num1 = QuickTool.FindChildRecursively(m_reward3.transform, "Label_m_Number1").GetComponent<UILabel>();

        m_lbRequest1 = QuickTool.FindChildRecursively(m_detail.transform, "Label_m_Request1").GetComponent<UILabel>();
        m_lbRequest2 = QuickTool.FindChildRecursively(m_detail.transform, "Label_m_Request2").GetComponent<UILabel>();

        m_lbTeam = QuickTool.FindChildRecursively(m_detail.transform, "Label_m_Team").GetComponent<UILabel>();
        m_gridTeams = QuickTool.FindChildRecursively(m_detail.transform, "Grid_Team").GetComponent<UIGrid>();
        m_teamElement = QuickTool.FindChildRecursively(m_detail.transform, "Btn_Team").gameObject;
        #endregion

        #region -----work---
        m_work = QuickTool.FindChildRecursively(m_teamRoot.transform, "Container_Onwork").gameObject;

        m_btnBuy = QuickTool.FindChildRecursively(m_work.transform, "Btn_BuyExpedition").gameObject;
        m_btnCancel = QuickTool.FindChildRecursively(m_work.transform, "Btn_CancelExpedition").gameObject;
        m_btnGetPrice = QuickTool.FindChildRecursively(m_work.transform, "Btn_GetPrize").gameObject;
        m_lbWork = QuickTool.FindChildRecursively(m_work.transform, "Label_OnWork").gameObject;
        m_lbFinish = QuickTool.FindChildRecursively(m_work.transform, "Label_Finished").gameObject;
        m_lbTimeLeft = QuickTool.FindChildRecursively(m_work.transform, "Label_m_TimeLeft").GetComponent<UILabel>();
        m_lbBuyDemon = QuickTool.FindChildRecursively(m_work.transform, "Label_m_BuyExpedition").GetComponent<UILabel>();
        m_expeditionDes = QuickTool.FindChildRecursively(m_work.transform, "Label_BuyExpeditionDes").gameObject;
        m_lbBuyNowCash = QuickTool.FindChildRecursively(m_work.transform, "Label_m_BuyNowCash").GetComponent<UILabel>();
        #endregion

        #region
        m_dlgCancelExpedition = QuickTool.FindChildRecursively(m_work.transform, "Container_CancelExpedition").gameObject;
        m_dlgBuyExpedition = QuickTool.FindChildRecursively(m_work.transform, "Container_BuyExpedition").gameObject;
        // Both confirmation dialogs and the tank picker start hidden; only their buttons open
        // them.
        m_dlgCancelExpedition.SetActive(false);
        m_dlgBuyExpedition.SetActive(false);
        #endregion

        m_tankSelect = QuickTool.FindChildRecursively(m_teamRoot.transform, "Panel_TankSelect").gameObject;
        m_gridTanks = QuickTool.FindChildRecursively(m_tankSelect.transform, "Grid").GetComponent<UIGrid>();
        m_selTankElement = QuickTool.FindChildRecursively(m_tankSelect.transform, "Button_TankElement").gameObject;
        m_tankSelect.SetActive(false);

        // Created with a 1.0 interval and RefreshTimerLabel as its callback. Init restarts it and
        // Deinit stops it, so the countdown only advances while the screen is initialised.
        m_timers = new TKTimer(true, 1.0f, RefreshTimerLabel);
        base.Awake();
        #region ----generate irrelevent object
        // Four slots match the four tank fields of an expedition. Each gets an IntHelperBehaviour
        // that later holds the tank id shown in that slot.
        for (int i = 0; i < 4; i++) {
            GameObject go = NGUITools.AddChild(m_gridTeams.gameObject, m_teamElement);
            go.AddComponent<IntHelperBehaviour>();
            go.SetActive(false);
            m_teamList.Add(go);
        }
        #endregion
    }

    public override void Init() {
        // The reply arrives at GetExpeditionListResponse, which draws the screen; until then the
        // widgets keep their prefab state.
        TKMsgManager.MsgHandler.ClientReq_GetExpeditionList();

        // Tells the top bar to show the "campaign" title.
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)UIControlName.UI_Top, (int)GarageMsgDefine.MsgID.UpdateSelectTitle, new object[] { "campaign" });

        // Restart rather than start, so a screen entered again begins a fresh tick.
        m_timers.Restart();
        base.Init();
    }

    public override void Deinit() {
        m_timers.Stop();
        base.Deinit();
    }

    protected override void OnEnable() {
        // Each reply type maps to a handler that ends in UpdateExpeditionList. OnDisable removes
        // the same six pairs, so the handlers are only registered while the screen is enabled.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetExpeditionList, GetExpeditionListResponse);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.SetTankToExpedition, SetTankToExpeditionResponse);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.StartExpedition, StartExpeditionResponse);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetExpeditionReward, GetExpeditionRewardResponse);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.CancelExpedition, CancelExpeditionResponse);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.FinishExpeditionNow, FinishExpeditionNowResponse);

        base.OnEnable();
    }

    protected override void OnDisable() {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetExpeditionList, GetExpeditionListResponse);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.SetTankToExpedition, SetTankToExpeditionResponse);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.StartExpedition, StartExpeditionResponse);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetExpeditionReward, GetExpeditionRewardResponse);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.CancelExpedition, CancelExpeditionResponse);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.FinishExpeditionNow, FinishExpeditionNowResponse);

        base.OnDisable();
    }

    /// <summary>
    /// Replaces this screen with the PvP section by popping it and pushing the new UI.
    /// </summary>
    public void OnButtonPVPClick() {
        Singleton<GameUIControlManager>.Instance.PopUI();
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_PvPSection);
    }

    public void OnButtonCampaignClick() {
        Singleton<GameUIControlManager>.Instance.PopUI();
        // Before the campaign screen opens, the next battle section is set to maxsectionid, the
        // highest section recorded.
        Singleton<GameDataCenter>.Instance.CurrentSection.NextBattleSectionId = Singleton<GameDataCenter>.Instance.CurrentSection.maxsectionid;
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_Campaign);
    }

    private void GetExpeditionListResponse(JsonData data) {
        // Only the plain list reply returns the selection to the first row. The other replies keep
        // the row the player was working on.
        m_selectedExpeditionId = 0;
        UpdateExpeditionList(data);
    }
    private void UpdateExpeditionList(JsonData data) {
        // An empty list is logged and the previous drawing is kept, because both draw passes index
        // ExpeditionList.
        if (Singleton<GameDataCenter>.Instance.ExpeditionList.Count == 0) {
            LogManager.LogError("get expedition list is null!");
            return;
        }
        // Countdowns are dropped and rebuilt from the server time in "_currTime", so each reply
        // corrects any drift the local timer has built up.
        m_secondsLeft.Clear();
        var CurTimeStamp = int.Parse(data["_currTime"].ToString());
        // The list must be drawn before the detail: ShowExpeditionList fills m_secondsLeft and
        // m_workingExpedition, which ShowExpeditionDetail reads.
        ShowExpeditionList(CurTimeStamp);
        ShowExpeditionDetail(CurTimeStamp);
        SetDirty();
    }
    /// <summary>
    /// Rebuilds every row from ExpeditionList and the static config. CurTimeStamp is used only to
    /// start countdowns for Ready expeditions that have no entry in m_secondsLeft yet.
    /// </summary>
    void ShowExpeditionList(int CurTimeStamp) {
         UIGrid grid = m_gridExpeditions.GetComponent<UIGrid>();
         // DestroyImmediate is needed because Destroy is deferred to the end of the frame. With
         // Destroy, childCount would not drop and this loop would never end.
         while (m_gridExpeditions.transform.childCount > 0) { DestroyImmediate(m_gridExpeditions.GetChild(0).gameObject); }
 
         m_workingExpedition = 0;
         for (int i = 0; i < Singleton<GameDataCenter>.Instance.ExpeditionList.Count; i++) {
             GameObject go = NGUITools.AddChild(m_gridExpeditions.gameObject, m_expeditionElement);
             IntHelperBehaviour helperCom = go.AddComponent<IntHelperBehaviour>();
             // The row stores its list index. OnButtonExpeditionItemClick and RefreshTimerLabel
             // use it to find the expedition.
             helperCom.m_intValue = i;
 
             TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[i];
             expeditionCfg expeditionStatic = new expeditionCfg();
             Singleton<GameDataCenter>.Instance.ExpeditionCfgList.TryGetValue(expedition.expeditionid, out expeditionStatic);
 
             GameObject checkmark = QuickTool.FindChildRecursively(go.transform, "Sprite_CheckMark").gameObject;
             // The check mark appears on the row whose index equals m_selectedExpeditionId.
             if (i == m_selectedExpeditionId) {
                 checkmark.SetActive(true);
             } else {
                 checkmark.SetActive(false);
             }
             UILabel nameLabel = QuickTool.FindChildRecursively(go.transform, "Label_m_Title").GetComponent<UILabel>();
             nameLabel.text = expeditionStatic.name;
             RewardCfg headReward = new RewardCfg();
             // The row icon comes from the first id in the config's reward list.
             Singleton<GameDataCenter>.Instance.RewardCfg.TryGetValue(expeditionStatic.reward[0], out headReward);
             UISprite rewardIcon = QuickTool.FindChildRecursively(go.transform, "Sprite_m_Icon").GetComponent<UISprite>();
             rewardIcon.spriteName = Common.GetIconUrl(headReward.type, headReward.typeid);
             GameObject star1 = QuickTool.FindChildRecursively(go.transform, "Sprite_Star1").gameObject;
             GameObject star2 = QuickTool.FindChildRecursively(go.transform, "Sprite_Star2").gameObject;
             GameObject star3 = QuickTool.FindChildRecursively(go.transform, "Sprite_Star3").gameObject;
             // A star value other than 1, 2 or 3 leaves the three stars as they are in the row
             // template.
             switch (expeditionStatic.star) {
                 case 1:
                     star1.SetActive(true);
                     star2.SetActive(false);
                     star3.SetActive(false);
                     break;
                 case 2:
                     star1.SetActive(true);
                     star2.SetActive(true);
                     star3.SetActive(false);
                     break;
                 case 3:
                     star1.SetActive(true);
                     star2.SetActive(true);
                     star3.SetActive(true);
                     break;
             }
             UILabel timeLabel = QuickTool.FindChildRecursively(go.transform, "Label_m_Time").GetComponent<UILabel>();
             GameObject staytime = QuickTool.FindChildRecursively(go.transform, "Label_Time").gameObject;
             // Ready, Completed and Error rows all count toward m_workingExpedition; Idle rows do
             // not.
             if (expedition.status == ExpeditionStatus.Ready || expedition.status == ExpeditionStatus.Completed || expedition.status == ExpeditionStatus.Error) {
                 m_workingExpedition++;
             }
             // Ready rows show the live countdown; every other row shows the full duration,
             // timecost, from config.
             if (expedition.status == ExpeditionStatus.Ready) {
                 staytime.SetActive(true);
                 int tempSeconds;
                 // m_secondsLeft is cleared before every rebuild from a server reply, so a fresh
                 // countdown is normally taken from the server clock. The existing entry is reused
                 // when the list is only redrawn for a new selection, so a running countdown does
                 // not jump back.
                 if (m_secondsLeft.ContainsKey(expedition.expeditionid)) {
                     m_secondsLeft.TryGetValue(expedition.expeditionid, out tempSeconds);
                 } else {
                     // Example: EndTime 10000 with server time 9280 gives 720 seconds, shown as
                     // 00:12:00.
                     tempSeconds = expedition.EndTime - CurTimeStamp;
                     m_secondsLeft.Add(expedition.expeditionid, tempSeconds);
                 }
                 timeLabel.text = GetClockString(tempSeconds);
             } else {
                 timeLabel.text = GetClockString(expeditionStatic.timecost);
             }
             GameObject finishMark = QuickTool.FindChildRecursively(go.transform, "Sprite_FinishedMark").gameObject;
             // Completed and Error rows carry the finished mark; all others have it hidden.
             if (expedition.status == ExpeditionStatus.Completed || expedition.status == ExpeditionStatus.Error) {
                finishMark.SetActive(true);
             } else {
                 finishMark.SetActive(false);
             }
             go.SetActive(true);
         }
         m_gridExpeditions.Reposition();
     }

     /// <summary>
     /// Formats seconds as hh:mm:ss, e.g. 3725 gives 01:02:05. Hours do not wrap, so 360000 seconds
     /// shows 100:00:00.
     /// </summary>
     private String GetClockString(int clock) {
         return (clock / 3600).ToString("00") + ":" + ((clock / 60) % 60).ToString("00") + ":" + (clock % 60).ToString("00");
     }
     /// <summary>
     /// Called on each timer tick. Each countdown drops by one. When one reaches zero or below it
     /// is removed, a new list is requested and the tick ends there, so later keys skip that tick
     /// and the labels wait for the reply.
     /// </summary>
     public void RefreshTimerLabel() {
         if (m_secondsLeft.Count == 0) {
             return;
         }
         // The keys are copied first because the loop writes to and removes from m_secondsLeft, and a
         // dictionary cannot change while its own key collection is being enumerated.
         List<int> keys = new List<int>(m_secondsLeft.Keys);
         for (int i = 0; i < keys.Count; i++) {
             m_secondsLeft[keys[i]] = m_secondsLeft[keys[i]] - 1;
             if (m_secondsLeft[keys[i]] <= 0) {
                 m_secondsLeft.Remove(keys[i]);
                 TKMsgManager.MsgHandler.ClientReq_GetExpeditionList();
                 //update expeditionList
                 return;
             }
         }
         // Only Ready rows are relabelled; each row finds its expedition through the list index it
         // stored.
         m_gridExpeditions.GetChildList().ForEach((Transform v) => {
             IntHelperBehaviour helperCom = v.GetComponent<IntHelperBehaviour>();
             // A missing countdown entry reads as 0 and shows 00:00:00.
             TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[helperCom.m_intValue];
             if (expedition.status == ExpeditionStatus.Ready) {
                 UILabel timeLabel = QuickTool.FindChildRecursively(v, "Label_m_Time").GetComponent<UILabel>();
                 int seconds = 0;
                 m_secondsLeft.TryGetValue(expedition.expeditionid, out seconds);
                 timeLabel.text = GetClockString(seconds);
             }
         });
         // The selected expedition's panel labels are refreshed too. The cost is whole minutes
         // rounded up, e.g. 61 seconds gives 2 and 60 gives 1, and it is written to both the panel
         // and the buy dialog.
         TKDataExpedition selectedExpedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         if (selectedExpedition.status == ExpeditionStatus.Ready) {
             int seconds = 0;
             m_secondsLeft.TryGetValue(selectedExpedition.expeditionid, out seconds);
             m_lbTimeLeft.text = GetClockString(seconds);
             int demon = (int)Mathf.Ceil(seconds / 60.0f);
             m_lbBuyDemon.text = demon.ToString();
             m_lbBuyNowCash.text = demon.ToString();
         }
     }
     /// <summary>
     /// Chooses the panel for the selected row: Idle and below get the setup panel with rewards and
     /// team slots, and any higher status gets the in-progress panel.
     /// </summary>
     private void ShowExpeditionDetail(int CurTimeStamp) {
         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         expeditionCfg expeditionStatic = new expeditionCfg();
         Singleton<GameDataCenter>.Instance.ExpeditionCfgList.TryGetValue(expedition.expeditionid, out expeditionStatic);
         #region
         if (expedition.status > ExpeditionStatus.Idle) {
             m_detail.SetActive(false);
             m_work.SetActive(true);
             // Ready shows the countdown with the buy and cancel buttons. Any other status above
             // Idle shows the finished label and only the prize button, with both time labels
             // emptied.
             if (expedition.status == ExpeditionStatus.Ready) {
                 m_lbFinish.SetActive(false);
                 m_lbWork.SetActive(true);
                 m_btnBuy.SetActive(true);
                 m_btnCancel.SetActive(true);
                 m_btnGetPrice.SetActive(false);
                 int seconds;
                 m_secondsLeft.TryGetValue(expedition.expeditionid, out seconds);
                 m_lbTimeLeft.text = GetClockString(seconds);
                 // Rounded up to whole minutes as in RefreshTimerLabel, e.g. 150 seconds gives 3.
                 int demon = (int)Mathf.Ceil(seconds / 60.0f);
                 m_lbBuyDemon.text = demon.ToString();
                 m_expeditionDes.SetActive(true);
             } else {
                 m_lbFinish.SetActive(true);
                 m_lbWork.SetActive(false);
                 m_btnBuy.SetActive(false);
                 m_btnCancel.SetActive(false);
                 m_btnGetPrice.SetActive(true);
                 m_lbTimeLeft.text = string.Empty;
                 m_lbBuyDemon.text = string.Empty;
                 m_expeditionDes.SetActive(false);
             }
         } else {
             m_detail.SetActive(true);
             m_work.SetActive(false);

             // reward is reused for every lookup below; each TryGetValue assigns its out argument
             // before the fields are read.
             RewardCfg reward = new RewardCfg();
             Singleton<GameDataCenter>.Instance.RewardCfg.TryGetValue(expeditionStatic.reward[0], out reward);
             m_rewardIcon1.spriteName = Common.GetIconUrl(reward.type, reward.typeid);
             m_lbRewardNum1.text = reward.num.ToString();
             Singleton<GameDataCenter>.Instance.RewardCfg.TryGetValue(expeditionStatic.reward[1], out reward);
             m_rewardIcon2.spriteName = Common.GetIconUrl(reward.type, reward.typeid);
             m_lbRewardNum2.text = reward.num.ToString();

             Singleton<GameDataCenter>.Instance.RewardCfg.TryGetValue(expeditionStatic.extrareward1[0], out reward);
             m_extraReward1Icon1.spriteName = Common.GetIconUrl(reward.type, reward.typeid);
             m_lbeExtraReward1Num1.text = reward.num.ToString();
             Singleton<GameDataCenter>.Instance.RewardCfg.TryGetValue(expeditionStatic.extrareward1[1], out reward);
             m_extraReward1Icon2.spriteName = Common.GetIconUrl(reward.type, reward.typeid);
             m_lbeExtraReward1Num2.text = reward.num.ToString();
             // The third reward group is shown only when the first id of extrareward2 is above 0.
             if (expeditionStatic.extrareward2[0] > 0) {
                 Singleton<GameDataCenter>.Instance.RewardCfg.TryGetValue(expeditionStatic.extrareward2[0], out reward);
                 m_extraReward2Icon1.spriteName = Common.GetIconUrl(reward.type, reward.typeid);
                 m_lbeExtraReward2Num1.text = reward.num.ToString();
                 m_reward3.SetActive(true);
             } else {
                 m_reward3.SetActive(false);
             }
             m_lbRequest1.text = expeditionStatic.extrarewarddesc1;
             // A request label turns green when the matching extra counter on the expedition is
             // above 0, and white otherwise.
             if (expedition.extra1 > 0) {
                 m_lbRequest1.color = Color.green;
             } else {
                 m_lbRequest1.color = Color.white;
             }
             m_lbRequest2.text = expeditionStatic.extrarewarddesc2;
             if (expedition.extra2 > 0) {
                 m_lbRequest2.color = Color.green;
             } else {
                 m_lbRequest2.color = Color.white;
             }
             // Free teams are 2 minus the working count, floored at 0: one working gives "1/2",
             // and three give "0/2".
             int teams = 0;
             if (m_workingExpedition < 2) {
                 teams = 2 - m_workingExpedition;
             }
             m_lbTeam.text = teams.ToString() + "/2";
             ShowTeamList(expedition, expeditionStatic);
         }
         #endregion
     }

     /// <summary>
     /// Hides all four slots, then shows the first tankcount of them. Slot i is filled from tankid1
     /// to tankid4 in order, and a tank id of 0 means the slot is empty.
     /// </summary>
     private void ShowTeamList(TKDataExpedition expedition, expeditionCfg expeditionStatic) {
         for (int i = 0; i < 4; i++) {
             m_teamList[i].SetActive(false);
         }
         for (int i = 0; i < expeditionStatic.tankcount; i++) {
             GameObject teamElement = m_teamList[i];
             int uniqueTankID = 0;
             switch (i) {
                 case 0:
                     uniqueTankID = expedition.tankid1;
                     break;
                 case 1:
                     uniqueTankID = expedition.tankid2;
                     break;
                 case 2:
                     uniqueTankID = expedition.tankid3;
                     break;
                 case 3:
                     uniqueTankID = expedition.tankid4;
                     break;
             }
             ShowTeamInfo(teamElement, expedition.status, uniqueTankID);
             IntHelperBehaviour helperCom = teamElement.GetComponent<IntHelperBehaviour>();
             // The slot keeps its tank id so the picker can keep that tank listed and pre-marked.
             helperCom.m_intValue = uniqueTankID;
             teamElement.SetActive(true);
         }
     }
     /// <summary>
     /// With a tank id, shows the tank's icon and nation and sets the used mark when any expedition
     /// above Idle holds the tank. With 0, it shows only the edit prompt.
     /// </summary>
     private void ShowTeamInfo(GameObject teamElement, int expeditionStatus, int tankId) {
         UISprite iconSpt = QuickTool.FindChildRecursively(teamElement.transform, "Sprite_Tank").GetComponent<UISprite>();
         UISprite nationSpt = QuickTool.FindChildRecursively(teamElement.transform, "Sprite_m_Nation").GetComponent<UISprite>();
         GameObject editLabel = QuickTool.FindChildRecursively(teamElement.transform, "Label_TeamEdit").gameObject;
         GameObject usedMarkSpt = QuickTool.FindChildRecursively(teamElement.transform, "Sprite_State").gameObject;

         if (tankId != 0) {
             UserTank userTank = Singleton<GameDataCenter>.Instance.UserTanks.DataHandler.GetValue(tankId);
             iconSpt.spriteName = Common.GetTankIconURL(userTank.tankcfg.tankurl);
             nationSpt.spriteName = Common.GetTankNationIcon(userTank.tankcfg.nation);
             iconSpt.gameObject.SetActive(true);
             nationSpt.gameObject.SetActive(true);
             editLabel.SetActive(false);
             bool bUsed = FindActiveExpedition(tankId) == null ? false : true;
             usedMarkSpt.SetActive(bUsed);
         } else {
             iconSpt.gameObject.SetActive(false);
             nationSpt.gameObject.SetActive(false);
             editLabel.SetActive(true);
             usedMarkSpt.SetActive(false);
         }
     }
     /// <summary>
     /// Fills one picker row from the player's tank data; inExpedition drives the used mark and
     /// bSelected drives the selection mark.
     /// </summary>
     private void ShowTankInfo(GameObject tankElement, bool inExpedition, int uniqueTankID, bool bSelected) {
         UISprite iconSpt = QuickTool.FindChildRecursively(tankElement.transform, "Sprite_Icon").GetComponent<UISprite>();
         UISprite nationSpt = QuickTool.FindChildRecursively(tankElement.transform, "Sprite_m_Nation").GetComponent<UISprite>();
         GameObject usedMarkSpt = QuickTool.FindChildRecursively(tankElement.transform, "Sprite_State").gameObject;
         UILabel tankNameLabel = QuickTool.FindChildRecursively(tankElement.transform, "Label_m_TankName").GetComponent<UILabel>();
         GameObject selectMarkSpt = QuickTool.FindChildRecursively(tankElement.transform, "Sprite_Selected").gameObject;

         UserTank userTank = Singleton<GameDataCenter>.Instance.UserTanks.DataHandler.GetValue(uniqueTankID);
         iconSpt.spriteName = Common.GetTankIconURL(userTank.tankcfg.tankurl);
         nationSpt.spriteName = Common.GetTankNationIcon(userTank.tankcfg.nation);
         usedMarkSpt.SetActive(inExpedition);
         tankNameLabel.text = userTank.tankcfg.tankname;
         if (bSelected) {
             selectMarkSpt.SetActive(true);
         } else {
             selectMarkSpt.SetActive(false);
         }
     }

     /// <summary>
     /// Setting a tank, starting, cancelling and finishing early all redraw through
     /// UpdateExpeditionList without resetting the selected row.
     /// </summary>
     private void SetTankToExpeditionResponse(JsonData data) {
         UpdateExpeditionList(data);
     }

     private void StartExpeditionResponse(JsonData data) {
         UpdateExpeditionList(data);
     }

     private void GetExpeditionRewardResponse(JsonData data) {
         UpdateExpeditionList(data);

         // The reward list opens after the screen has been redrawn from the reply.
         Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_RewardList);
     }

     private void CancelExpeditionResponse(JsonData data) {
         UpdateExpeditionList(data);
     }

     private void FinishExpeditionNowResponse(JsonData data) {
         UpdateExpeditionList(data);
     }
    #endregion

     protected override void RefreshUI() {
         base.RefreshUI();
     }

    #region -----beging response---

     /// <summary>
     /// Request buttons send the expeditionid of the selected row, and the screen changes only when
     /// the matching reply arrives.
     /// </summary>
     public void OnButtonStartExpeditionClick() {
         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         TKMsgManager.MsgHandler.ClientReq_StartExpedition(expedition.expeditionid);
     }

     public void OnButtonBuyExpeditionClick() {
         // The dialog's cash label is copied from the minute cost already shown on the panel.
         m_lbBuyNowCash.text = m_lbBuyDemon.text;
         m_dlgBuyExpedition.SetActive(true);
     }
     public void OnButtonBuyExpeditionOKClick() {
         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         TKMsgManager.MsgHandler.ClientReq_FinishExpeditionNow(expedition.expeditionid);
         m_dlgBuyExpedition.SetActive(false);
     }
     public void OnButtonBuyExpeditionCancelClick() {
         m_dlgBuyExpedition.SetActive(false);
     }

     /// <summary>
     /// Chooses the cancel message by time left. pastHalf is true when fewer seconds remain than
     /// half of TimeCost, using integer division. Example: with TimeCost 3600, 1000 seconds left is
     /// below 1800 and shows the "Half" label, while 2000 left shows the "None" label.
     /// </summary>
     public void OnButtonCancelExpeditionClick() {
         m_dlgCancelExpedition.SetActive(true);
 
         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         int seconds;
         m_secondsLeft.TryGetValue(expedition.expeditionid, out seconds);
         bool pastHalf = seconds < expedition.TimeCost / 2;
         QuickTool.FindChildRecursively(m_dlgCancelExpedition.transform, "Label_CancelExpeditionNone").gameObject.SetActive(!pastHalf);
         QuickTool.FindChildRecursively(m_dlgCancelExpedition.transform, "Label_CancelExpeditionHalf").gameObject.SetActive(pastHalf);
     }

     public void OnButtonCancelExpeditionOKClick() {
         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         TKMsgManager.MsgHandler.ClientReq_CancelExpedition(expedition.expeditionid);
         m_dlgCancelExpedition.SetActive(false);
     }
     public void OnButtonCancelExpeditionCancelClick() {
         m_dlgCancelExpedition.SetActive(false);
     }

     public void OnButtonGetPrizeClick() {
         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         TKMsgManager.MsgHandler.ClientReq_GetExpeditionReward(expedition.expeditionid);
     }

     /// <summary>
     /// Selects a row and redraws the list and panel locally, without sending a server request.
     /// </summary>
     public void OnButtonExpeditionItemClick(Transform buttonTrans) {
         IntHelperBehaviour helperCom = buttonTrans.gameObject.GetComponent<IntHelperBehaviour>();
         m_selectedExpeditionId = helperCom.m_intValue;

         TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
         int seconds = 0;
         if (m_secondsLeft.ContainsKey(expedition.expeditionid)) {
             int tempSeconds;
             m_secondsLeft.TryGetValue(expedition.expeditionid, out tempSeconds);
             // EndTime minus the remaining seconds gives the current time the countdown implies,
             // e.g. EndTime 10000 with 720 left gives 9280. Ready rows already in m_secondsLeft
             // keep their entries. If the selected row has no countdown, 0 is passed instead.
             seconds = expedition.EndTime - tempSeconds;
         }
         ShowExpeditionList(seconds);
         ShowExpeditionDetail(seconds);
     }

    #endregion

    /// <summary>
    /// Opens the tank picker for one team slot. Each of the player's tanks gets a row unless it
    /// already fills another slot of this expedition. The tank already in the clicked slot stays
    /// listed and is marked as the current choice.
    /// </summary>
    public void OnButtonTeamItemClick(Transform buttonTrans) {
        m_curSelectedTankItem = null;

        m_curSelectTeamItem = buttonTrans.gameObject;
        // IndexOf plus one turns the pooled slot index, 0 to 3, into the 1-based position sent
        // with the request.
        m_curSelectTeamPos = m_teamList.IndexOf(m_curSelectTeamItem) + 1;
        TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
        IntHelperBehaviour helperCom = buttonTrans.GetComponent<IntHelperBehaviour>();
        UIGrid grid = m_gridTanks.GetComponent<UIGrid>();
        // Same immediate teardown as the expedition list, so the loop sees childCount fall.
        while (m_gridTanks.transform.childCount > 0) { DestroyImmediate(m_gridTanks.GetChild(0).gameObject); }
        MapArray<int, UserTank> userTanks = Singleton<GameDataCenter>.Instance.UserTanks.DataHandler;
        for (int i = 0; i < userTanks.Count; i++) {
            UserTank userTank = (UserTank)userTanks.ValueIndex(i);
            bool bSkip = false;
            // A tank is skipped when it matches any of the four slot fields but is not the tank
            // already in the clicked slot, whose id helperCom holds.
            if (expedition.tankid1 == userTank.uniqueTankID && helperCom.m_intValue != userTank.uniqueTankID) {
                bSkip = true;
            } else if (expedition.tankid2 == userTank.uniqueTankID && helperCom.m_intValue != userTank.uniqueTankID) {
                bSkip = true;
            } else if (expedition.tankid3 == userTank.uniqueTankID && helperCom.m_intValue != userTank.uniqueTankID) {
                bSkip = true;
            } else if (expedition.tankid4 == userTank.uniqueTankID && helperCom.m_intValue != userTank.uniqueTankID) {
                bSkip = true;
            }
            if (bSkip) continue;
            GameObject go = NGUITools.AddChild(m_gridTanks.gameObject, m_selTankElement);
            TKDataExpedition inExpedition = new TKDataExpedition();
            // Tanks held by an expedition above Idle get the used mark, but they can still be
            // picked.
            if (FindActiveExpedition(userTank.uniqueTankID) != null) {
                if (helperCom.m_intValue != userTank.uniqueTankID) {
                    ShowTankInfo(go, true, userTank.uniqueTankID, false);
                } else {
                    ShowTankInfo(go, true, userTank.uniqueTankID, true);
                    m_curSelectedTankItem = go;
                }
            } else {
                // An expedition in setup holds its slot's tank without making it active: it is
                // marked and remembered too, so confirm keeps it.
                ShowTankInfo(go, false, userTank.uniqueTankID, helperCom.m_intValue == userTank.uniqueTankID);
                if (helperCom.m_intValue == userTank.uniqueTankID) m_curSelectedTankItem = go;
            }
            IntHelperBehaviour subHelperCom = go.AddComponent<IntHelperBehaviour>();
            // The row stores the tank id that OnButtonTankItemClick and OnButtonSelectTankClick
            // read.
            subHelperCom.m_intValue = userTank.uniqueTankID;
            go.SetActive(true);
        }
        m_gridTanks.Reposition();
        m_tankSelect.SetActive(true);
    }
    /// <summary>
    /// Returns the first expedition above Idle that lists the tank in any slot, or null if there is
    /// none. Idle expeditions, such as one still being set up, are ignored.
    /// </summary>
    private TKDataExpedition FindActiveExpedition(int tankId) {
        for (int i = 0; i < Singleton<GameDataCenter>.Instance.ExpeditionList.Count; i++) {
            TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[i];
            if (expedition.status > ExpeditionStatus.Idle) {
                if (expedition.tankid1 == tankId || expedition.tankid2 == tankId || expedition.tankid3 == tankId || expedition.tankid4 == tankId) {
                    return expedition;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Keeps a single selection in the picker. The clicked tank's id is compared with the current
    /// choice's id, which is 0 when nothing is chosen. Clicking the chosen tank flips its mark, and
    /// clearing the mark leaves no choice. Clicking another tank moves the mark to it.
    /// </summary>
    public void OnButtonTankItemClick(Transform buttonTrans) {
        IntHelperBehaviour helperCom = buttonTrans.GetComponent<IntHelperBehaviour>();
        IntHelperBehaviour curHelper = new IntHelperBehaviour();
        if (m_curSelectedTankItem != null) {
            curHelper = m_curSelectedTankItem.GetComponent<IntHelperBehaviour>();
        } else {
            curHelper.m_intValue = 0;
        }
        if (helperCom.m_intValue == curHelper.m_intValue) {
            GameObject selectedSpt = QuickTool.FindChildRecursively(buttonTrans, "Sprite_Selected").gameObject;
            if (selectedSpt.activeSelf) {
                selectedSpt.SetActive(false);
                m_curSelectedTankItem = null;
            } else {
                selectedSpt.SetActive(true);
                m_curSelectedTankItem = buttonTrans.gameObject;
            }
        } else {
            GameObject selectedSpt = QuickTool.FindChildRecursively(buttonTrans, "Sprite_Selected").gameObject;
            selectedSpt.SetActive(true);
            if (m_curSelectedTankItem != null) {
                GameObject preSelectedSpt = QuickTool.FindChildRecursively(m_curSelectedTankItem.transform, "Sprite_Selected").gameObject;
                preSelectedSpt.SetActive(false);
            }
            m_curSelectedTankItem = buttonTrans.gameObject;
        }
    }

    /// <summary>
    /// Confirms the picker. With a choice, the slot is redrawn at once and the tank id, 1-based
    /// position and true are sent. With no choice, 0 and false are sent to empty the slot. The
    /// reply then redraws the whole screen.
    /// </summary>
    public void OnButtonSelectTankClick() {
        TKDataExpedition expedition = Singleton<GameDataCenter>.Instance.ExpeditionList[m_selectedExpeditionId];
        if (m_curSelectedTankItem != null) {
            IntHelperBehaviour helperCom = m_curSelectedTankItem.GetComponent<IntHelperBehaviour>();
            ShowTeamInfo(m_curSelectTeamItem, ExpeditionStatus.Idle, helperCom.m_intValue);
            TKMsgManager.MsgHandler.ClientReq_SetTankToExpedition(expedition.expeditionid, helperCom.m_intValue, m_curSelectTeamPos, true);
        } else {
            TKMsgManager.MsgHandler.ClientReq_SetTankToExpedition(expedition.expeditionid, 0, m_curSelectTeamPos, false);
        }
        // The picker closes and the slot reference is dropped in both cases.
        m_tankSelect.SetActive(false);
        m_curSelectTeamItem = null;
    }
}
