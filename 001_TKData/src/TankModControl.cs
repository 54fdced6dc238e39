/*
 * Drives the tank modification screen: it shows the default tank's five fitted parts with their
 * totals, and a per-part detail panel with four attributes, an upgrade cost and a scrollable list
 * of installable equipment. Awake resolves every widget by child name and registers the message
 * actions, while OnEnable and OnDisable add and remove the server response handlers for equipment
 * change, default-tank change and enhance. Init and the back button show the parts-select panel
 * and fill it through SetTankDetail. A part click, from a button or a BUTTON_PART_CLICK message,
 * stores m_SelectedEquipIdx, swaps to the detail panel and fills it through SetEquipDetail.
 * Response and message handlers call SetDirty and do no drawing themselves; RefreshUI redraws
 * whichever panel is active, using the two slider helpers at the end, which return parallel
 * eight-entry lists pairing each attribute's base value with its tech-adjusted "real" value.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using TKMsg;
using TKData;

/// <summary>
/// Overrides the GameUIControlBase lifecycle (Awake, OnEnable, OnDisable, Init, Deinit, RefreshUI),
/// and each override calls the base version as well. The redraw code lives in RefreshUI, while the
/// response and message handlers below only call SetDirty.
/// </summary>
public class TankModControl : GameUIControlBase
{
    // 零件部分
    [HideInInspector]
    public List<int> m_EquipsCanInstall = new List<int>(); // 可以装备的设备装备ID
    /// <summary>
    /// The parts-select panel and the develop button are toggled together and always opposite to
    /// m_PartsDetail: Init and OnButtonBackToMainClick show these two and hide the detail panel,
    /// and OnButtonPartClick does the reverse. RefreshUI reads activeSelf on these objects to
    /// decide what to redraw.
    /// </summary>
    private GameObject m_PartsSelect;                // 组装面板
    private GameObject m_PartsDevelopBtn;            // 开发面板
    private GameObject m_PartsDetail;                // 零件详细
    /// <summary>
    /// Holds the list of installable equipment in the detail panel; SetEquipDetail rebuilds it only
    /// while it reports no current selection.
    /// </summary>
    private ScrollViewControl m_ScrollViewControl;         // 滑动框

    /// <summary>
    /// Stays -1 until a part is clicked. The same integer is used as the slot index for
    /// GetTankEquipCfg, is cast to TankEquipType for attribute names and tip keys, and is sent in
    /// the enhance request. Init and the back button do not reset it.
    /// </summary>
    [HideInInspector]
    public int m_SelectedEquipIdx = -1;                     // 玩家选择的设备索引

    /// <summary>
    /// 坦克详细
    /// </summary>
    private UILabel m_AtkLv;
    /// <summary>
    /// Each row of labels maps to one fitted part as SetTankDetail fills them: Atk is the cannon,
    /// Aim the turret, Def the armor, Spd the track and Mov the engine. The Spd and Mov prefixes do
    /// not follow the part names, so keep this mapping when editing.
    /// </summary>
    private UILabel m_AtkName;
    private UILabel m_AtkQulaity;
    private UILabel m_AimLv;
    private UILabel m_AimName;
    private UILabel m_AimQulaity;
    private UILabel m_DefLv;
    private UILabel m_DefName;
    private UILabel m_DefQulaity;
    private UILabel m_SpdLv;
    private UILabel m_SpdName;
    private UILabel m_SpdQulaity;
    private UILabel m_MovLv;
    private UILabel m_MovName;
    private UILabel m_MovQulaity;
    private UILabel m_Nation;
    private UILabel m_TechLevel;
    private UILabel m_TankName;
    private UILabel m_Fight;
    private UILabel m_LevelMax;
    /// <summary>
    /// Each total has a pair of labels: the plain label shows the tech-adjusted total, and the
    /// ValueOver label shows the base total in parentheses, or is empty when the two are equal.
    /// </summary>
    private UILabel m_Atk;
    private UILabel m_AtkValueOver;
    private UILabel m_armour;
    private UILabel m_DefValueOver;
    private UILabel m_Hp;
    private UILabel m_HPValueOver;
    private UILabel m_Speed;
    private UILabel m_SpdValueOver;
    /// <summary>
    /// Both weight labels get the same green or red colour tag, depending on whether the current
    /// load exceeds the maximum.
    /// </summary>
    private UILabel m_WeightNow;                             // 坦克装备重量_当前
    private UILabel m_WeightMax;                             // 坦克装备重量_最大
    private UILabel m_Need1;
    private UILabel m_Need2;
    private UILabel m_Need3;

    //零件详细
    private UILabel m_PartsNameDetail;
    /// <summary>
    /// Its colour is switched at runtime: it copies m_AttributeValueOver's colour when the
    /// effective level is below the configured one, and otherwise m_PartsLeveMaxDetail's colour.
    /// </summary>
    private UILabel m_PartsLeveCurrentDetail;
    private UILabel m_PartsLeveMaxDetail;
    private UILabel m_PartsTypeDetail;
    private UILabel m_PartsQualityDetail;
    private UILabel m_PartsWeightDetail;
    private UILabel m_Attribute1Name;
    private UILabel m_Attribute1Value;
    /// <summary>
    /// This is attribute 1's bracketed base-value label, despite having no digit in its name. Its
    /// inspector colour also serves as the "reduced level" colour in SetEquipDetail.
    /// </summary>
    private UILabel m_AttributeValueOver;
    private UILabel m_Attribute2Name;
    private UILabel m_Attribute2Value;
    private UILabel m_Attribute2ValueOver;
    private UILabel m_Attribute3Name;
    private UILabel m_Attribute3Value;
    private UILabel m_Attribute3ValueOver;
    private UILabel m_Attribute4Name;
    private UILabel m_Attribute4Value;
    private UILabel m_Attribute4ValueOver;
    /// <summary>
    /// Shows the steel amount taken from the selected part config's steelnum.
    /// </summary>
    private UILabel m_UpgradeNeedSteel;
    // 图标

    private UISprite m_AtkIcon;
    private UISprite m_AimIcon;
    private UISprite m_DefIcon;
    private UISprite m_SpdIcon;
    private UISprite m_MovIcon;

    /// <summary>
    /// Holds the six star sprites in order, filled in Awake and handed to LeeUtility.SetStar with
    /// the tank's star count.
    /// </summary>
    private List<UISprite> m_Stars = new List<UISprite>();
    private UISprite m_Star1;
    private UISprite m_Star2;
    private UISprite m_Star3;
    private UISprite m_Star4;
    private UISprite m_Star5;
    private UISprite m_Star6;

    //零件详细
    private UISprite m_PartsIconDetail;

    // 滑动条
    private SliderControl m_AtkSlider;
    /// <summary>
    /// Each slider receives a two-element array {real ratio, base ratio}, taken from the odd and
    /// even entries of the helper output.
    /// </summary>
    private SliderControl m_DefSlider;
    private SliderControl m_HPSlider;
    private SliderControl m_SpdSlider;

    // 滑动条
    private SliderControl m_Attribute1Slider;
    /// <summary>
    /// The four attribute sliders follow the same {real, base} pairing as the tank sliders, in
    /// attribute slots 1 to 4.
    /// </summary>
    private SliderControl m_Attribute2Slider;
    private SliderControl m_Attribute3Slider;
    private SliderControl m_Attribute4Slider;

    // 升级箭头标志
    private GameObject m_Attribute1UpIcon;
    /// <summary>
    /// The up-arrow containers are shown only by OnUpgrade, and are hidden again by a part click or
    /// by an equipment-change or default-tank response.
    /// </summary>
    private GameObject m_Attribute2UpIcon;
    private GameObject m_Attribute3UpIcon;
    private GameObject m_Attribute4UpIcon;


    /// <summary>
    /// Reloaded from LeeUtility's default tank by Init and by every SetTankDetail call.
    /// SetEquipDetail, OnClickUpEquip and OnClickUpBottom use whatever instance was loaded last.
    /// </summary>
    UserTank m_UserTank;

    /// <summary>
    /// Holds the 1–4 attribute slot of the last tip click and is read only within
    /// OnClickAttributeTipId.
    /// </summary>
    private int m_ClickAttributeTipId;

    /// <summary>
    /// Every widget is looked up by its exact child name under this transform. If a lookup returns
    /// null, the .gameObject access throws, so renaming a child in the prefab breaks Awake.
    /// </summary>
    protected override void Awake()
    {
        m_PartsSelect = QuickTool.FindChildRecursively(this.transform, "Container_PartsSelect").gameObject;
        m_PartsDevelopBtn = QuickTool.FindChildRecursively(this.transform, "Btn_PartsDevelop").gameObject;
        m_PartsDetail = QuickTool.FindChildRecursively(this.transform, "Container_PartsDetail").gameObject;
        m_ScrollViewControl = QuickTool.FindChildRecursively(this.transform, "UI_ScrollView_Equips").gameObject.GetComponent<ScrollViewControl>();

        m_AtkLv = QuickTool.FindChildRecursively(this.transform, "Label_m_AtkLv").gameObject.GetComponent<UILabel>();
        m_AtkName = QuickTool.FindChildRecursively(this.transform, "Label_m_AtkName").gameObject.GetComponent<UILabel>();
        m_AtkQulaity = QuickTool.FindChildRecursively(this.transform, "Label_m_AtkQulaity").gameObject.GetComponent<UILabel>();
        m_AimLv = QuickTool.FindChildRecursively(this.transform, "Label_m_AimLv").gameObject.GetComponent<UILabel>();
        m_AimName = QuickTool.FindChildRecursively(this.transform, "Label_m_AimName").gameObject.GetComponent<UILabel>();
        m_AimQulaity = QuickTool.FindChildRecursively(this.transform, "Label_m_AimQulaity").gameObject.GetComponent<UILabel>();
        m_DefLv = QuickTool.FindChildRecursively(this.transform, "Label_m_DefLv").gameObject.GetComponent<UILabel>();
        m_DefName = QuickTool.FindChildRecursively(this.transform, "Label_m_DefName").gameObject.GetComponent<UILabel>();
        m_DefQulaity = QuickTool.FindChildRecursively(this.transform, "Label_m_DefQulaity").gameObject.GetComponent<UILabel>();
        m_SpdLv = QuickTool.FindChildRecursively(this.transform, "Label_m_SpdLv").gameObject.GetComponent<UILabel>();
        m_SpdName = QuickTool.FindChildRecursively(this.transform, "Label_m_SpdName").gameObject.GetComponent<UILabel>();
        m_SpdQulaity = QuickTool.FindChildRecursively(this.transform, "Label_m_SpdQulaity").gameObject.GetComponent<UILabel>();
        m_MovLv = QuickTool.FindChildRecursively(this.transform, "Label_m_MovLv").gameObject.GetComponent<UILabel>();
        m_MovName = QuickTool.FindChildRecursively(this.transform, "Label_m_MovName").gameObject.GetComponent<UILabel>();
        m_MovQulaity = QuickTool.FindChildRecursively(this.transform, "Label_m_MovQulaity").gameObject.GetComponent<UILabel>();
        m_Nation = QuickTool.FindChildRecursively(this.transform, "Label_m_Nation").gameObject.GetComponent<UILabel>();
        m_TechLevel = QuickTool.FindChildRecursively(this.transform, "Label_m_TechLevel").gameObject.GetComponent<UILabel>();
        m_TankName = QuickTool.FindChildRecursively(this.transform, "Label_m_TankName").gameObject.GetComponent<UILabel>();
        m_Fight = QuickTool.FindChildRecursively(this.transform, "Label_m_Fight").gameObject.GetComponent<UILabel>();
        m_LevelMax = QuickTool.FindChildRecursively(this.transform, "Label_m_LevelMax").gameObject.GetComponent<UILabel>();
        m_Atk = QuickTool.FindChildRecursively(this.transform, "Label_m_Atk").gameObject.GetComponent<UILabel>();
        m_AtkValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_AtkValueOver").gameObject.GetComponent<UILabel>();
        m_armour = QuickTool.FindChildRecursively(this.transform, "Label_m_armour").gameObject.GetComponent<UILabel>();
        m_DefValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_DefValueOver").gameObject.GetComponent<UILabel>();
        m_Hp = QuickTool.FindChildRecursively(this.transform, "Label_m_Hp").gameObject.GetComponent<UILabel>();
        m_HPValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_HPValueOver").gameObject.GetComponent<UILabel>();
        m_Speed = QuickTool.FindChildRecursively(this.transform, "Label_m_Speed").gameObject.GetComponent<UILabel>();
        m_SpdValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_SpdValueOver").gameObject.GetComponent<UILabel>();
        m_WeightNow = QuickTool.FindChildRecursively(this.transform, "Label_m_WeightNow").gameObject.GetComponent<UILabel>();
        m_WeightMax = QuickTool.FindChildRecursively(this.transform, "Label_m_WeightMax").gameObject.GetComponent<UILabel>();
        m_Need1 = QuickTool.FindChildRecursively(this.transform, "Label_m_Need1").gameObject.GetComponent<UILabel>();
        m_Need2 = QuickTool.FindChildRecursively(this.transform, "Label_m_Need2").gameObject.GetComponent<UILabel>();
        m_Need3 = QuickTool.FindChildRecursively(this.transform, "Label_m_Need3").gameObject.GetComponent<UILabel>();

        //零件详细
        m_PartsNameDetail = QuickTool.FindChildRecursively(this.transform, "Label_m_PartsNameDetail").gameObject.GetComponent<UILabel>();
        m_PartsLeveCurrentDetail = QuickTool.FindChildRecursively(this.transform, "Label_m_PartsLeveCurrentDetail").gameObject.GetComponent<UILabel>();
        m_PartsLeveMaxDetail = QuickTool.FindChildRecursively(this.transform, "Label_m_PartsLeveMaxDetail").gameObject.GetComponent<UILabel>();
        m_PartsTypeDetail = QuickTool.FindChildRecursively(this.transform, "Label_m_PartsTypeDetail").gameObject.GetComponent<UILabel>();
        m_PartsQualityDetail = QuickTool.FindChildRecursively(this.transform, "Label_m_PartsQualityDetail").gameObject.GetComponent<UILabel>();
        m_PartsWeightDetail = QuickTool.FindChildRecursively(this.transform, "Label_m_PartsWeightDetail").gameObject.GetComponent<UILabel>();
        m_Attribute1Name = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute1Name").gameObject.GetComponent<UILabel>();
        m_Attribute1Value = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute1Value").gameObject.GetComponent<UILabel>();
        m_AttributeValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_AttributeValueOver").gameObject.GetComponent<UILabel>();
        m_Attribute2Name = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute2Name").gameObject.GetComponent<UILabel>();
        m_Attribute2Value = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute2Value").gameObject.GetComponent<UILabel>();
        m_Attribute2ValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute2ValueOver").gameObject.GetComponent<UILabel>();
        m_Attribute3Name = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute3Name").gameObject.GetComponent<UILabel>();
        m_Attribute3Value = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute3Value").gameObject.GetComponent<UILabel>();
        m_Attribute3ValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute3ValueOver").gameObject.GetComponent<UILabel>();
        m_Attribute4Name = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute4Name").gameObject.GetComponent<UILabel>();
        m_Attribute4Value = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute4Value").gameObject.GetComponent<UILabel>();
        m_Attribute4ValueOver = QuickTool.FindChildRecursively(this.transform, "Label_m_Attribute4ValueOver").gameObject.GetComponent<UILabel>();
        m_UpgradeNeedSteel = QuickTool.FindChildRecursively(this.transform, "Label_m_UpgradeNeedSteel").gameObject.GetComponent<UILabel>();

        m_AtkIcon = QuickTool.FindChildRecursively(this.transform, "Sprite_m_AtkIcon").gameObject.GetComponent<UISprite>();
        m_AimIcon = QuickTool.FindChildRecursively(this.transform, "Sprite_m_AimIcon").gameObject.GetComponent<UISprite>();
        m_DefIcon = QuickTool.FindChildRecursively(this.transform, "Sprite_m_DefIcon").gameObject.GetComponent<UISprite>();
        m_SpdIcon = QuickTool.FindChildRecursively(this.transform, "Sprite_m_SpdIcon").gameObject.GetComponent<UISprite>();
        m_MovIcon = QuickTool.FindChildRecursively(this.transform, "Sprite_m_MovIcon").gameObject.GetComponent<UISprite>();
        m_Star1 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star1").gameObject.GetComponent<UISprite>();
        m_Star2 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star2").gameObject.GetComponent<UISprite>();
        m_Star3 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star3").gameObject.GetComponent<UISprite>();
        m_Star4 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star4").gameObject.GetComponent<UISprite>();
        m_Star5 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star5").gameObject.GetComponent<UISprite>();
        m_Star6 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star6").gameObject.GetComponent<UISprite>();

        //零件详细
        m_PartsIconDetail = QuickTool.FindChildRecursively(this.transform, "Sprite_m_PartsIconDetail").gameObject.GetComponent<UISprite>();

        m_AtkSlider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Atk").gameObject.GetComponent<SliderControl>();
        m_DefSlider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Def").gameObject.GetComponent<SliderControl>();
        m_HPSlider = QuickTool.FindChildRecursively(this.transform, "Slider_m_HP").gameObject.GetComponent<SliderControl>();
        m_SpdSlider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Spd").gameObject.GetComponent<SliderControl>();

        m_Attribute1Slider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Attribute1").gameObject.GetComponent<SliderControl>();
        m_Attribute2Slider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Attribute2").gameObject.GetComponent<SliderControl>();
        m_Attribute3Slider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Attribute3").gameObject.GetComponent<SliderControl>();
        m_Attribute4Slider = QuickTool.FindChildRecursively(this.transform, "Slider_m_Attribute4").gameObject.GetComponent<SliderControl>();

        m_Attribute1UpIcon = QuickTool.FindChildRecursively(this.transform, "Container_Up1").gameObject;
        m_Attribute2UpIcon = QuickTool.FindChildRecursively(this.transform, "Container_Up2").gameObject;
        m_Attribute3UpIcon = QuickTool.FindChildRecursively(this.transform, "Container_Up3").gameObject;
        m_Attribute4UpIcon = QuickTool.FindChildRecursively(this.transform, "Container_Up4").gameObject;

        // The list order Star1 to Star6 is the order SetStar receives, so it must stay ascending.
        m_Stars.Add(m_Star1);
        m_Stars.Add(m_Star2);
        m_Stars.Add(m_Star3);
        m_Stars.Add(m_Star4);
        m_Stars.Add(m_Star5);
        m_Stars.Add(m_Star6);

        // REFRESH messages only mark the control dirty. BUTTON_PART_CLICK messages carry the part
        // index as their first payload element and open the detail panel like a button click. Both
        // actions are registered before base.Awake runs.
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)TankModMsgType.REFRESH, OnMsgResponseRefreshUI);
        m_msgHandler.RegisterAction((int)TankModMsgType.BUTTON_PART_CLICK, OnMsgButtonPartClick);

        base.Awake();

    }

    /// <summary>
    /// The response handlers are registered on enable and removed in OnDisable with the same
    /// delegates, so server replies reach this control only while it is enabled. Equipment-change
    /// and default-tank replies share OnResponseRefreshUI, while enhance replies go to OnUpgrade.
    /// </summary>
    protected override void OnEnable()
    {
        //添加状态响应监听
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.TankEquipChange, OnResponseRefreshUI);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.SetDefaultTank, OnResponseRefreshUI);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Enhance, OnUpgrade);
        base.OnEnable();
    }
    /// <summary>
    /// Removes exactly the three mappings added in OnEnable; keep the two lists in step when adding
    /// a response type.
    /// </summary>
    protected override void OnDisable()
    {
        //销毁监听
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.TankEquipChange, OnResponseRefreshUI);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.SetDefaultTank, OnResponseRefreshUI);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.Enhance, OnUpgrade);

        base.OnDisable();
    }

    /// <summary>
    /// Resets the screen to the parts-select state. It fetches the default tank, shows the select
    /// panel and develop button, hides the detail panel, shows the title container and sends it a
    /// REFRESH with "upgradetank". It then fills the tank summary and switches the modification
    /// camera on.
    /// </summary>
    public override void Init()
    {
        m_UserTank = LeeUtility.Instance.GetDefaultTank();

        m_PartsSelect.SetActive(true);
        m_PartsDevelopBtn.SetActive(true);
        m_PartsDetail.SetActive(false);

        GameUIControlManager.Instance.ShowUI(UIControlName.UI_ContainerTanks); // 设置标题
        GameUIControlManager.Instance.ProcessMsg((int)MsgType.REFRESH, 0, new System.Object[] { "upgradetank" }); // 刷新标题

        SetTankDetail();

        TankModCameraCtl.Instance.Switch(true); // 窗口切换

        base.Init();
    }

    /// <summary>
    /// Switches the modification camera back off, undoing the Switch(true) made in Init and in the
    /// back button.
    /// </summary>
    public override void Deinit()
    {
        TankModCameraCtl.Instance.Switch(false); // 退出坦克改造界面
        base.Deinit();
    }

    /// <summary>
    /// The two checks are independent, but because the panel toggles set them oppositely, normally
    /// only one branch runs. The detail branch redraws the part held in m_SelectedEquipIdx.
    /// </summary>
    protected override void RefreshUI()
    {
        base.RefreshUI();

        if (m_PartsDetail.activeSelf) // 刷新设备详细
        {
            SetEquipDetail(m_SelectedEquipIdx);
        }
        if (m_PartsSelect.activeSelf) // 刷新坦克详细
        {
            SetTankDetail();
        }
    }

    /// <summary>
    /// 显示坦克详细
    /// </summary>
    private void SetTankDetail()
    {
        // Fetched again on every call, so a changed default tank or changed equipment shows up
        // after a server reply without any other bookkeeping.
        m_UserTank = LeeUtility.Instance.GetDefaultTank();

        // 坦克各部分详细信息，等级等从m_UserTank中获取

        // 坦克炮信息
        m_AtkIcon.spriteName = m_UserTank.cannon_equipcfg.tankequipurl;
        m_AtkLv.text = m_UserTank.cannon_equipcfg.equiplv.ToString();
        m_AtkName.text = m_UserTank.cannon_equipcfg.equipname.ToString();
        // The quality text is looked up by a key built from "equipquality" plus the quality
        // number; for example, quality 3 gives the key "equipquality3".
        m_AtkQulaity.text = TKLocalization.Localize("equipquality" + m_UserTank.cannon_equipcfg.equipquality);

        // 坦克瞄准信息
        m_AimIcon.spriteName = m_UserTank.turret_equipcfg.tankequipurl;
        m_AimLv.text = m_UserTank.turret_equipcfg.equiplv.ToString();
        m_AimName.text = m_UserTank.turret_equipcfg.equipname.ToString();
        m_AimQulaity.text = TKLocalization.Localize("equipquality" + m_UserTank.turret_equipcfg.equipquality);

        // 坦克装甲信息
        m_DefIcon.spriteName = m_UserTank.armor_equipcfg.tankequipurl;
        m_DefLv.text = m_UserTank.armor_equipcfg.equiplv.ToString();
        m_DefName.text = m_UserTank.armor_equipcfg.equipname.ToString();
        m_DefQulaity.text = TKLocalization.Localize("equipquality" + m_UserTank.armor_equipcfg.equipquality);

        // 坦克履带信息
        m_SpdIcon.spriteName = m_UserTank.track_equipcfg.tankequipurl;
        m_SpdLv.text = m_UserTank.track_equipcfg.equiplv.ToString();
        m_SpdName.text = m_UserTank.track_equipcfg.equipname.ToString();
        m_SpdQulaity.text = TKLocalization.Localize("equipquality" + m_UserTank.track_equipcfg.equipquality);

        // 坦克引擎信息
        m_MovIcon.spriteName = m_UserTank.engine_equipcfg.tankequipurl;
        m_MovLv.text = m_UserTank.engine_equipcfg.equiplv.ToString();
        m_MovName.text = m_UserTank.engine_equipcfg.equipname.ToString();
        m_MovQulaity.text = TKLocalization.Localize("equipquality" + m_UserTank.engine_equipcfg.equipquality);

        // 坦克国家
        m_Nation.text = TKLocalization.Localize("tanknation" + m_UserTank.tankcfg.nation);

        // 科技等级
        m_TechLevel.text = m_UserTank.tankcfg.techlevel.ToString();
        // 坦克名称
        m_TankName.text = m_UserTank.tankcfg.tankname;
        // 坦克战斗力
        m_Fight.text = m_UserTank.combat.ToString();
        // 设置坦克的最大等级
        m_LevelMax.text = m_UserTank.tankcfg.toplevel.ToString();

        // 重新计算各进度条值与显示值
        List<float> pSliderValues;
        List<int> pValues;
        // pValues and pSliderValues come back in (base, real) pairs: indices 0/1 are damage, 2/3
        // armor, 4/5 hp and 6/7 speed in km/h.
        GetUserTankSliderValue(m_UserTank, out pSliderValues, out pValues);

        // The label shows the real total, and the base total appears in brackets only when it
        // differs. For example, base damage 300 and real 270 display "270" and "(300)".
        m_Atk.text = pValues[1].ToString();
        if (pValues[0] == pValues[1]) m_AtkValueOver.text = string.Empty; 
        else m_AtkValueOver.text ="(" + pValues[0].ToString()+ ")";
        // The slider gets {real, base}, the reverse of the list order, matching the odd-then-even
        // pattern used for every slider in this class.
        m_AtkSlider.SetValue(new float[] { pSliderValues[1], pSliderValues[0] });

        // Armor uses index pair 2/3 with the same bracket rule as damage.
        m_armour.text = pValues[3].ToString();
        if (pValues[2] == pValues[3]) m_DefValueOver.text = string.Empty;
        else m_DefValueOver.text = "(" + pValues[2].ToString() + ")";
        m_DefSlider.SetValue(new float[] { pSliderValues[3], pSliderValues[2] });

        // HP uses index pair 4/5 with the same bracket rule.
        m_Hp.text = pValues[5].ToString();
        if (pValues[4] == pValues[5]) m_HPValueOver.text = string.Empty;
        else m_HPValueOver.text = "(" + pValues[4].ToString() + ")";
        m_HPSlider.SetValue(new float[] { pSliderValues[5], pSliderValues[4] });

        // Speed uses index pair 6/7, already converted to km/h and truncated by
        // GetUserTankSliderValue.
        m_Speed.text = pValues[7].ToString();
        if (pValues[6] == pValues[7]) m_SpdValueOver.text = string.Empty;
        else m_SpdValueOver.text = "(" + pValues[6].ToString() + ")";
        m_SpdSlider.SetValue(new float[] { pSliderValues[7], pSliderValues[6] });

        // 重量
        float weightNow = (float)m_UserTank.tankEquipWeight / 1000;
        // Both raw weights are divided by 1000 for display; for example, a load of 25300 shows as
        // 25.3, and a maximum of 30000 shows as 30.
        float weightMax = (float)m_UserTank.tankEquipMaxload / 1000;

        // The current weight is shown with one decimal and the maximum with the default float
        // format. Equal values count as within the limit and are shown green; only an overload
        // turns both labels red. The bracket codes are NGUI colour tags ended by [-].
        if (weightNow <= weightMax)
        {
            m_WeightNow.text = "[a0fa28]" + weightNow.ToString("0.0") + "[-]";
            m_WeightMax.text = "[a0fa28]" + weightMax + "[-]";
        }
        else
        {
            m_WeightNow.text = "[ff0000]" + weightNow.ToString("0.0") + "[-]";
            m_WeightMax.text = "[ff0000]" + weightMax + "[-]";
        }

        // 需要的物资 m_Need1 = 弹药; m_Need2 = 钢铁; m_Need3 = 石油
        m_Need1.text = m_UserTank.tankEquipShellcost.ToString();
        // These are the tank's resource costs as stored on the UserTank, with no scaling.
        m_Need2.text = m_UserTank.tankEquipSteelcost.ToString();
        m_Need3.text = m_UserTank.tankEquipGascost.ToString();

        // 关闭新装备提示
        GameObject ArmorTip = QuickTool.FindChildRecursively(m_DefName.transform.parent, "Sprite_Tip").gameObject;
        // Each "new equipment" marker is found under the parent of its part's name label. All five
        // are hidden first, so the loop below only needs to switch markers on.
        ArmorTip.SetActive(false);
        GameObject CannonTip = QuickTool.FindChildRecursively(m_AtkName.transform.parent, "Sprite_Tip").gameObject;
        CannonTip.SetActive(false);
        GameObject EngineTip = QuickTool.FindChildRecursively(m_MovName.transform.parent, "Sprite_Tip").gameObject;
        EngineTip.SetActive(false);
        GameObject TurretTip = QuickTool.FindChildRecursively(m_AimName.transform.parent, "Sprite_Tip").gameObject;
        TurretTip.SetActive(false);
        GameObject TrackTip = QuickTool.FindChildRecursively(m_SpdName.transform.parent, "Sprite_Tip").gameObject;
        TrackTip.SetActive(false);
        // 如果存在某类型刚刚研究出来的设备，则显示其对应装备的新类型提示
        for (int i = 0; i < Singleton<GameDataCenter>.Instance.NewParts.Count; i++)
        {
            // For each entry in NewParts, the else-if chain lights at most one marker: the first
            // type, in the order armor, cannon, engine, turret, track, for which HasNewAssembly is
            // true. Other entries can still light the remaining markers.
            if (Common.HasNewAssembly(TankEquipType.armor, m_UserTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
                ArmorTip.SetActive(true);
            else if (Common.HasNewAssembly(TankEquipType.cannon, m_UserTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
                CannonTip.SetActive(true);
            else if (Common.HasNewAssembly(TankEquipType.engine, m_UserTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
                EngineTip.SetActive(true);
            else if (Common.HasNewAssembly(TankEquipType.turret, m_UserTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
                TurretTip.SetActive(true);
            else if (Common.HasNewAssembly(TankEquipType.track, m_UserTank, Singleton<GameDataCenter>.Instance.NewParts[i]))
                TrackTip.SetActive(true);
        }

        // 星星明细
        LeeUtility.Instance.SetStar(m_Stars, m_UserTank.star);

    }

    /// <summary>
    ///  一般设置零件选择的时候
    /// </summary>
    /// <param name="pIdx">类型</param>
    private void SetEquipDetail(int pIdx)
    {
        // pIdx serves as both the slot index for GetTankEquipCfg and, further down, the
        // TankEquipType value, so slot numbering must match the enum.
        TankequipCfg pTankequipCfg = m_UserTank.GetTankEquipCfg(pIdx);

        m_PartsIconDetail.spriteName = pTankequipCfg.tankequipurl;
        m_PartsNameDetail.text = pTankequipCfg.equipname.ToString();
        m_PartsLeveCurrentDetail.text = pTankequipCfg.equiplv.ToString();

        // The real config reflects the tank's tech level. When its level is below the part's
        // configured level, the current-level label takes the highlight colour of
        // m_AttributeValueOver; otherwise it takes the colour of the max-level label.
        TankequipCfg realCfg = Common.GetRealLevelTankEquipCfg(pTankequipCfg, m_UserTank.tankcfg);
        if (realCfg.equiplv < pTankequipCfg.equiplv) m_PartsLeveCurrentDetail.color = m_AttributeValueOver.color;
        else m_PartsLeveCurrentDetail.color = m_PartsLeveMaxDetail.color;

        m_PartsLeveMaxDetail.text = pTankequipCfg.equiplvmax.ToString();
        m_PartsQualityDetail.text = TKLocalization.Localize("equipquality" + pTankequipCfg.equipquality);
        // This scales the raw weight by 1/1000 overall, in line with the tank weight in
        // SetTankDetail; for example, 2500 becomes 2.5.
        m_PartsWeightDetail.text = (pTankequipCfg.weight / 100 * 0.1f).ToString();

        //升级所需要的钢铁
        m_UpgradeNeedSteel.text = pTankequipCfg.steelnum.ToString();

        TankEquipType pTankEquipType = (TankEquipType)pIdx;

        // 重新计算各进度条值与显示值
        List<float> pSliderValues;
        List<int> pValues;
        // The values are chosen by the config's own equiptype, while the names in the switch below
        // follow pIdx. Both must denote the same type for names and numbers to line up.
        GetTankEquipSliderValue(m_UserTank, pTankequipCfg, out pSliderValues, out pValues);

        // The four names set per type are in the same slot order as the values
        // GetTankEquipSliderValue returns for that type, and OnClickAttributeTipId uses the same
        // order for tip ids 1 to 4.
        switch (pTankEquipType)
        {
            case TankEquipType.cannon:
                {
                    m_PartsTypeDetail.text = TKLocalization.Localize("tankEquipTypeName_cannon");
                    m_Attribute1Name.text = TKLocalization.Localize("tankEquipAttrName_damage");
                    m_Attribute2Name.text = TKLocalization.Localize("tankEquipAttrName_penetration");
                    m_Attribute3Name.text = TKLocalization.Localize("tankEquipAttrName_reloadcd");
                    m_Attribute4Name.text = TKLocalization.Localize("tankEquipAttrName_critical");
                    break;
                }
            case TankEquipType.turret:
                {
                    m_PartsTypeDetail.text = TKLocalization.Localize("tankEquipTypeName_turret");
                    m_Attribute1Name.text = TKLocalization.Localize("tankEquipAttrName_aimmingtime");
                    m_Attribute2Name.text = TKLocalization.Localize("tankEquipAttrName_turrettraversespeed");
                    m_Attribute3Name.text = TKLocalization.Localize("tankEquipAttrName_minaim");
                    m_Attribute4Name.text = TKLocalization.Localize("tankEquipAttrName_viewrange");
                    break;
                }
            case TankEquipType.armor:
                {
                    m_PartsTypeDetail.text = TKLocalization.Localize("tankEquipTypeName_armor");
                    m_Attribute1Name.text = TKLocalization.Localize("tankEquipAttrName_hp");
                    m_Attribute2Name.text = TKLocalization.Localize("tankEquipAttrName_armor");
                    m_Attribute3Name.text = TKLocalization.Localize("tankEquipAttrName_resist");
                    m_Attribute4Name.text = TKLocalization.Localize("tankEquipAttrName_ricochet");
                    break;
                }
            case TankEquipType.track:
                {
                    m_PartsTypeDetail.text = TKLocalization.Localize("tankEquipTypeName_track");
                    m_Attribute1Name.text = TKLocalization.Localize("tankEquipAttrName_speed");
                    m_Attribute2Name.text = TKLocalization.Localize("tankEquipAttrName_traversespeed");
                    m_Attribute3Name.text = TKLocalization.Localize("tankEquipAttrName_maxload");
                    m_Attribute4Name.text = TKLocalization.Localize("tankEquipAttrName_offroad");
                    break;
                }
            case TankEquipType.engine:
                {
                    m_PartsTypeDetail.text = TKLocalization.Localize("tankEquipTypeName_engine");
                    m_Attribute1Name.text = TKLocalization.Localize("tankEquipAttrName_power");
                    m_Attribute2Name.text = TKLocalization.Localize("tankEquipAttrName_climbing");
                    m_Attribute3Name.text = TKLocalization.Localize("tankEquipAttrName_backspeed");
                    m_Attribute4Name.text = TKLocalization.Localize("tankEquipAttrName_controllability");
                    break;
                }
            // An unknown type only logs, and the type and attribute name labels keep their
            // previous text.
            default:
                {
                    LogManager.LogError("===> Can Not Find The TankType");
                    break;
                }
        }

        // Slot n uses slider entries 2n-1 (real) and 2n-2 (base), in the same {real, base} order
        // as the tank sliders.
        m_Attribute1Slider.SetValue(new float[] { pSliderValues[1], pSliderValues[0] });
        m_Attribute2Slider.SetValue(new float[] { pSliderValues[3], pSliderValues[2] });
        m_Attribute3Slider.SetValue(new float[] { pSliderValues[5], pSliderValues[4] });
        m_Attribute4Slider.SetValue(new float[] { pSliderValues[7], pSliderValues[6] });

        // Value 1
        m_Attribute1Value.text = pValues[1].ToString();
        // Attribute 1 writes its base value into m_AttributeValueOver, the label without a digit,
        // under the same bracket-when-different rule.
        if (pValues[0] == pValues[1]) m_AttributeValueOver.text = string.Empty;
        else m_AttributeValueOver.text = "(" + pValues[0].ToString() + ")";

        // Value 2
        m_Attribute2Value.text = pValues[3].ToString();
        if (pValues[2] == pValues[3]) m_Attribute2ValueOver.text = string.Empty;
        else m_Attribute2ValueOver.text = "(" + pValues[2].ToString() + ")";

        // Value 3
        if (pTankEquipType == TankEquipType.track)
        {
            // For the track, slot 3 is the max load, which the helper has already divided by 100;
            // the extra 0.1 factor here makes the total scale 1/1000. For example, 32000 becomes
            // 320 in the helper and about 32 on screen. Both the real value and the bracketed base
            // value are scaled this way.
            m_Attribute3Value.text = (pValues[5] * 0.1f).ToString();
            if (pValues[4] == pValues[5]) m_Attribute3ValueOver.text = string.Empty;
            else m_Attribute3ValueOver.text = "(" + (pValues[4] * 0.1f).ToString() + ")";
        }
        else
        {
            // All other types show slot 3 unscaled.
            m_Attribute3Value.text = pValues[5].ToString();
            if (pValues[4] == pValues[5]) m_Attribute3ValueOver.text = string.Empty;
            else m_Attribute3ValueOver.text = "(" + pValues[4].ToString() + ")";
        }

        // Value 4
        m_Attribute4Value.text = pValues[7].ToString();
        if (pValues[6] == pValues[7]) m_Attribute4ValueOver.text = string.Empty;
        else m_Attribute4ValueOver.text = "(" + pValues[6].ToString() + ")";

        // 将可装备的列表显示
        if (m_ScrollViewControl.CurrentSelected() != null)
            return;

        // This is reached only when the scroll view has no current selection. A refresh while an
        // item is selected returns early and keeps the existing list and m_EquipsCanInstall
        // untouched.
        m_EquipsCanInstall = Singleton<GameDataCenter>.Instance.UserEquips.GetEquipsForUserTank(m_UserTank, pIdx);

        m_ScrollViewControl.Init();

        // i and equipIdx advance together, so the entries added are 0 to Count-1, the positions in
        // m_EquipsCanInstall that OnUpgrade later indexes through GetCurrnetIdx.
        int i = 0;
        for (int equipIdx = 0; equipIdx < m_EquipsCanInstall.Count; equipIdx++)
        {
            m_ScrollViewControl.Add(i++);
        }

        // Centering runs as a coroutine on this MonoBehaviour, so it proceeds only while this
        // object is active.
        StartCoroutine(m_ScrollViewControl.IECenterChild(m_ScrollViewControl.CurrentSelected()));
    }

    /// <summary>
    /// Opens the detail view for one part slot. It stores the index, snapshots the newly researched
    /// parts into the UI cache, plays the camera close-up, hides the title and swaps the panels. It
    /// fills the detail, then hides the up arrows left over from an earlier upgrade.
    /// </summary>
    public void OnButtonPartClick(int partIdx)
    {
        m_SelectedEquipIdx = partIdx;
        // Clearing before AddRange replaces the snapshot rather than appending, so repeated clicks
        // do not pile up duplicate entries.
        Singleton<GameDataCenter>.Instance.UIInternalCache.NewEquip.Clear();
        Singleton<GameDataCenter>.Instance.UIInternalCache.NewEquip.AddRange(Singleton<GameDataCenter>.Instance.NewParts);

        TankModCameraCtl.Instance.PlayFocus(partIdx); // 相机播放特写动画
        GameUIControlManager.Instance.HideUI(UIControlName.UI_ContainerTanks); // 隐藏标题

        m_PartsSelect.SetActive(false);
        m_PartsDevelopBtn.SetActive(false);
        m_PartsDetail.SetActive(true);

        // The detail panel is activated before this call, so a RefreshUI pass afterwards takes the
        // detail branch with the same index.
        SetEquipDetail(partIdx);

        m_Attribute1UpIcon.SetActive(false);
        m_Attribute2UpIcon.SetActive(false);
        m_Attribute3UpIcon.SetActive(false);
        m_Attribute4UpIcon.SetActive(false);
    }

    /// <summary>
    /// Returns to the select panel, undoing OnButtonPartClick's panel swap, title hiding and camera
    /// close-up. SetTankDetail reloads the tank, so changes made in the detail view appear
    /// immediately. m_SelectedEquipIdx keeps its last value.
    /// </summary>
    public void OnButtonBackToMainClick()
    {
        m_PartsSelect.SetActive(true);
        m_PartsDevelopBtn.SetActive(true);
        m_PartsDetail.SetActive(false);

        GameUIControlManager.Instance.ShowUI(UIControlName.UI_ContainerTanks); // 设置标题

        TankModCameraCtl.Instance.Switch(true); // 相机切换为原来状态

        SetTankDetail();
    }

    /// <summary>
    /// Leaves this screen by popping it, opens the main UI and then triggers its tankman button
    /// handler with a null argument.
    /// </summary>
    public void OnClickToDevelop()
    {
        GameUIControlManager.Instance.PopUI();
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_MainUI);
        GameUIControlManager.Instance.GetUIControl<MainUIControl>(UIControlName.UI_MainUI).OnButtonTankmanClick(null);
    }

    /// <summary>
    /// Sends the enhance request for the currently selected slot: the item type, the slot index,
    /// the tank's unique id and the id of the equipment fitted in that slot. The reply reaches
    /// OnUpgrade through the Enhance response mapping.
    /// </summary>
    public void OnClickUpEquip()
    {
        TKMsgManager.MsgHandler.ClientReq_Enhance(ItemType.tankequip, m_SelectedEquipIdx, m_UserTank.uniqueTankID, m_UserTank.GetTankEquipCfg(m_SelectedEquipIdx).tankequipid );
    }

    /// <summary>
    /// Chooses the technology tree from the tank's nation before navigating: nation 3 gives tree S,
    /// 2 gives D and 1 gives M. Any other nation leaves the tree as it was. The screen is then
    /// popped and the technology view opened through the main UI.
    /// </summary>
    public void OnClickUpBottom()
    {

        if (m_UserTank.tankcfg.nation == 3)
        {
            GameUIControlManager.Instance.GetUIControl<TechnologyControl>(UIControlName.UI_Technology).SetInitTree(TechTree.S);
        }
        else if (m_UserTank.tankcfg.nation == 2)
        {
            GameUIControlManager.Instance.GetUIControl<TechnologyControl>(UIControlName.UI_Technology).SetInitTree(TechTree.D);
        }
        else if (m_UserTank.tankcfg.nation == 1)
        {
            GameUIControlManager.Instance.GetUIControl<TechnologyControl>(UIControlName.UI_Technology).SetInitTree(TechTree.M);
        }
        GameUIControlManager.Instance.PopUI();
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_MainUI);
        GameUIControlManager.Instance.GetUIControl<MainUIControl>(UIControlName.UI_MainUI).OnButttEnterTechnologyClick(null);
    }

    // 点击介绍提示
    public void OnClickAttributeTip(StringHelperBehaviour pKeyMonoBe)
    {
        // The tip key is copied straight from the clicked object's string helper and assigned
        // before the tip UI is shown.
        GameUIControlManager.Instance.GetUIControl<AttributeControl>(UIControlName.UI_AttributeTip).m_Key = pKeyMonoBe.m_StringValue;
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_AttributeTip);
    }

    //点击介绍tip
    public void OnClickAttributeTipId(IntHelperBehaviour pId)
    {
        // Maps a slot id of 1 to 4 to a description key for the selected part type. With no part
        // selected (-1), or an id outside 1–4, Key stays string.Empty and the tip is still shown.
        m_ClickAttributeTipId = pId.m_intValue;
        TankEquipType pTankEquipType = (TankEquipType)m_SelectedEquipIdx;
        string Key = string.Empty;
        // The ids follow the attribute slots in SetEquipDetail; for example, cannon slot 3 is the
        // reload time, so id 3 gives "TankAttributeDsc_reloadcd".
        switch (pTankEquipType)
        {
            case TankEquipType.cannon: // 炮
                {
                    if (m_ClickAttributeTipId == 1) // 伤害
                        Key = "TankAttributeDsc_damage";
                    else if (m_ClickAttributeTipId == 2) // 穿透
                        Key = "TankAttributeDsc_penetration";
                    else if (m_ClickAttributeTipId == 3) // 装填时间
                        Key = "TankAttributeDsc_reloadcd";
                    else if (m_ClickAttributeTipId == 4) // 暴击
                        Key = "TankAttributeDsc_critical";
                    break;
                }
            case TankEquipType.turret: // 炮塔
                {
                    if (m_ClickAttributeTipId == 1) // 瞄准时间
                        Key = "TankAttributeDsc_aimmingtime";

                    else if (m_ClickAttributeTipId == 2) // 炮塔转向速度
                        Key = "TankAttributeDsc_turrettraversespeed";
                    else if (m_ClickAttributeTipId == 3) // 最小瞄准范围
                        Key = "TankAttributeDsc_minaim";
                    else if (m_ClickAttributeTipId == 4) // 可视范围
                        Key = "TankAttributeDsc_viewrange";
                    break;
                }

            case TankEquipType.armor: // 装甲
                {
                    if (m_ClickAttributeTipId == 1) // 耐久
                        Key = "TankAttributeDsc_hp";
                    else if (m_ClickAttributeTipId == 2) // 正面装甲
                        Key = "TankAttributeDsc_armor";
                    else if (m_ClickAttributeTipId == 3) // 抗暴击
                        Key = "TankAttributeDsc_resist";
                    else if (m_ClickAttributeTipId == 4) // 跳弹率
                        Key = "TankAttributeDsc_ricochet";
                    break;
                }

            case TankEquipType.track: // 履带
                {
                    if (m_ClickAttributeTipId == 1) // 移动速度
                        Key = "TankAttributeDsc_speed";
                    else if (m_ClickAttributeTipId == 2) // 坦克转向速度
                        Key = "TankAttributeDsc_traversespeed";
                    else if (m_ClickAttributeTipId == 3) // 车重
                        Key = "TankAttributeDsc_maxload";
                    else if (m_ClickAttributeTipId == 4) // 越野能力
                        Key = "TankAttributeDsc_offroad";
                    break;
                }

            case TankEquipType.engine: // 发动机
                {
                    if (m_ClickAttributeTipId == 1) // 功率
                        Key = "TankAttributeDsc_power";
                    else if (m_ClickAttributeTipId == 2) // 爬坡度
                        Key = "TankAttributeDsc_climbing";
                    else if (m_ClickAttributeTipId == 3) // 倒车速度
                        Key = "TankAttributeDsc_backspeed";
                    else if (m_ClickAttributeTipId == 4) // 操控性
                        Key = "TankAttributeDsc_controllability";
                    break;
                }

            // This is reached when m_SelectedEquipIdx is not a known part type, such as the
            // initial -1; it only logs, so Key stays empty.
            default:
                {
                    LogManager.LogError("===> Can Not Find The TankType");
                    break;
                }
        }

        // Uses the same assign-then-show order as OnClickAttributeTip.
        GameUIControlManager.Instance.GetUIControl<AttributeControl>(UIControlName.UI_AttributeTip).m_Key = Key;
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_AttributeTip);
    }


    /// <summary>
    /// Handles equipment-change and default-tank replies. The payload is ignored: it hides the
    /// upgrade arrows and marks the control dirty so RefreshUI redraws from the reloaded tank.
    /// </summary>
    private void OnResponseRefreshUI(JsonData data)
    {
        m_Attribute1UpIcon.SetActive(false);
        m_Attribute2UpIcon.SetActive(false);
        m_Attribute3UpIcon.SetActive(false);
        m_Attribute4UpIcon.SetActive(false);

        SetDirty();
    }

    /// <summary>
    /// Handles the enhance reply. Deactivating and reactivating each attribute value label re-runs
    /// the enable callbacks of the components on those objects. The four up arrows are then shown
    /// until the next part click or refresh reply hides them.
    /// </summary>
    private void OnUpgrade(JsonData data)
    {
        m_Attribute1Value.gameObject.SetActive(false);
        m_Attribute1Value.gameObject.SetActive(true);
        m_Attribute2Value.gameObject.SetActive(false);
        m_Attribute2Value.gameObject.SetActive(true);
        m_Attribute3Value.gameObject.SetActive(false);
        m_Attribute3Value.gameObject.SetActive(true);
        m_Attribute4Value.gameObject.SetActive(false);
        m_Attribute4Value.gameObject.SetActive(true);


        m_Attribute1UpIcon.SetActive(true);
        m_Attribute2UpIcon.SetActive(true);
        m_Attribute3UpIcon.SetActive(true);
        m_Attribute4UpIcon.SetActive(true);

        // The scroll view's current index must be a valid position in m_EquipsCanInstall. The
        // entry there is replaced with GameDataCenter.NewEquipId, so the list shows the enhanced
        // equipment without being rebuilt.
        int Idx = m_ScrollViewControl.GetCurrnetIdx();
        m_EquipsCanInstall[Idx] = Singleton<GameDataCenter>.Instance.NewEquipId;
        m_ScrollViewControl.Refresh();
        // SetDirty comes after the scroll view refresh, leading to a redraw of the detail panel
        // through RefreshUI and SetEquipDetail. Because an item is selected, that redraw keeps the
        // patched list.
        SetDirty();
    }


    /// <summary>
    /// Used for TankModMsgType.REFRESH; the payload is ignored.
    /// </summary>
    private void OnMsgResponseRefreshUI(object[] pData)
    {
        SetDirty();
    }

    private void OnMsgButtonPartClick(object[] pData)
    {
        // The first payload element must be a boxed int; unboxing any other type throws
        // InvalidCastException.
        int partIdx = (int)pData[0];
        OnButtonPartClick(partIdx);
    }



    /// <summary>
    /// 根据UserTank获取进度条值
    /// </summary>
    /// <param name="pUserTank"></param>
    public void GetUserTankSliderValue(UserTank pUserTank, out List<float> OSliderValues, out List<int> OValues)
    {
        // 值 
        OSliderValues = new List<float>();
        // Both lists receive eight entries in (base, real) pairs: damage, armor, hp and speed.
        // Each value is the sum of that attribute over all five fitted parts, and each ratio
        // divides the sum by the tank-level limit from AttrLimits.
        OValues = new List<int>();

        TankequipCfg cannonCfg = pUserTank.cannon_equipcfg;
        TankequipCfg turretCfg = pUserTank.turret_equipcfg;
        TankequipCfg armorCfg = pUserTank.armor_equipcfg;
        TankequipCfg trackCfg = pUserTank.track_equipcfg;
        TankequipCfg engineCfg = pUserTank.engine_equipcfg;

        // Each real config is the part's config adjusted for the tank's tech level by
        // Common.GetRealLevelTankEquipCfg, and it is used only for the odd-indexed entries.
        TankequipCfg realCannonCfg = Common.GetRealLevelTankEquipCfg(cannonCfg, pUserTank.tankcfg);
        TankequipCfg realTurretCfg = Common.GetRealLevelTankEquipCfg(turretCfg, pUserTank.tankcfg);
        TankequipCfg realArmorCfg = Common.GetRealLevelTankEquipCfg(armorCfg, pUserTank.tankcfg);
        TankequipCfg realTrackCfg = Common.GetRealLevelTankEquipCfg(trackCfg, pUserTank.tankcfg);
        TankequipCfg realEngineCfg = Common.GetRealLevelTankEquipCfg(engineCfg, pUserTank.tankcfg);

        // 伤害
        int damage = cannonCfg.damage + turretCfg.damage + armorCfg.damage + trackCfg.damage + engineCfg.damage;
        // For example, if only the cannon has damage 120 and the tank_damage limit is 600, the
        // damage ratio is 120 / 600 = 0.2.
        int realDamage = realCannonCfg.damage + realTurretCfg.damage + realArmorCfg.damage + realTrackCfg.damage + realEngineCfg.damage;
        int damageMax = Singleton<GameDataCenter>.Instance.AttrLimits["tank_damage"];
        // 装甲
        int armor = cannonCfg.armor + turretCfg.armor + armorCfg.armor + trackCfg.armor + engineCfg.armor;
        int realArmor = realCannonCfg.armor + realTurretCfg.armor + realArmorCfg.armor + realTrackCfg.armor + realEngineCfg.armor;
        int armorMax = Singleton<GameDataCenter>.Instance.AttrLimits["tank_armor"];
        // 生命
        int hp = cannonCfg.hp + turretCfg.hp + armorCfg.hp + trackCfg.hp + engineCfg.hp;
        int realHp = realCannonCfg.hp + realTurretCfg.hp + realArmorCfg.hp + realTrackCfg.hp + realEngineCfg.hp;
        int hpMax = Singleton<GameDataCenter>.Instance.AttrLimits["tank_hp"];
        // 机动
        int speed = cannonCfg.speed + turretCfg.speed + armorCfg.speed + trackCfg.speed + engineCfg.speed;
        int realSpeed = realCannonCfg.speed + realTurretCfg.speed + realArmorCfg.speed + realTrackCfg.speed + realEngineCfg.speed;
        int speedMax = Singleton<GameDataCenter>.Instance.AttrLimits["tank_speed"];

        // The ratios are not clamped, so a sum above its limit gives a value over 1. A limit of 0
        // gives Infinity, or NaN for a zero sum, because these are float divisions.
        float pSliderValue_1 = (float)damage / (float)damageMax;
        float pSliderValue_2 = (float)realDamage / (float)damageMax;
        float pSliderValue_3 = (float)armor / (float)armorMax;
        float pSliderValue_4 = (float)realArmor / (float)armorMax;
        float pSliderValue_5 = (float)hp / (float)hpMax;
        float pSliderValue_6 = (float)realHp / (float)hpMax;

        // Speed ratios use the raw m/s sums; only the displayed values below are converted.
        float pSliderValue_7 = (float)speed / (float)speedMax;
        float pSliderValue_8 = (float)realSpeed / (float)speedMax;

        // 进度条值
        OSliderValues.Add(pSliderValue_1);
        // The list order is base then real for each attribute, which callers rely on when
        // indexing.
        OSliderValues.Add(pSliderValue_2);
        OSliderValues.Add(pSliderValue_3);
        OSliderValues.Add(pSliderValue_4);
        OSliderValues.Add(pSliderValue_5);
        OSliderValues.Add(pSliderValue_6);
        OSliderValues.Add(pSliderValue_7);
        OSliderValues.Add(pSliderValue_8);

        // 最终值
        OValues.Add(damage);
        // Integer values keep the same pairing as the ratios, with damage at 0/1 and armor at 2/3.
        OValues.Add(realDamage);
        OValues.Add(armor);
        OValues.Add(realArmor);
        OValues.Add(hp);
        OValues.Add(realHp);
        // Multiplying by 3.6 converts m/s to km/h, and the int cast truncates: 15 gives 54, and 11
        // gives 39.6, shown as 39.
        OValues.Add((int)(speed * 3.6)); // m/s  转km/h
        OValues.Add((int)(realSpeed * 3.6)); // m/s  转km/h
    }


    /// <summary>
    /// 根据UserTankEquip获取进度条值
    /// </summary>
    /// <param name="pTankequipCfg"></param>
    public void GetTankEquipSliderValue(UserTank pUserTank, TankequipCfg pTankequipCfg, out List<float> OSliderValues, out List<int> OValues)
    {
        // Fills eight entries in (base, real) pairs for the four attributes of this part's type.
        // The type comes from the config's equiptype, not from the slot index the caller used. An
        // unknown type leaves both lists empty.
        OSliderValues = new List<float>();
        OValues = new List<int>();

        // The real config applies the tank's tech level and supplies every r-suffixed value.
        TankequipCfg realTankequipCfg = Common.GetRealLevelTankEquipCfg(pTankequipCfg, pUserTank.tankcfg);

        TankEquipType pTankEquipType = (TankEquipType)pTankequipCfg.equiptype;
        // real是实际科级带来的加成

        int val_1 = 0, val_1r = 0; int val_2 = 0, val_2r = 0; int val_3 = 0, val_3r = 0; int val_4 = 0, val_4r = 0; // 原等级原值
        // Each case reads its limits from AttrLimits by attribute name. The attribute-level limits
        // are separate from the tank_-prefixed limits used by GetUserTankSliderValue.
        int max_1 = 0, max_2 = 0, max_3 = 0, max_4 = 0; // 上限值
        switch (pTankEquipType)
        {
            case TankEquipType.cannon:
                {
                    val_1 = pTankequipCfg.damage;
                    val_2 = pTankequipCfg.penetration;
                    val_3 = pTankequipCfg.reloadcd;
                    val_4 = pTankequipCfg.critical;
                    // real是加上科技等级带来的提升值
                    val_1r = realTankequipCfg.damage;
                    val_2r = realTankequipCfg.penetration;
                    val_3r = realTankequipCfg.reloadcd;
                    val_4r = realTankequipCfg.critical;

                    // 上限值
                    max_1 = Singleton<GameDataCenter>.Instance.AttrLimits["damage"];
                    max_2 = Singleton<GameDataCenter>.Instance.AttrLimits["penetration"];
                    max_3 = Singleton<GameDataCenter>.Instance.AttrLimits["reloadcd"];
                    max_4 = Singleton<GameDataCenter>.Instance.AttrLimits["critical"];
                    // Cannon damage, penetration and critical bars fill in proportion to their
                    // limits.
                    float pSliderValue_1 = (float)val_1 / (float)max_1;
                    float pSliderValue_1r = (float)val_1r / (float)max_1;
                    float pSliderValue_2 = (float)val_2 / (float)max_2;
                    float pSliderValue_2r = (float)val_2r / (float)max_2;
                    // Reload time is inverted, so a shorter reload gives a longer bar: a reload of
                    // 3000 against a limit of 10000 gives 1 - 0.3 = 0.7. Its displayed number
                    // stays the raw value.
                    float pSliderValue_3 = 1 - ((float)val_3 / (float)max_3);
                    float pSliderValue_3r = 1 - ((float)val_3r / (float)max_3);
                    float pSliderValue_4 = (float)val_4 / (float)max_4;
                    float pSliderValue_4r = (float)val_4r / (float)max_4;
                    OSliderValues.Add(pSliderValue_1);
                    OSliderValues.Add(pSliderValue_1r);
                    OSliderValues.Add(pSliderValue_2);
                    OSliderValues.Add(pSliderValue_2r);
                    OSliderValues.Add(pSliderValue_3);
                    OSliderValues.Add(pSliderValue_3r);
                    OSliderValues.Add(pSliderValue_4);
                    OSliderValues.Add(pSliderValue_4r);

                    OValues.Add(val_1);
                    OValues.Add(val_1r);
                    OValues.Add(val_2);
                    OValues.Add(val_2r);
                    OValues.Add(val_3);
                    OValues.Add(val_3r);
                    OValues.Add(val_4);
                    OValues.Add(val_4r);
                    break;
                }
            case TankEquipType.turret:
                {
                    val_1 = pTankequipCfg.aimmingtime;
                    val_2 = pTankequipCfg.turrettraversespeed;
                    val_3 = pTankequipCfg.minaim;
                    val_4 = pTankequipCfg.viewrange;
                    val_1r = realTankequipCfg.aimmingtime;
                    val_2r = realTankequipCfg.turrettraversespeed;
                    val_3r = realTankequipCfg.minaim;
                    val_4r = realTankequipCfg.viewrange;

                    // 上限值
                    max_1 = Singleton<GameDataCenter>.Instance.AttrLimits["aimmingtime"];
                    max_2 = Singleton<GameDataCenter>.Instance.AttrLimits["turrettraversespeed"];
                    max_3 = Singleton<GameDataCenter>.Instance.AttrLimits["minaim"];
                    max_4 = Singleton<GameDataCenter>.Instance.AttrLimits["viewrange"];
                    // Turret aiming time is inverted like reload time, so a faster aim fills more
                    // of the bar.
                    float pSliderValue_1 = 1 - ((float)val_1 / (float)max_1);
                    float pSliderValue_1r = 1 - ((float)val_1r / (float)max_1);
                    float pSliderValue_2 = (float)val_2 / (float)max_2;
                    float pSliderValue_2r = (float)val_2r / (float)max_2;
                    // Minimum aim is also inverted, while traverse speed and view range stay
                    // direct ratios.
                    float pSliderValue_3 = 1 - ((float)val_3 / (float)max_3);
                    float pSliderValue_3r = 1 - ((float)val_3r / (float)max_3);
                    float pSliderValue_4 = (float)val_4 / (float)max_4;
                    float pSliderValue_4r = (float)val_4r / (float)max_4;
                    OSliderValues.Add(pSliderValue_1);
                    OSliderValues.Add(pSliderValue_1r);
                    OSliderValues.Add(pSliderValue_2);
                    OSliderValues.Add(pSliderValue_2r);
                    OSliderValues.Add(pSliderValue_3);
                    OSliderValues.Add(pSliderValue_3r);
                    OSliderValues.Add(pSliderValue_4);
                    OSliderValues.Add(pSliderValue_4r);

                    OValues.Add(val_1);
                    OValues.Add(val_1r);
                    OValues.Add(val_2);
                    OValues.Add(val_2r);
                    OValues.Add(val_3);
                    OValues.Add(val_3r);
                    OValues.Add(val_4);
                    OValues.Add(val_4r);
                    break;
                }
            case TankEquipType.armor:
                {
                    val_1 = pTankequipCfg.hp;
                    val_2 = pTankequipCfg.armor;
                    val_3 = pTankequipCfg.resist;
                    val_4 = pTankequipCfg.ricochet;
                    val_1r = realTankequipCfg.hp;
                    val_2r = realTankequipCfg.armor;
                    val_3r = realTankequipCfg.resist;
                    val_4r = realTankequipCfg.ricochet;

                    // 上限值
                    max_1 = Singleton<GameDataCenter>.Instance.AttrLimits["hp"];
                    max_2 = Singleton<GameDataCenter>.Instance.AttrLimits["armor"];
                    max_3 = Singleton<GameDataCenter>.Instance.AttrLimits["resist"];
                    max_4 = Singleton<GameDataCenter>.Instance.AttrLimits["ricochet"];
                    // All four armor ratios are direct: a value equal to its limit gives 1.
                    float pSliderValue_1 = (float)val_1 / (float)max_1;
                    float pSliderValue_1r = (float)val_1r / (float)max_1;
                    float pSliderValue_2 = (float)val_2 / (float)max_2;
                    float pSliderValue_2r = (float)val_2r / (float)max_2;
                    float pSliderValue_3 = (float)val_3 / (float)max_3;
                    float pSliderValue_3r = (float)val_3r / (float)max_3;
                    float pSliderValue_4 = (float)val_4 / (float)max_4;
                    float pSliderValue_4r = (float)val_4r / (float)max_4;
                    OSliderValues.Add(pSliderValue_1);
                    OSliderValues.Add(pSliderValue_1r);
                    OSliderValues.Add(pSliderValue_2);
                    OSliderValues.Add(pSliderValue_2r);
                    OSliderValues.Add(pSliderValue_3);
                    OSliderValues.Add(pSliderValue_3r);
                    OSliderValues.Add(pSliderValue_4);
                    OSliderValues.Add(pSliderValue_4r);

                    OValues.Add(val_1);
                    OValues.Add(val_1r);
                    OValues.Add(val_2);
                    OValues.Add(val_2r);
                    OValues.Add(val_3);
                    OValues.Add(val_3r);
                    OValues.Add(val_4);
                    OValues.Add(val_4r);
                    break;
                }
            case TankEquipType.track:
                {
                    val_1 = pTankequipCfg.speed;
                    val_2 = pTankequipCfg.traversespeed;
                    val_3 = pTankequipCfg.maxload;
                    val_4 = pTankequipCfg.offroad;
                    val_1r = realTankequipCfg.speed;
                    val_2r = realTankequipCfg.traversespeed;
                    val_3r = realTankequipCfg.maxload;
                    val_4r = realTankequipCfg.offroad;

                    // 上限值
                    max_1 = Singleton<GameDataCenter>.Instance.AttrLimits["speed"];
                    max_2 = Singleton<GameDataCenter>.Instance.AttrLimits["traversespeed"];
                    max_3 = Singleton<GameDataCenter>.Instance.AttrLimits["maxload"];
                    max_4 = Singleton<GameDataCenter>.Instance.AttrLimits["offroad"];
                    // All four track ratios are direct and use the raw values, before the unit
                    // conversions applied to the displayed numbers below.
                    float pSliderValue_1 = (float)val_1 / (float)max_1;
                    float pSliderValue_1r = (float)val_1r / (float)max_1;
                    float pSliderValue_2 = (float)val_2 / (float)max_2;
                    float pSliderValue_2r = (float)val_2r / (float)max_2;
                    float pSliderValue_3 = (float)val_3 / (float)max_3;
                    float pSliderValue_3r = (float)val_3r / (float)max_3;
                    float pSliderValue_4 = (float)val_4 / (float)max_4;
                    float pSliderValue_4r = (float)val_4r / (float)max_4;
                    OSliderValues.Add(pSliderValue_1);
                    OSliderValues.Add(pSliderValue_1r);
                    OSliderValues.Add(pSliderValue_2);
                    OSliderValues.Add(pSliderValue_2r);
                    OSliderValues.Add(pSliderValue_3);
                    OSliderValues.Add(pSliderValue_3r);
                    OSliderValues.Add(pSliderValue_4);
                    OSliderValues.Add(pSliderValue_4r);

                    // Track speed is shown in km/h, truncated after multiplying by 3.6; for
                    // example, 10 m/s gives 36.
                    OValues.Add((int)(val_1 * 3.6));
                    OValues.Add((int)(val_1r * 3.6));
                    OValues.Add(val_2);
                    OValues.Add(val_2r);
                    // Max load is divided by 100 with integer division, which drops the remainder:
                    // 32050 gives 320. SetEquipDetail then multiplies by 0.1 for display.
                    OValues.Add(val_3 / 100);
                    OValues.Add(val_3r / 100);
                    OValues.Add(val_4);
                    OValues.Add(val_4r);
                    break;
                }
            case TankEquipType.engine:
                {
                    val_1 = pTankequipCfg.power;
                    val_2 = pTankequipCfg.climbing;
                    val_3 = pTankequipCfg.backspeed;
                    val_4 = pTankequipCfg.controllability;
                    val_1r = realTankequipCfg.power;
                    val_2r = realTankequipCfg.climbing;
                    val_3r = realTankequipCfg.backspeed;
                    val_4r = realTankequipCfg.controllability;

                    // 上限值
                    max_1 = Singleton<GameDataCenter>.Instance.AttrLimits["power"];
                    max_2 = Singleton<GameDataCenter>.Instance.AttrLimits["climbing"];
                    max_3 = Singleton<GameDataCenter>.Instance.AttrLimits["backspeed"];
                    max_4 = Singleton<GameDataCenter>.Instance.AttrLimits["controllability"];
                    // All four engine ratios are direct, and the engine values are returned
                    // unconverted.
                    float pSliderValue_1 = (float)val_1 / (float)max_1;
                    float pSliderValue_1r = (float)val_1r / (float)max_1;
                    float pSliderValue_2 = (float)val_2 / (float)max_2;
                    float pSliderValue_2r = (float)val_2r / (float)max_2;
                    float pSliderValue_3 = (float)val_3 / (float)max_3;
                    float pSliderValue_3r = (float)val_3r / (float)max_3;
                    float pSliderValue_4 = (float)val_4 / (float)max_4;
                    float pSliderValue_4r = (float)val_4r / (float)max_4;
                    OSliderValues.Add(pSliderValue_1);
                    OSliderValues.Add(pSliderValue_1r);
                    OSliderValues.Add(pSliderValue_2);
                    OSliderValues.Add(pSliderValue_2r);
                    OSliderValues.Add(pSliderValue_3);
                    OSliderValues.Add(pSliderValue_3r);
                    OSliderValues.Add(pSliderValue_4);
                    OSliderValues.Add(pSliderValue_4r);

                    OValues.Add(val_1);
                    OValues.Add(val_1r);
                    OValues.Add(val_2);
                    OValues.Add(val_2r);
                    OValues.Add(val_3);
                    OValues.Add(val_3r);
                    OValues.Add(val_4);
                    OValues.Add(val_4r);
                    break;
                }
            // An unknown equipment type only logs and leaves both output lists empty.
            default:
                {
                    LogManager.LogError("===> Can Not Find The TankType");
                    break;
                }
        }
    }

}
