/*
 * Drives the top bar, which shows the nickname, level, the four currencies and an experience bar,
 * plus a rank panel with rank, honor and level gauges. While enabled it listens to every HTTP
 * response and only marks itself dirty, so RefreshUI rebuilds the bar from GameDataCenter. The
 * UpdateSelectTitle message switches to a title view and hides the character block along with the
 * main, broadcast and chat UIs; OnButtonReturnClick and Init switch back. Both gauge calculations
 * subtract the configured amount for every reached step from the running total.
 */
using System;
using UnityEngine;

using TKData;
using TKMsg;

using LitJson;

public class UI_TopControl : GameUIControlBase
{
    /// <summary>
    /// 头像
    /// </summary>
    private GameObject m_containerCharacter;

    private GameObject m_buttonReturn;
    private GameObject m_containerTitle;
    /// <summary>
    /// Only paused on disable, and only when it has been set.
    /// </summary>
    private TKTimer m_SyncInfoTimer;
    private UISlider m_sliderExpGauge;
    private GameObject m_rankRoot;
    private UILabel m_CurrentTitle;

    private UILabel m_NickNameContent;


    private UILabel m_CurRankTitle;
    private UILabel m_ExpValueCurrent;
    private UILabel m_ExpValueNext;
    private UILabel m_CurLv;
    private UISprite m_CurRankIcon;
    //顶层
    private UILabel m_NickName;
    private UILabel m_Level;
    private UIButton m_RankIcon;
    /// <summary>
    /// Experience bar on the top bar itself, separate from m_sliderExpGauge inside the rank panel.
    /// </summary>
    private UISlider Sprite_m_ExpProgress;
    private UILabel m_CurrentShell;
    private UILabel m_CurrentSteel;
    private UILabel m_CurrentGas;
    private UILabel m_CurrentDiamond;

    private UISlider m_sliderHonorGauge;
    private UILabel m_HonorValueCurrent;
    private UILabel m_HonorValueNext;
    private UILabel m_CurrencyGasNext;

    /// <summary>
    /// Public serialized fields, so values set on an instance in the inspector replace these
    /// currency defaults.
    /// </summary>
    public ItemType E_ItemType_Stell = ItemType.steel;
    public ItemType E_ItemType_Shell = ItemType.shell;
    public ItemType E_ItemType_Diamond = ItemType.Diamond;
    public ItemType E_ItemType_Gas = ItemType.Gas;

