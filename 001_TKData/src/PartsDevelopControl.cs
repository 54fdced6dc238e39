/*
 * Runs a parts development screen with three panels: a purchase panel with a normal draw and cash
 * draws, a list of chips to compose, and a list of equipment to decompose, each list opening a
 * detail dialog. Awake caches every widget by child name and registers message handlers. OnEnable
 * and OnDisable attach and detach four HTTP response callbacks. Init picks the starting panel from
 * the active toggle in group 88. Each response callback calls SetDirty, and RefreshUI redraws
 * whichever panel is active. A TKTimer polls server time to update the free-draw countdown until
 * the cooldown ends, the screen is deinitialised or the cash draw is clicked.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using TKMsg;

public class PartsDevelopControl : GameUIControlBase
{
    /// <summary>
    /// Top-level panels. Each SetDetail_ method activates one of Develop, PartsCompose or
    /// PartsDecompose and hides the other two, and RefreshUI reads their activeSelf flags to decide
    /// what to redraw.
    /// </summary>
    GameObject m_Container_ModeSelect;
    GameObject m_Container_Develop;

    GameObject m_Container_PartsCompose;
    GameObject m_Container_PartsDecompose;

    /// <summary>
    /// The two dialogs are found inside the PartsCompose and PartsDecompose containers under the
    /// same names as those containers, so they are nested children of them.
    /// </summary>
    GameObject m_Container_PartsCompose_Dialog;
    GameObject m_Container_PartsDeCompose_Dialog;

    GameObject m_Btn_TankMod;

    //common
    UILabel m_CostShell;
    /// <summary>
    /// Price labels for the purchase panel: shell, steel and gas come from shop entry 0, and both
    /// cash prices come from shop entry 1.
    /// </summary>
    UILabel m_CostSteel;
    UILabel m_CostGas;
    UILabel m_CostCash;
    UILabel m_NextTime;
    UILabel m_CostCashTen;

    //Chip Compose
    List<TKData.ShopCfg> m_ShopItem = new List<TKData.ShopCfg>();
    /// <summary>
    /// Scroll views are filled with row positions 0..Count-1 rather than ids; these positions index
    /// into m_ChipsForCompose and m_EquipsForDeCompose.
    /// </summary>
    ScrollViewControl m_ChipComposeScrollViewControl;
    /// <summary>
    /// Replaced with a new list on every SetDetail_Compose call.
    /// </summary>
    [NonSerialized] public List<int> m_ChipsForCompose = new List<int>();

    //Equip Dismantle
    ScrollViewControl m_EquipDeComposeScrollViewControl;
    /// <summary>
    /// Replaced on every SetDetail_Decompose call, filtered by the current decompose tab.
    /// </summary>
    [NonSerialized] public List<int> m_EquipsForDeCompose = new List<int>();

    /// <summary>
    /// Compose dialog labels: four attribute name/value pairs whose meaning depends on the
    /// equipment type shown.
    /// </summary>
    UILabel m_Attribure1Type;
    UILabel m_Attribure1Value;
    UILabel m_Attribure2Type;
    UILabel m_Attribure2Value;
    UILabel m_Attribure3Type;
    UILabel m_Attribure3Value;
    UILabel m_Attribure4Type;
    UILabel m_Attribure4Value;
    UILabel m_PartsCategory;
    UILabel m_PartsQuality;
    UILabel m_PartsName;
    UILabel m_NumberNow;
    UILabel m_NumberRequired;
    UISprite m_PartsIcon;

    /// <summary>
    /// Decompose dialog labels, laid out the same way, plus the three resource yields.
    /// </summary>
    UILabel m_Attribute1TypeDe;
    UILabel m_Attribute1ValueDe;
    UILabel m_Attribute2TypeDe;
    UILabel m_Attribute2ValueDe;
    UILabel m_Attribute3TypeDe;
    UILabel m_Attribute3ValueDe;
    UILabel m_Attribute4TypeDe;
    UILabel m_Attribute4ValueDe;
    UILabel m_PartsCategoryDe;
    UILabel m_PartsQualityDe;
    UILabel m_PartsNameDe;
    UILabel m_DecomposeShellDe;
    UILabel m_DecomposeSteelDe;
    UILabel m_DecomposeGasDe;
    UISprite m_PartsIconDe;

    // For Time Count Down
    TKTimer m_TkTimer;
    /// <summary>
    /// Server-time value at which the cash draw's cooldown ends, copied from shop entry 1 and
    /// compared with ServerTime.m_currentTimer.
    /// </summary>
    int m_CdEndTime;
    /// <summary>
    /// Becomes true once the cooldown has passed, and makes OnClickDiamondDevelop send 0 instead of
    /// 1 as the purchase argument.
    /// </summary>
    bool m_Free;
    /// <summary>
    /// Remembered selections, so the click handlers and RefreshUI can reuse the id last shown in a
    /// dialog.
    /// </summary>
    int m_ChipSelectedId;
    int m_EquipSelectedId;

    /// <summary>
    /// Widget lookups run once. The dialog searches below depend on the two containers found first,
    /// so their order matters.
    /// </summary>
    protected override void Awake()
    {
        m_Container_ModeSelect = QuickTool.FindChildRecursively(transform, "Container_ModeSelect").gameObject;
        m_Container_Develop = QuickTool.FindChildRecursively(transform, "Container_Develop").gameObject;
        m_Container_PartsCompose = QuickTool.FindChildRecursively(transform, "Container_PartsCompose").gameObject;
        m_Container_PartsDecompose = QuickTool.FindChildRecursively(transform, "Container_PartsDecompose").gameObject;

        m_ChipComposeScrollViewControl = QuickTool.FindChildRecursively(transform, "UI_ScrollView_ChipCompose").GetComponent<ScrollViewControl>();
        m_EquipDeComposeScrollViewControl = QuickTool.FindChildRecursively(transform, "UI_ScrollView_EquipDeCompose").GetComponent<ScrollViewControl>();

        // Searches only inside the container found above, so this finds the nested child, not the
        // container itself.
        m_Container_PartsCompose_Dialog = QuickTool.FindChildRecursively(m_Container_PartsCompose.transform, "Container_PartsCompose").gameObject;
        m_Container_PartsDeCompose_Dialog = QuickTool.FindChildRecursively(m_Container_PartsDecompose.transform, "Container_PartsDecompose").gameObject;

        m_Btn_TankMod = QuickTool.FindChildRecursively(transform, "Btn_TankMod").gameObject;

        m_NextTime = QuickTool.FindChildRecursively(transform, "Label_m_NextTime").GetComponent<UILabel>();

        m_CostShell = QuickTool.FindChildRecursively(transform, "Label_m_CostShell").gameObject.GetComponent<UILabel>();
        m_CostSteel = QuickTool.FindChildRecursively(transform, "Label_m_CostSteel").gameObject.GetComponent<UILabel>();
        m_CostGas = QuickTool.FindChildRecursively(transform, "Label_m_CostGas").gameObject.GetComponent<UILabel>();
        m_CostCash = QuickTool.FindChildRecursively(transform, "Label_m_CostCash").gameObject.GetComponent<UILabel>();
        m_CostCashTen = QuickTool.FindChildRecursively(transform, "Label_m_CostCashTen").gameObject.GetComponent<UILabel>();

        // compose info dialog
        m_Attribure1Type = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure1Type").gameObject.GetComponent<UILabel>();
        m_Attribure1Value = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure1Value").gameObject.GetComponent<UILabel>();
        m_Attribure2Type = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure2Type").gameObject.GetComponent<UILabel>();
        m_Attribure2Value = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure2Value").gameObject.GetComponent<UILabel>();
        m_Attribure3Type = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure3Type").gameObject.GetComponent<UILabel>();
        m_Attribure3Value = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure3Value").gameObject.GetComponent<UILabel>();
        m_Attribure4Type = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure4Type").gameObject.GetComponent<UILabel>();
        m_Attribure4Value = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_Attribure4Value").gameObject.GetComponent<UILabel>();
        m_PartsCategory = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_PartsCategory").gameObject.GetComponent<UILabel>();
        m_PartsQuality = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_PartsQuality").gameObject.GetComponent<UILabel>();
        m_PartsName = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_PartsName").gameObject.GetComponent<UILabel>();
        m_NumberNow = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_NumberNow").gameObject.GetComponent<UILabel>();
        m_NumberRequired = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Label_m_NumberRequired").gameObject.GetComponent<UILabel>();
        m_PartsIcon = QuickTool.FindChildRecursively(m_Container_PartsCompose_Dialog.transform, "Sprite_m_PartsIcon").gameObject.GetComponent<UISprite>();

        // disassemble info dialog

        m_Attribute1TypeDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute1TypeDe").gameObject.GetComponent<UILabel>();
        m_Attribute1ValueDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute1ValueDe").gameObject.GetComponent<UILabel>();
        m_Attribute2TypeDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute2TypeDe").gameObject.GetComponent<UILabel>();
        m_Attribute2ValueDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute2ValueDe").gameObject.GetComponent<UILabel>();
        m_Attribute3TypeDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute3TypeDe").gameObject.GetComponent<UILabel>();
        m_Attribute3ValueDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute3ValueDe").gameObject.GetComponent<UILabel>();
        m_Attribute4TypeDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute4TypeDe").gameObject.GetComponent<UILabel>();
        m_Attribute4ValueDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_Attribute4ValueDe").gameObject.GetComponent<UILabel>();
        m_PartsCategoryDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_PartsCategoryDe").gameObject.GetComponent<UILabel>();
        m_PartsQualityDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_PartsQualityDe").gameObject.GetComponent<UILabel>();
        m_PartsNameDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_PartsNameDe").gameObject.GetComponent<UILabel>();
        m_DecomposeShellDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_DecomposeShellDe").gameObject.GetComponent<UILabel>();
        m_DecomposeSteelDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_DecomposeSteelDe").gameObject.GetComponent<UILabel>();
        m_DecomposeGasDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Label_m_DecomposeGasDe").gameObject.GetComponent<UILabel>();
        m_PartsIconDe = QuickTool.FindChildRecursively(m_Container_PartsDeCompose_Dialog.transform, "Sprite_m_PartsIconDe").gameObject.GetComponent<UISprite>();

        // Messages for the purchase panel and the compose panel each redraw their panel. No
        // message is registered for the decompose panel.
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)MsgDefines.PartsDevelopMsg.MSGREG_SETDETAIL_LOTTERY, delegate(object[] objs) { OnSetDetail_Lottery(objs); });
        m_msgHandler.RegisterAction((int)MsgDefines.PartsDevelopMsg.MSGREG_SETDETAIL_COMPOSE, delegate(object[] objs) { OnSetDetail_Compose(objs); });

        // Runs after all fields and the message handler have been assigned.
        base.Awake();
    }

    void OnSetDetail_Lottery(object[] objs)
    {
        SetDetail_Lottery();
    }

    void OnSetDetail_Compose(object[] objs)
    {
        SetDetail_Compose();
    }

    protected override void OnEnable()
    {
        // These callbacks are registered only while the control is enabled. OnDisable removes the
        // same four pairs.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetLotteryList, OnResponseRefreshUI);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.BuyLottery, OnResponseBuyLottery);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.ChipCompose, OnResponseChipCompose);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.EquipDecompose, OnResponseEquipDeCompose);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // Removes exactly the four mappings that OnEnable added, so responses stop reaching this
        // control while it is hidden.
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.GetLotteryList, OnResponseRefreshUI);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.BuyLottery, OnResponseBuyLottery);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.ChipCompose, OnResponseChipCompose);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.EquipDecompose, OnResponseEquipDeCompose);
        base.OnDisable();
    }

    /// <summary>
    /// Resets the view to the mode selector with all three content panels hidden. It then shows the
    /// tank container with its tanks hidden and sets the title key before choosing a panel.
    /// </summary>
    public override void Init()
    {
        m_Container_ModeSelect.SetActive(true);
        m_Container_Develop.SetActive(false);
        m_Container_PartsCompose.SetActive(false);
        m_Container_PartsDecompose.SetActive(false);
        m_Btn_TankMod.SetActive(true);

        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_ContainerTanks);
        Singleton<GameUIControlManager>.Instance.GetUIControl<ContainerTanksControl>(UIControlName.UI_ContainerTanks).HideTanks(true);
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)MsgDefines.GameUIControlMsg.MSGREG_SETTILTE, (int)MsgDefines.GameUIControlMsg.MSGPRI_NULL, "parts_develop");
        
        base.Init();

        // Toggle group 88 selects the panel: Item1 opens the purchase panel, Item2 compose, Item3
        // decompose. Any other name leaves all three hidden.
        if ("Item1" == UIToggle.GetActiveToggle_Lee(88).name)
        {
            SetDetail_Lottery();
        }
        else if ("Item2" == UIToggle.GetActiveToggle_Lee(88).name)
        {
            SetDetail_Compose();
        }
        else if ("Item3" == UIToggle.GetActiveToggle_Lee(88).name)
        {
            SetDetail_Decompose();
        }
    }

    public override void Deinit() 
    {
        // Stops the countdown so TimeDo is not called after the screen is torn down.
        DestroyTimer();
        base.Deinit();
    }

    /// <summary>
    /// Order matters here. SetDetail_Lottery hides the compose and decompose panels, so when the
    /// purchase panel is active the later checks on those panels find them inactive.
    /// </summary>
    protected override void RefreshUI()
    {
        base.RefreshUI();

        if (m_Container_Develop.activeSelf)
        {
            SetDetail_Lottery();
        }

        if (m_Container_PartsCompose.activeSelf)
        {
            SetDetail_Compose();
        }

        // activeSelf reads the dialog's own flag, not whether its parent panel is visible. When it
        // is set, the dialog is redrawn for the chip id last stored by SetDetail_ComposeDialog.
        if (m_Container_PartsCompose_Dialog.activeSelf)
        {
            SetDetail_ComposeDialog(m_ChipSelectedId);
        }

        if (m_Container_PartsDecompose.activeSelf)
        {
            SetDetail_Decompose();
        }
    }

    /// <summary>
    /// Switches to the purchase panel and rebuilds its prices from the first two LotteryList
    /// entries.
    /// </summary>
    public void SetDetail_Lottery()
    {
        m_Container_Develop.SetActive(true);
        m_Container_PartsCompose.SetActive(false);
        m_Container_PartsDecompose.SetActive(false);

        // Get Data
        m_ShopItem.Clear();
        // Entry 0 supplies the resource-priced normal draw and entry 1 the cash draw. The click
        // handlers read this list, so it must be filled before they run.
        m_ShopItem.Add(Singleton<TKData.GameDataCenter>.Instance.LotteryList.DataHandler.ValueIndex(0) as TKData.ShopCfg);
        m_ShopItem.Add(Singleton<TKData.GameDataCenter>.Instance.LotteryList.DataHandler.ValueIndex(1) as TKData.ShopCfg);

        // common for all 1 and 2

        // Draw UI Common for 1 and 2

        m_CostGas.text = m_ShopItem[0].gasNum.ToString();
        m_CostShell.text = m_ShopItem[0].shellNum.ToString();
        m_CostSteel.text = m_ShopItem[0].steelNum.ToString();

        m_CostCash.text = m_ShopItem[1].cashNum.ToString();
        // Ten-draw price is cashNum × 10 × disCount / 100. For example, cashNum 200 and disCount
        // 90 give 200×10 = 2000, ×90 = 180000, /100 = 1800.
        m_CostCashTen.text = (m_ShopItem[1].cashNum * 10 * m_ShopItem[1].disCount / 100).ToString();

        // The cooldown end time comes only from entry 1.
        m_CdEndTime = m_ShopItem[1].cdEndTime;

        int currentSeverTime = Singleton<TKData.GameDataCenter>.Instance.ServerTime.m_currentTimer;

        // time check begin

        if (currentSeverTime >= m_CdEndTime)
        {
            m_Free = true;
            m_NextTime.text = TKLocalization.Localize("FreeLottery");
        }
        else
        {
            if (m_TkTimer == null)
            {
                // The timer gets a 1.0 interval argument and TimeDo as its callback. Because of
                // the null check, a timer that is already running is reused, not duplicated.
                m_TkTimer = new TKTimer(true, 1.0f, new System.Action(this.TimeDo));
                m_TkTimer.Start();
            }
        }

        // time check end
    }

    /// <summary>
    /// Rebuilds the chip list. Init clears the scroll view, then one row is added per chip id, so
    /// an empty list leaves the view empty.
    /// </summary>
    public void SetDetail_Compose()
    {
        m_Container_Develop.SetActive(false);
        m_Container_PartsCompose.SetActive(true);
        m_Container_PartsDecompose.SetActive(false);

        // init
        m_ChipComposeScrollViewControl.Init();

        // data
        m_ChipsForCompose = Singleton<TKData.GameDataCenter>.Instance.UserChips.GetChipsForCompose();

        int id = 0;
        // id and i advance together, so rows are numbered 0..Count-1 in list order.
        for (int i = 0; i < m_ChipsForCompose.Count; i++)
        {
            m_ChipComposeScrollViewControl.Add(id++);
        }

        m_ChipComposeScrollViewControl.ResetPosition();
    }

    /// <summary>
    /// Rebuilds the equipment list for the tab chosen in toggle group 87. TankEquipType.none means
    /// no type filter.
    /// </summary>
    public void SetDetail_Decompose()
    {
        m_Container_Develop.SetActive(false);
        m_Container_PartsCompose.SetActive(false);
        m_Container_PartsDecompose.SetActive(true);

        // init
        m_EquipDeComposeScrollViewControl.Init();

        // data
        TankEquipType equipType= GetEquipDecomposeTab();
        if (equipType == TankEquipType.none)
        {
            m_EquipsForDeCompose = Singleton<TKData.GameDataCenter>.Instance.UserEquips.GetEquipsForDecompose();
        }
        else
        {
            m_EquipsForDeCompose = Singleton<TKData.GameDataCenter>.Instance.UserEquips.GetEquipsForDecompose((int)equipType);
        }

        int id = 0;
        for (int i = 0; i < m_EquipsForDeCompose.Count; i++)
        {
            m_EquipDeComposeScrollViewControl.Add(id++);
        }

        m_EquipDeComposeScrollViewControl.ResetPosition();
    }

    /// <summary>
    /// Stores the chip id first, so OnClickChipCompose and RefreshUI act on this chip. It then
    /// follows user chip → chip config → targetid → equipment config to fill the dialog.
    /// </summary>
    public void SetDetail_ComposeDialog(int pChipId)
    {
        m_ChipSelectedId = pChipId;

        m_Container_PartsCompose_Dialog.SetActive(true);

        TKData.UserChip userChip = Singleton<TKData.GameDataCenter>.Instance.UserChips.GetUserChip(pChipId);
        TKData.ChipCfg chipCfg = userChip.chipCfg;
        TKData.TankequipCfg equipCfg = Singleton<TKData.GameDataCenter>.Instance.TankequipCfglist.GetValue(chipCfg.targetid);
        TankEquipType equipType = (TankEquipType)equipCfg.equiptype;

        // Shows how many chips are owned next to buildNum, the count the chip config requires.
        m_NumberNow.text = userChip.num.ToString();
        m_NumberRequired.text = chipCfg.buildNum.ToString();

        m_PartsIcon.spriteName = equipCfg.tankequipurl; ;
        m_PartsName.text = equipCfg.equipname.ToString();
        // The quality key is built by appending the number. For example, quality 3 gives the key
        // "equipquality3".
        m_PartsQuality.text = TKLocalization.Localize("equipquality" + equipCfg.equipquality);

        // Each branch sets the category and four attribute pairs for one equipment type. An
        // unmatched type logs an error and leaves the labels with their previous text.
        if (equipType == TankEquipType.cannon)
        {
            m_PartsCategory.text = TKLocalization.Localize("tankEquipTypeName_cannon");
            m_Attribure1Type.text = TKLocalization.Localize("tankEquipAttrName_damage");
            m_Attribure2Type.text = TKLocalization.Localize("tankEquipAttrName_penetration");
            m_Attribure3Type.text = TKLocalization.Localize("tankEquipAttrName_reloadcd");
            m_Attribure4Type.text = TKLocalization.Localize("tankEquipAttrName_critical");

            m_Attribure1Value.text = equipCfg.damage.ToString();
            m_Attribure2Value.text = equipCfg.penetration.ToString();
            m_Attribure3Value.text = equipCfg.reloadcd.ToString();
            m_Attribure4Value.text = equipCfg.critical.ToString();

        }
        else if (equipType == TankEquipType.turret)
        {
            m_PartsCategory.text = TKLocalization.Localize("tankEquipTypeName_turret");
            m_Attribure1Type.text = TKLocalization.Localize("tankEquipAttrName_aimmingtime");
            m_Attribure2Type.text = TKLocalization.Localize("tankEquipAttrName_turrettraversespeed");
            m_Attribure3Type.text = TKLocalization.Localize("tankEquipAttrName_minaim");
            m_Attribure4Type.text = TKLocalization.Localize("tankEquipAttrName_viewrange");

            m_Attribure1Value.text = equipCfg.aimmingtime.ToString();
            m_Attribure2Value.text = equipCfg.turrettraversespeed.ToString();
            m_Attribure3Value.text = equipCfg.minaim.ToString();
            m_Attribure4Value.text = equipCfg.viewrange.ToString();
        }
        else if (equipType == TankEquipType.armor)
        {
            m_PartsCategory.text = TKLocalization.Localize("tankEquipTypeName_armor");
            m_Attribure1Type.text = TKLocalization.Localize("tankEquipAttrName_hp");
            m_Attribure2Type.text = TKLocalization.Localize("tankEquipAttrName_armor");
            m_Attribure3Type.text = TKLocalization.Localize("tankEquipAttrName_resist");
            m_Attribure4Type.text = TKLocalization.Localize("tankEquipAttrName_ricochet");

            m_Attribure1Value.text = equipCfg.hp.ToString();
            m_Attribure2Value.text = equipCfg.armor.ToString();
            m_Attribure3Value.text = equipCfg.resist.ToString();
            m_Attribure4Value.text = equipCfg.ricochet.ToString();
        }
        else if (equipType == TankEquipType.track)
        {
            m_PartsCategory.text = TKLocalization.Localize("tankEquipTypeName_track");
            m_Attribure1Type.text = TKLocalization.Localize("tankEquipAttrName_speed");
            m_Attribure2Type.text = TKLocalization.Localize("tankEquipAttrName_traversespeed");
            m_Attribure3Type.text = TKLocalization.Localize("tankEquipAttrName_maxload");
            m_Attribure4Type.text = TKLocalization.Localize("tankEquipAttrName_offroad");
            
            // Speed is multiplied by 3.6 and truncated to an int. For example, 10 gives 36, and
            // 10.5 gives 37.8, shown as 37.
            m_Attribure1Value.text = ((int)(equipCfg.speed * 3.6)).ToString();
            m_Attribure2Value.text = equipCfg.traversespeed.ToString();
            // If maxload is an integer, the division by 100 truncates before scaling. For example,
            // 12345 becomes 123, then 123 × 0.1f, about 12.3.
            m_Attribure3Value.text = (equipCfg.maxload / 100 * 0.1f).ToString();
            m_Attribure4Value.text = equipCfg.offroad.ToString();
        }
        else if (equipType == TankEquipType.engine)
        {
            m_PartsCategory.text = TKLocalization.Localize("tankEquipTypeName_engine");
            m_Attribure1Type.text = TKLocalization.Localize("tankEquipAttrName_power");
            m_Attribure2Type.text = TKLocalization.Localize("tankEquipAttrName_climbing");
            m_Attribure3Type.text = TKLocalization.Localize("tankEquipAttrName_backspeed");
            m_Attribure4Type.text = TKLocalization.Localize("tankEquipAttrName_controllability");

            m_Attribure1Value.text = equipCfg.power.ToString();
            m_Attribure2Value.text = equipCfg.climbing.ToString();
            m_Attribure3Value.text = equipCfg.backspeed.ToString();
            m_Attribure4Value.text = equipCfg.controllability.ToString();
        }
        else
        {
            LogManager.LogError("===> Can Not Find The TankType");
        }

    }

    /// <summary>
    /// Takes an equipment config id, which is looked up directly in TankequipCfglist. The same id
    /// is later sent in the decompose request.
    /// </summary>
    public void SetDetail_DeComposeDialog(int pEquipId)
    {
        m_EquipSelectedId = pEquipId;

        m_Container_PartsDeCompose_Dialog.SetActive(true);

        TKData.TankequipCfg cfg = Singleton<TKData.GameDataCenter>.Instance.TankequipCfglist.GetValue(m_EquipSelectedId);
        TankEquipType equipType = (TankEquipType)cfg.equiptype;

        m_PartsIconDe.spriteName = cfg.tankequipurl; ;
        m_PartsNameDe.text = cfg.equipname.ToString();
        m_PartsQualityDe.text = TKLocalization.Localize("equipquality" + cfg.equipquality);

        // Shows the shell, steel and gas that decomposing yields, taken from the config's break
        // fields.
        m_DecomposeShellDe.text = cfg.breakShellNum.ToString();
        m_DecomposeSteelDe.text = cfg.breakSteelNum.ToString();
        m_DecomposeGasDe.text = cfg.breakGasNum.ToString();

        if (equipType == TankEquipType.cannon)
        {
            m_PartsCategoryDe.text = TKLocalization.Localize("tankEquipTypeName_cannon");
            m_Attribute1TypeDe.text = TKLocalization.Localize("tankEquipAttrName_damage");
            m_Attribute2TypeDe.text = TKLocalization.Localize("tankEquipAttrName_penetration");
            m_Attribute3TypeDe.text = TKLocalization.Localize("tankEquipAttrName_reloadcd");
            m_Attribute4TypeDe.text = TKLocalization.Localize("tankEquipAttrName_critical");

            m_Attribute1ValueDe.text = cfg.damage.ToString();
            m_Attribute2ValueDe.text = cfg.penetration.ToString();
            m_Attribute3ValueDe.text = cfg.reloadcd.ToString();
            m_Attribute4ValueDe.text = cfg.critical.ToString();

        }
        else if (equipType == TankEquipType.turret)
        {
            m_PartsCategoryDe.text = TKLocalization.Localize("tankEquipTypeName_turret");
            m_Attribute1TypeDe.text = TKLocalization.Localize("tankEquipAttrName_aimmingtime");
            m_Attribute2TypeDe.text = TKLocalization.Localize("tankEquipAttrName_turrettraversespeed");
            m_Attribute3TypeDe.text = TKLocalization.Localize("tankEquipAttrName_minaim");
            m_Attribute4TypeDe.text = TKLocalization.Localize("tankEquipAttrName_viewrange");

            m_Attribute1ValueDe.text = cfg.aimmingtime.ToString();
            m_Attribute2ValueDe.text = cfg.turrettraversespeed.ToString();
            m_Attribute3ValueDe.text = cfg.minaim.ToString();
            m_Attribute4ValueDe.text = cfg.viewrange.ToString();
        }
        else if (equipType == TankEquipType.armor)
        {
            m_PartsCategoryDe.text = TKLocalization.Localize("tankEquipTypeName_armor");
            m_Attribute1TypeDe.text = TKLocalization.Localize("tankEquipAttrName_hp");
            m_Attribute2TypeDe.text = TKLocalization.Localize("tankEquipAttrName_armor");
            m_Attribute3TypeDe.text = TKLocalization.Localize("tankEquipAttrName_resist");
            m_Attribute4TypeDe.text = TKLocalization.Localize("tankEquipAttrName_ricochet");

            m_Attribute1ValueDe.text = cfg.hp.ToString();
            m_Attribute2ValueDe.text = cfg.armor.ToString();
            m_Attribute3ValueDe.text = cfg.resist.ToString();
            m_Attribute4ValueDe.text = cfg.ricochet.ToString();
        }
        else if (equipType == TankEquipType.track)
        {
            m_PartsCategoryDe.text = TKLocalization.Localize("tankEquipTypeName_track");
            m_Attribute1TypeDe.text = TKLocalization.Localize("tankEquipAttrName_speed");
            m_Attribute2TypeDe.text = TKLocalization.Localize("tankEquipAttrName_traversespeed");
            m_Attribute3TypeDe.text = TKLocalization.Localize("tankEquipAttrName_maxload");
            m_Attribute4TypeDe.text = TKLocalization.Localize("tankEquipAttrName_offroad");

            // Track speed and maxload are shown here as stored, without the conversions used in
            // the compose dialog.
            m_Attribute1ValueDe.text = cfg.speed.ToString();
            m_Attribute2ValueDe.text = cfg.traversespeed.ToString();
            m_Attribute3ValueDe.text = cfg.maxload.ToString();
            m_Attribute4ValueDe.text = cfg.offroad.ToString();
        }
        else if (equipType == TankEquipType.engine)
        {
            m_PartsCategoryDe.text = TKLocalization.Localize("tankEquipTypeName_engine");
            m_Attribute1TypeDe.text = TKLocalization.Localize("tankEquipAttrName_power");
            m_Attribute2TypeDe.text = TKLocalization.Localize("tankEquipAttrName_climbing");
            m_Attribute3TypeDe.text = TKLocalization.Localize("tankEquipAttrName_backspeed");
            m_Attribute4TypeDe.text = TKLocalization.Localize("tankEquipAttrName_controllability");

            m_Attribute1ValueDe.text = cfg.power.ToString();
            m_Attribute2ValueDe.text = cfg.climbing.ToString();
            m_Attribute3ValueDe.text = cfg.backspeed.ToString();
            m_Attribute4ValueDe.text = cfg.controllability.ToString();
        }
        else
        {
            LogManager.LogError("===> Can Not Find The TankType");
        }
    }

    /// <summary>
    /// Timer callback. Once server time reaches the cooldown end, it shows the free label, sets
    /// m_Free and stops its own timer, so this branch runs only once per timer. Before that, it
    /// clears m_Free and shows the countdown string.
    /// </summary>
    void TimeDo()
    {
        int currentSeverTime = Singleton<TKData.GameDataCenter>.Instance.ServerTime.m_currentTimer;

        if (currentSeverTime >= m_CdEndTime)
        {
            m_NextTime.text = TKLocalization.Localize("FreeLottery");
            m_Free = true;
            DestroyTimer();
        }
        else
        {
            m_Free = false;
            m_NextTime.text = Singleton<TKData.GameDataCenter>.Instance.ServerTime.GetCountDown(m_CdEndTime);
        }
    }

    /// <summary>
    /// Stops the timer and clears the reference, so SetDetail_Lottery can start a new one. Calling
    /// it with no timer does nothing.
    /// </summary>
    void DestroyTimer()
    {
        if (m_TkTimer != null)
        {
            m_TkTimer.Stop();
            m_TkTimer = null;
        }
    }

    /// <summary>
    /// Maps the active sprite name in toggle group 87 to an equipment type. Sprite_All and any
    /// unknown name both return none, which lists all equipment.
    /// </summary>
    TankEquipType GetEquipDecomposeTab()
    {
        string tabName = UIToggle.GetActiveToggle_Lee(87).name;
        if ("Sprite_All" == tabName)
        {
            return TankEquipType.none;
        }            
        if ("Sprite_Atk" == tabName)
        {
            return TankEquipType.cannon;
        }
        if ("Sprite_Aim" == tabName)
        {
            return TankEquipType.turret;
        }
        if ("Sprite_Def" == tabName)
        {
            return TankEquipType.armor;
        }
        if ("Sprite_Spd" == tabName)
        {
            return TankEquipType.track;
        }
        if ("Sprite_Mov" == tabName)
        {
            return TankEquipType.engine;
        }

        return TankEquipType.none;        
    }

    // response
    private void OnResponseRefreshUI(JsonData data)
    {
        // Reacts to the lottery list response without reading its data; it only marks the control
        // dirty.
        SetDirty();
    }

    private void OnResponseBuyLottery(JsonData data)
    {
        // Opens the reward list before marking this control dirty. The JSON payload is not read
        // here.
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_RewardList);

        SetDirty();
    }

    private void OnResponseChipCompose(JsonData data)
    {
        // Same handling for a finished chip compose: show rewards, then mark dirty.
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_RewardList);

        SetDirty();
    }
    private void OnResponseEquipDeCompose(JsonData data)
    {
        // Same handling for a finished decompose.
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_RewardList);
        SetDirty();
    }

    //OnClick
    public void OnClickNormalDevelop()
    {
        // normal
        int goodId = m_ShopItem[0].goodsid;
        // Normal draw: buys shop entry 0 with argument 1. Needs SetDetail_Lottery to have filled
        // m_ShopItem, otherwise the index throws.
        TKMsg.TKMsgManager.MsgHandler.ClientReq_BuyGoods(goodId, 1);

    }

    public void OnClickDiamondDevelop()
    {
        // Stops the countdown before buying, so the label stops updating until the purchase panel
        // is drawn again.
        DestroyTimer();

        // giant
        int goodId = m_ShopItem[1].goodsid;
        // Cash draw on entry 1. The argument is 0 when the cooldown has passed and 1 otherwise.
        TKMsg.TKMsgManager.MsgHandler.ClientReq_BuyGoods(goodId, m_Free ? 0 : 1);
    }

    public void OnClickDiamodTenDevelop()
    {
        // giant
        int goodId = m_ShopItem[1].goodsid;
        // Ten-draw on entry 1 uses argument 2 and does not touch the timer or m_Free.
        TKMsg.TKMsgManager.MsgHandler.ClientReq_BuyGoods(goodId, 2);
    }

    public void OnClickToTankMod()
    {
        // Leaves this screen by popping it, then opens the main UI and runs its tank modification
        // handler.
        Singleton<GameUIControlManager>.Instance.PopUI();
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_MainUI);
        Singleton<GameUIControlManager>.Instance.GetUIControl<MainUIControl>(UIControlName.UI_MainUI).OnButtonTankModClick();
    }

    //develop add parts
    public void OnClickChipCompose()
    {
        // Uses the chip id stored by the last SetDetail_ComposeDialog call. The dialog stays open,
        // and RefreshUI redraws it after the response.
        TKMsg.TKMsgManager.MsgHandler.ClientReq_ChipCompose(m_ChipSelectedId);
    }

    //develop delete parts
    public void OnClickEquipDeCompose()
    {
        // The decompose dialog is closed before the request is sent, unlike the compose dialog.
        m_Container_PartsDeCompose_Dialog.SetActive(false);
        TKMsg.TKMsgManager.MsgHandler.ClientReq_EquipDeCompose(m_EquipSelectedId);
    }

    public void OnClickHideChipCompose()
    {
        // Only hides the dialog. m_ChipSelectedId keeps its value.
        m_Container_PartsCompose_Dialog.SetActive(false);
    }

    public void OnClickHideChipDeCompose()
    {
        // Only hides the dialog. m_EquipSelectedId keeps its value.
        m_Container_PartsDeCompose_Dialog.SetActive(false);
    }


}
