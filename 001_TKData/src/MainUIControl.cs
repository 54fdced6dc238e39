/*
 * Drives the main lobby screen. Its buttons either open another UI directly or send a server
 * request and open the matching UI from that response's handler. It lights red-dot hints from the
 * shared GameDataCenter data. Response handlers are registered only while the object is enabled.
 * Awake caches the hint objects and picks which recharge button to show, and RefreshUI recomputes
 * the task, sign-in and modify hints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using TKData;
using TKMsg;

public class MainUIControl : GameUIControlBase
{
    public delegate void OnButtonBackClikFunction();
    public OnButtonBackClikFunction m_DelegateBack;

    private GameObject m_taskHint;//任务红点
    private GameObject m_signInHint;//签到红点
    private GameObject m_modifyHint;//改装红点

    public static UIControlName m_currentActiveUI = UIControlName.None;

    private GameObject m_FirstRecharge;
    private GameObject m_Recharge;

    /// <summary>
    /// Matches the active reward whose mailId is FirstChargeID; created once for the class and
    /// reused by the lookup in Awake.
    /// </summary>
    static Predicate<TKData.TKDataActiveReward> s_isFirstChargeReward = (a) => { return a.mailId == "FirstChargeID"; };

    protected override void Awake()
    {
        base.Awake();

        // Each hint is the guid_tip child of its button: the button is searched recursively, but
        // guid_tip must be a direct child, or the .gameObject access fails here.
        m_taskHint = QuickTool.FindChildRecursively(transform, "Task").FindChild("guid_tip").gameObject;
        m_signInHint = QuickTool.FindChildRecursively(transform, "SignIn").FindChild("guid_tip").gameObject;
        m_modifyHint = QuickTool.FindChildRecursively(transform, "Btn_TankMod").FindChild("guid_tip").gameObject;

        // Looked up only in Awake, so the choice between the two recharge buttons reflects the
        // reward list at wake time, not later changes.
        TKData.TKDataActiveReward data = Singleton<TKData.GameDataCenter>.Instance.ActiveRewardList.Find(s_isFirstChargeReward);
        m_FirstRecharge = QuickTool.FindChildRecursively(transform, "FristRecharge").gameObject;
        m_Recharge = QuickTool.FindChildRecursively(transform, "Recharge").gameObject;

        // A first-charge reward with status 2 shows the plain Recharge button; a missing reward or
        // any other status shows FristRecharge instead.
        if (data != null && data.status == 2)
        {
            m_Recharge.SetActive(true);
            m_FirstRecharge.SetActive(false);
        }
        else
        {
            m_Recharge.SetActive(false);
            m_FirstRecharge.SetActive(true);
        }
    }

    public override void Init()
    {
        // The broadcast response later reaches OnResponenceGetBroadcast, which opens UI_Broadcast.
        // The garage camera's look-at control starts disabled and runs only between
        // OnPressTouchZone and OnReleaseTouchZone.
        TKMsgManager.MsgHandler.ClientReq_GetBroadcast();
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Chat);
        MonoSingleton<GarageSceneControl>.Instance.m_cameraLookAtControl.enabled = false;
        base.Init();
    }

    protected override void RefreshUI()
    {
        RefreshHint();
        RefreshNewPartHint();
        base.RefreshUI();
    }

    protected override void OnEnable()
    {
        // Each AddMap has a RemoveMap in OnDisable with the same id and handler; a pair kept out
        // of step would leave a handler registered while this screen is disabled. ResponseID.Every
        // maps to OnResponseNeedRefreshUI, which calls SetDirty.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetShop, OnServerResponse_GetShop);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetLotteryList, OnResponseGetLotteryList);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.Every, OnResponseNeedRefreshUI);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetBroadcast, OnResponenceGetBroadcast);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetMailList, OnResponenceGetMailList);

        base.OnEnable();
    }
    protected override void OnDisable()
    {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetShop, OnServerResponse_GetShop);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetLotteryList, OnResponseGetLotteryList);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.Every, OnResponseNeedRefreshUI);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetBroadcast, OnResponenceGetBroadcast);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetMailList, OnResponenceGetMailList);
        base.OnDisable();
    }

    void OnResponenceGetBroadcast(System.Object data)
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Broadcast);
    }
    void OnResponenceGetAnnouncement(System.Object data)
    {
        if(Singleton<GameTutorialManager>.Instance.IsFinished())
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Announcement);
    }
    void OnResponenceGetMailList(System.Object data)
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Prize);
    }



    public void OnButtonTankModClick()
    {
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_TankMod);
    }

    /// <summary>
    /// Only requests the lottery list; UI_PartsDevelop is pushed by OnResponseGetLotteryList when
    /// the response arrives, and btn is not used.
    /// </summary>
    public void OnButtonTankmanClick(GameObject btn)
    {
        TKMsgManager.MsgHandler.ClientReq_GetLotteryList();
    }
	public void OnButttEnterTechnologyClick(GameObject btn)//图纸招募
	{
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_Technology);
	}
    public void OnButttEnterWarehouseClick(GameObject btn)//仓库
    {
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_WareHouse);
    }


    /// <summary>
    /// Opens nothing itself; UI_Shop is pushed from OnServerResponse_GetShop once the GetShop
    /// response comes back.
    /// </summary>
    public void OnButttonEnterUI_ShopClick(GameObject btn)
    {
        TKMsgManager.MsgHandler.ClientReq_GetShop();
    }

    public void OnButtonEnterUI_PriceClick()
    {
        TKMsgManager.MsgHandler.ClientReq_GetMailList();
    }

    public void OnButtonSignInClick()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_SignIn);
    }

    public void OnButtonConversationClick()
    {
        Singleton<SDKMgr>.Instance.ProcessMsg((int)Command.OPENCONTACTUS, false);
    }
    
    public void OnButtonChargeClick()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Charge);
    }

    public void OnButtonTaskClick()
    {
        // Daily is written to the shared UI cache before UI_Task is shown, so the value is already
        // set when that screen is shown.
        Singleton<TKData.GameDataCenter>.Instance.UIInternalCache.UITaskType = TaskType.Daily;
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Task);
    }

    public void OnButtonMailClick()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Mail);
    }

    public void OnButtonFriendClick()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Friend);
    }

    public void OnButtonRankClick()
    {
        // The rank screen is pushed before the top-rank request is sent, so it is already open
        // while the response is pending.
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_Ranking);
        TKMsgManager.MsgHandler.ClientReq_GetTopRank();
    }

	public void OnPressTouchZone(){
        MonoSingleton<GarageSceneControl>.Instance.m_cameraLookAtControl.enabled = true;
	}
	public void OnReleaseTouchZone(){
		MonoSingleton<GarageSceneControl>.Instance.m_cameraLookAtControl.enabled = false;
	}

    /// <summary>
    /// 服务器响应GetShop，被GameHttpResponseManger.cs处理后调用
    /// </summary>
    void OnServerResponse_GetShop(System.Object data)
    {
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_Shop);
    }

    /// <summary>
    /// 服务器响应GetLotteryList，被GameHttpResponseManger.cs处理后调用
    /// </summary>
    void OnResponseGetLotteryList(JsonData data)
    {
        UnityEngine.Debug.LogWarning("===>" + data.ToJson());
        Singleton<GameUIControlManager>.Instance.PushUI(UIControlName.UI_PartsDevelop);
    }
    void OnResponseNeedRefreshUI(System.Object data)
    {
        SetDirty();
    }

    void updateTaskGuidTip(Dictionary<TaskType, bool> nValue, Dictionary<TaskType, bool> oValue)
    {

    }
    void updateTankGuidTips(Dictionary<TankEquipType, int> nValue, Dictionary<TankEquipType, int> oValue)
    {
    }
    void updateTankmanGuidTips(Dictionary<TankManType, int> nValue,Dictionary<TankManType,int> oValue)
    {

    }

    /// <summary>
    /// The task hint turns on when any Main task has status StatusUnGet or StatusGetNoAccept. Daily
    /// tasks are scanned only when no Main task matched, and each scan stops at its first match.
    /// </summary>
    void RefreshHint()
    {
        bool hasTaskToClaim = false;
        TKBaseValue.MapArray<int, TKData.UserTask> taskMap = Singleton<TKData.GameDataCenter>.Instance.TaskList.DataHandler[TaskType.Main];
        for(int i = 0;i < taskMap.Count;++i)
        {
            TKData.UserTask task = (TKData.UserTask)taskMap.ValueIndex(i);
            if(task.Status == (int)TaskStatus.StatusUnGet || task.Status == (int)TaskStatus.StatusGetNoAccept)
            {
                hasTaskToClaim = true;
                break;
            }
        }
        if(!hasTaskToClaim)
        {
            taskMap = Singleton<TKData.GameDataCenter>.Instance.TaskList.DataHandler[TaskType.Daily];
            for (int i = 0; i < taskMap.Count; ++i)
            {
                TKData.UserTask task = (TKData.UserTask)taskMap.ValueIndex(i);
                if (task.Status == (int)TaskStatus.StatusUnGet || task.Status == (int)TaskStatus.StatusGetNoAccept)
                {
                    hasTaskToClaim = true;
                    break;
                }
            }
        }

        m_taskHint.SetActive(hasTaskToClaim);
        // The sign-in hint is reset to off, then turned on by the first of days 1 to 7 whose
        // status is canTodo. For example, if only day 3 is canTodo, the loop stops at i = 3 and
        // shows the hint.
        m_signInHint.SetActive(false);
        for (int i = 1; i < 8; ++i)
        {
            if (Singleton<TKData.GameDataCenter>.Instance.SignIn.DataHandler.GetValue(i).status == (int)DayStatus.canTodo)
            {
                m_signInHint.SetActive(true);
                break;
            }
        }
    }
    void RefreshNewPartHint()
    {
        // The current tank is the user tank keyed by the account's DefaultTankUniqueID.
        TKData.UserTank currentTank = Singleton<TKData.GameDataCenter>.Instance.UserTanks.DataHandler.GetValue(Singleton<TKData.GameDataCenter>.Instance.UserAccountInfo.DataHandler.DefaultTankUniqueID);

        bool hasNewPart = false;
        // Each new part is tested against five equip types in turn. The first part and type for
        // which Common.HasNewAssembly returns true ends the search. With no new parts the loop
        // never runs and the hint stays hidden.
        for (int i = 0; i < Singleton<GameDataCenter>.Instance.NewParts.Count;++i )
        {
            if (Common.HasNewAssembly(TankEquipType.turret, currentTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
            { hasNewPart = true; break; }
            if (Common.HasNewAssembly(TankEquipType.cannon, currentTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
            { hasNewPart = true; break; }
            if (Common.HasNewAssembly(TankEquipType.armor, currentTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
            { hasNewPart = true; break; }
            if (Common.HasNewAssembly(TankEquipType.engine, currentTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
            { hasNewPart = true; break; }
            if (Common.HasNewAssembly(TankEquipType.track, currentTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
            { hasNewPart = true; break; }
        }

        if (hasNewPart)
        {
            m_modifyHint.SetActive(true);
        }
        else
        {
            m_modifyHint.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the sprite's flip. Vertically becomes Horizontally and hides Sprite_Line, while any
    /// other state, including none, becomes Vertically and shows Sprite_Line.
    /// </summary>
    public void changeBtnFlip(GameObject btn)
    {
        if (btn.GetComponent<UISprite>().flip == UIBasicSprite.Flip.Vertically)
        {
            QuickTool.FindChildRecursively(btn.transform, "Sprite_Line").gameObject.SetActive(false);

            btn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;

        }
        else
        {
            btn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
            QuickTool.FindChildRecursively(btn.transform, "Sprite_Line").gameObject.SetActive(true);
        }
    }


}