    protected override void Awake()
    {

        m_containerCharacter = QuickTool.FindChildRecursively(this.transform, "Container_Character").gameObject;
        m_buttonReturn = QuickTool.FindChildRecursively(this.transform, "Button_Return").gameObject;
        // The return button, title block and rank panel start hidden; Init restores the same
        // layout on every show.
        m_buttonReturn.SetActive(false);
        m_containerTitle = QuickTool.FindChildRecursively(this.transform, "Container_Title").gameObject;
        m_containerTitle.SetActive(false);


        m_rankRoot = QuickTool.FindChildRecursively(transform,"Panel_Rank").gameObject;
        m_rankRoot.SetActive(false);
        m_sliderExpGauge = QuickTool.FindChildRecursively(m_rankRoot.transform, "Slider_ExpGauge").GetComponent<UISlider>();





        QuickTool.FindChildRecursively(this.transform, "Label_m_CurrentShell").gameObject.GetComponent<UILabel>();
        m_CurrentTitle = QuickTool.FindChildRecursively(this.transform, "Label_m_CurrentTitle").gameObject.GetComponent<UILabel>();

        m_NickNameContent = QuickTool.FindChildRecursively(this.transform, "Label_m_NickNameContent").gameObject.GetComponent<UILabel>();

        m_CurRankTitle = QuickTool.FindChildRecursively(this.transform, "Label_m_CurRankTitle").gameObject.GetComponent<UILabel>();
        m_ExpValueCurrent = QuickTool.FindChildRecursively(this.transform, "Label_m_ExpValueCurrent").gameObject.GetComponent<UILabel>();
        m_ExpValueNext = QuickTool.FindChildRecursively(this.transform, "Label_m_ExpValueNext").gameObject.GetComponent<UILabel>();
        m_CurLv = QuickTool.FindChildRecursively(this.transform, "Label_m_CurLv").gameObject.GetComponent<UILabel>();
         m_CurRankIcon = QuickTool.FindChildRecursively(this.transform, "Sprite_m_CurRankIcon").gameObject.GetComponent<UISprite>();


        m_sliderHonorGauge = QuickTool.FindChildRecursively(m_rankRoot.transform, "Slider_HonorGauge").GetComponent<UISlider>();
        m_HonorValueCurrent = QuickTool.FindChildRecursively(this.transform, "Label_m_HonorValueCurrent").gameObject.GetComponent<UILabel>();
        m_HonorValueNext = QuickTool.FindChildRecursively(this.transform, "Label_m_HonorValueNext").gameObject.GetComponent<UILabel>();
        m_CurrencyGasNext = QuickTool.FindChildRecursively(this.transform, "Label_m_CurrencyGasNext").gameObject.GetComponent<UILabel>();

        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)GarageMsgDefine.MsgID.UpdateSelectTitle, UpdateTitle);
        m_NickName = QuickTool.FindChildRecursively(this.transform, "Label_m_NickName").gameObject.GetComponent<UILabel>();
        m_Level = QuickTool.FindChildRecursively(this.transform, "Label_m_Level").gameObject.GetComponent<UILabel>();
        m_RankIcon = QuickTool.FindChildRecursively(this.transform, "Button_m_RankIcon").gameObject.GetComponent<UIButton>();
        Sprite_m_ExpProgress = QuickTool.FindChildRecursively(this.transform, "Sprite_m_ExpProgress").gameObject.GetComponent<UISlider>();

        m_CurrentShell = QuickTool.FindChildRecursively(this.transform, "Label_m_CurrentShell").gameObject.GetComponent<UILabel>();
        m_CurrentSteel = QuickTool.FindChildRecursively(this.transform, "Label_m_CurrentSteel").gameObject.GetComponent<UILabel>();
        m_CurrentGas = QuickTool.FindChildRecursively(this.transform, "Label_m_CurrentGas").gameObject.GetComponent<UILabel>();
        m_CurrentDiamond = QuickTool.FindChildRecursively(this.transform, "Label_m_CurrentDiamond").gameObject.GetComponent<UILabel>();


        base.Awake();
    }

    protected override void OnEnable()
    {
        // Added here and removed in OnDisable with the same pair, so the handler is attached only
        // while the bar is active.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.Every, OnResponse_RefreshUI);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.Every, OnResponse_RefreshUI);

        if (m_SyncInfoTimer != null)
        {
            m_SyncInfoTimer.Pause();
        }

        base.OnDisable();
    }

    public override void Init()
    {
        m_containerCharacter.SetActive(true);
        m_buttonReturn.SetActive(false);
        m_containerTitle.SetActive(false);
        m_rankRoot.SetActive(false);

        base.Init();
    }

    protected override void RefreshUI()
    {
        // The rank icon sprite follows the honor level; the account fields are filled after it.
        m_RankIcon.normalSprite = Common.GetMilitaryRankUrl(Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.HonorLevel);
        RefreshAccountInfo();
        base.RefreshUI();
    }

    //--------------------------------------------

    public void OnButtonReturnClick()
    {
        m_containerCharacter.SetActive(true);
        m_buttonReturn.SetActive(false);
        m_containerTitle.SetActive(false);

        // Pops the top UI, then brings back the main and broadcast UIs that UpdateTitle hid.
        Singleton<GameUIControlManager>.Instance.PopUI();
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_MainUI);
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Broadcast);
    }

    public void OnButtonRankClick()
    {
        m_rankRoot.SetActive(true);
        RefreshRankInfo();
    }

    public void OnButtonRankClose()
    {
        m_rankRoot.SetActive(false);
    }

    public void OnButtonOptionClick()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Announcement);
    }

    public void OnButtonMoreGasClick()
    {
        // Sends a shop request to the server instead of opening a UI directly.
        TKMsgManager.MsgHandler.ClientReq_GetShop();
    }

    public void OnButtonDiamondClick()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Charge);
    }

    /// <summary>
    /// Fills the rank panel. Both config lists are indexed by the player's current level and rank,
    /// so those keys must exist.
    /// </summary>
    private void RefreshRankInfo()
    {
        int level = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.level;
        int rank = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.HonorLevel;

        MilitaryCfg rankInfo = Singleton<GameDataCenter>.Instance.MilitaryCfgList[rank];
        UserexpCfg levelInfo = Singleton<GameDataCenter>.Instance.UserexpCfgList[level];

        m_CurRankTitle.text = rankInfo.militaryName;
        m_CurRankIcon.spriteName = Common.GetMilitaryRankUrl(rank);

        m_NickNameContent.text = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.nickname;
        m_CurLv.text = level.ToString();

        // The gas cap comes from the current level's entry, read before levelInfo is replaced
        // below.
        m_CurrencyGasNext.text = levelInfo.maxgas.ToString();

        //晋升等级
        // Past the top level no entry follows, and the gauge is full.
        int nextLevel = level + 1;
        if (Singleton<GameDataCenter>.Instance.UserexpCfgList.ContainsKey(nextLevel))
        {
            levelInfo = Singleton<GameDataCenter>.Instance.UserexpCfgList[nextLevel];

            int currentExp = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.expTotal;

            // Example: at level 2, with entries 1→100, 2→200 and 3→300 and an expTotal of 350,
            // this leaves 350−100−200 = 50. That shows as 50 / 300, a gauge of about 0.17.
            for (int i = 1; i <= level; ++i)
            {
                currentExp -= Singleton<GameDataCenter>.Instance.UserexpCfgList[i].exp;
            }

            m_ExpValueCurrent.text = currentExp.ToString();
            m_ExpValueNext.text = levelInfo.exp.ToString();

            // The division is done in float, so a zero exp entry gives Infinity or NaN instead of
            // throwing.
            m_sliderExpGauge.value = (float)currentExp / levelInfo.exp;
        }
        else
        {
            // levelInfo is still the current level's entry here, so both labels show its exp.
            m_ExpValueCurrent.text = levelInfo.exp.ToString();
            m_ExpValueNext.text = levelInfo.exp.ToString();
            m_sliderExpGauge.value = 1.0f; ;
        }


        //晋升军衔
        int nextRank = rank + 1;
        if (Singleton<GameDataCenter>.Instance.MilitaryCfgList.ContainsKey(nextRank))
        {
            rankInfo = Singleton<GameDataCenter>.Instance.MilitaryCfgList[nextRank];

            int currentHonor = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.honorpoint;

            // Example: at rank 1, with entries 1→50 and 2→150 and 120 honor points, this leaves
            // 70. That shows as 70 / 150, a gauge of about 0.47.
            for (int i = 1; i <= rank; ++i)
            {
                currentHonor -= Singleton<GameDataCenter>.Instance.MilitaryCfgList[i].honorpoint;
            }

            m_HonorValueCurrent.text = currentHonor.ToString();
            m_HonorValueNext.text = rankInfo.honorpoint.ToString();

            m_sliderHonorGauge.value = (float)currentHonor / rankInfo.honorpoint;
        }
        else
        {
            // rankInfo is still the current rank's entry here.
            m_HonorValueCurrent.text = rankInfo.honorpoint.ToString();
            m_HonorValueNext.text = rankInfo.honorpoint.ToString();
            m_sliderHonorGauge.value = 1.0f;
        }
    }

    void UpdateTitle(object[] objs)
    {
        // objs[0] is the localization key of the selected title.
        string titleKey = objs[0] as string;

        m_containerCharacter.SetActive(false);
        m_buttonReturn.SetActive(true);
        m_containerTitle.SetActive(true);
        m_CurrentTitle.text = TKLocalization.Localize(titleKey);
        
        // Garage camera look-at is turned off while the title view is up.
        MonoSingleton<GarageSceneControl>.Instance.m_cameraLookAtControl.enabled = false;
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_Broadcast);
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_MainUI);
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_Chat);
    }

    /// <summary>
    /// Fills the top bar; the account's cash goes into the diamond label.
    /// </summary>
    void RefreshAccountInfo()
    {
        UserAccount userAccount = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler;

        m_NickName.text = userAccount.nickname;
        m_Level.text = userAccount.level.ToString();
        m_CurrentShell.text = userAccount.shell.ToString();
        m_CurrentSteel.text = userAccount.steel.ToString();
        m_CurrentGas.text = userAccount.gas.ToString();
        m_CurrentDiamond.text = userAccount.cash.ToString();

        int level = userAccount.level;

        // The next level's entry holds the experience the current level needs, as in
        // RefreshRankInfo; past the top level none follows.
        if (Singleton<GameDataCenter>.Instance.UserexpCfgList.ContainsKey(level + 1))
        {
            UserexpCfg levelInfo = Singleton<GameDataCenter>.Instance.UserexpCfgList[level + 1];

            int currentExp = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.expTotal;

            for (int i = 1; i <= level; ++i)
            {
                currentExp -= Singleton<GameDataCenter>.Instance.UserexpCfgList[i].exp;
            }


            // Writes the same two labels as RefreshRankInfo, so whichever ran last decides them.
            // At the top level this method leaves them as they were.
            m_ExpValueCurrent.text = currentExp.ToString();
            m_ExpValueNext.text = levelInfo.exp.ToString();

            Sprite_m_ExpProgress.value = (float)currentExp / levelInfo.exp;
        }
        else
        {
            Sprite_m_ExpProgress.value = 1.0f;
        }
    }

    //Tips
    public void OnTopItemClick(ItemType itemType, Transform itemRoot)
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_ItemTip);

        // The tip UI is shown first, then its control is fetched and filled with the item type and
        // the clicked root.
        ItemTipControl itemTip = Singleton<GameUIControlManager>.Instance.GetControl<ItemTipControl>();
        itemTip.ShowItemTip(itemType, itemRoot);
    }

    /// <summary>
    /// 执行关闭操作
    /// </summary>
    public void CloseTip()
    {
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_ItemTip);
    }

    void OnResponse_RefreshUI(JsonData data)
    {
        // Any response, whatever its content, only flags the bar for refresh.
        SetDirty();
    }
}
