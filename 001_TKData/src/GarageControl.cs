/*
 * Drives the garage screen: it shows the default tank's name, summed part stats and stars, swaps
 * the 3D showcase model when a tank entry is clicked, and runs a guide panel that suggests one
 * next action. CheckTipList rebuilds m_TipLists from expedition, lottery, task, currency,
 * equipment, chip, PVP and event-config data. ShowGuideMessage then picks one tip and stores it in
 * m_tipId, which OnButtonGoGuideClick uses to open the matching screen. The tip scan runs on Init,
 * on the RefreshGuide message and on every m_timers tick, and the timer lives between Init and
 * Deinit. Stats are redrawn through RefreshUI and through observers on user tanks and the account,
 * which OnEnable registers and OnDisable removes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TKBaseValue;
using TKData;
using TKMsg;

public class GarageControl : GameUIControlBase
{
    private UILabel m_TankName;

    private UILabel m_Atk;
    private UILabel m_Def;
    private UILabel m_HP;
    private UILabel m_Spd;

    private UISprite m_Star1;
    private UISprite m_Star2;
    private UISprite m_Star3;
    private UISprite m_Star4;
    private UISprite m_Star5;
    private UISprite m_Star6;

    private UnityEngine.GameObject m_GuideMessage;
    private UILabel m_GuideTitle;
    private UISprite m_GuideIcon;
    private UnityEngine.GameObject m_GuideWarning;
    private UnityEngine.GameObject m_Btn_GoGuide;

    /// <summary>
    /// Star sprites in Star1 to Star6 order, filled in Awake; this list and the tank's star value
    /// are what LeeUtility.SetStar receives.
    /// </summary>
    List<UISprite> m_Stars = new List<UISprite>();
    /// <summary>
    /// Tip id currently shown in the guide panel, or -1 when none applies; OnButtonGoGuideClick
    /// switches on it, so it reflects the latest ShowGuideMessage.
    /// </summary>
    private int m_tipId;
    /// <summary>
    /// Tip ids whose conditions currently hold, rebuilt from empty on each CheckTipList; their
    /// order here does not matter because ShowGuideMessage ranks them by the config list.
    /// </summary>
    private List<int> m_TipLists = new List<int>();
    private GameObject m_tankModel;
    /// <summary>
    /// Unique index of the tank whose model is on display; -1 means none, so the next element click
    /// always builds a model.
    /// </summary>
    int m_localDefaultTankUniqueIdx = -1;
    UserTank m_UserTank;
    TKTimer m_timers;
    UserTank m_currentUserTank;

    /// <summary>
    /// Equipment slots in a fixed order; RefreshTankTip sums stats over only five parts and leaves
    /// loader out.
    /// </summary>
    public static TankEquipType[] EquipBtnsType = { TankEquipType.cannon, TankEquipType.turret, TankEquipType.engine, TankEquipType.track, TankEquipType.loader, TankEquipType.armor };

    protected override void Awake()
    {
        m_currentUserTank = null;
        // Widgets are looked up by child name under this transform, so these strings must match
        // the prefab hierarchy.
        m_TankName = QuickTool.FindChildRecursively(this.transform, "Label_m_TankName").gameObject.GetComponent<UILabel>();

        m_Atk = QuickTool.FindChildRecursively(this.transform, "Label_m_Atk").gameObject.GetComponent<UILabel>();
        m_Def = QuickTool.FindChildRecursively(this.transform, "Label_m_Def").gameObject.GetComponent<UILabel>();
        m_HP = QuickTool.FindChildRecursively(this.transform, "Label_m_HP").gameObject.GetComponent<UILabel>();
        m_Spd = QuickTool.FindChildRecursively(this.transform, "Label_m_Spd").gameObject.GetComponent<UILabel>();

        m_Star1 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star1").gameObject.GetComponent<UISprite>();
        m_Star2 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star2").gameObject.GetComponent<UISprite>();
        m_Star3 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star3").gameObject.GetComponent<UISprite>();
        m_Star4 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star4").gameObject.GetComponent<UISprite>();
        m_Star5 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star5").gameObject.GetComponent<UISprite>();
        m_Star6 = QuickTool.FindChildRecursively(this.transform, "Sprite_m_Star6").gameObject.GetComponent<UISprite>();

        // The list order follows Star1 to Star6, and that is the order handed to SetStar.
        m_Stars.Add(m_Star1);
        m_Stars.Add(m_Star2);
        m_Stars.Add(m_Star3);
        m_Stars.Add(m_Star4);
        m_Stars.Add(m_Star5);
        m_Stars.Add(m_Star6);

        m_GuideMessage = QuickTool.FindChildRecursively(this.transform, "Panel_GuideMessage").gameObject;
        // Guide widgets are searched only under the guide panel, not the whole screen.
        m_GuideTitle = QuickTool.FindChildRecursively(m_GuideMessage.transform, "Label_m_GuideTitle").gameObject.GetComponent<UILabel>();
        m_GuideIcon = QuickTool.FindChildRecursively(m_GuideMessage.transform, "Texture_GuideIcon").gameObject.GetComponent<UISprite>();
        m_GuideWarning = QuickTool.FindChildRecursively(m_GuideMessage.transform, "Sprite_Warning").gameObject;
        m_Btn_GoGuide = QuickTool.FindChildRecursively(m_GuideMessage.transform, "Btn_GoGuide").gameObject;
        // Created here but not started; Init restarts it, so the guide refreshes on its own only
        // while the screen is initialised, calling UpdateGuide on each tick.
        m_timers = new TKTimer(true, 60, UpdateGuide);

        // Messages sent to this control by id: RefreshGuide reruns the tip scan, and
        // TankElement_Click forwards a tank entry's transform.
        m_msgHandler = new MsgHandler();

        m_msgHandler.RegisterAction((int)GarageControlEvent.RefreshGuide, OnRefreshGuide);
        m_msgHandler.RegisterAction((int)GarageControlEvent.TankElement_Click, MsgButtonTankElementClick);
        base.Awake();
    }

    public override void Init()
    {
        m_UserTank = LeeUtility.Instance.GetDefaultTank();
        MainUIControl.m_currentActiveUI = UIControlName.UI_Garage;
        base.Init();
        // The tank list panel is shown with the garage and hidden again in Deinit.
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_ContainerTanks);
        m_timers.Restart();
        // Runs the tip scan at once, so the guide panel does not wait for the first timer tick.
        CheckTipList();
    }

    public override void Deinit()
    {
        // Stopping the timer first keeps UpdateGuide from rescanning tips after the screen is torn
        // down.
        m_timers.Stop();
        GameUIControlManager.Instance.HideUI(UIControlName.UI_ContainerTanks);
        base.Deinit();
    }

    /// <summary>
    /// Refreshs the guide.
    /// </summary>
    /// <param name="pData">P data.</param>
    private void OnRefreshGuide(object[] pData)
    {
        CheckTipList();
    }

    /// <summary>
    /// Buttons the tank element click.
    /// </summary>
    /// <param name="pData">P data.</param>
    private void MsgButtonTankElementClick(object[] pData)
    {
        // pData[0] must be the clicked entry's Transform; any other type becomes null through 'as'
        // and fails when its name is read.
        OnButtonTankElementClick(pData[0] as Transform);
    }

    /// <summary>
    /// Checks the tip list.
    /// </summary>
    private void CheckTipList()
    {
        // Starting from empty lets tips whose condition no longer holds drop out.
        m_TipLists.Clear();

        //判断征战情况
        foreach (var item in GameDataCenter.Instance.ExpeditionList)
        {
            // One finished or failed expedition is enough; the Contains check keeps the id once,
            // however many expeditions match.
            if (item.status == ExpeditionStatus.Completed || item.status == ExpeditionStatus.Error)
            {
                if (!m_TipLists.Contains((int)TipListId.TL_ExpeditionCompleted))
                {
                    m_TipLists.Add((int)TipListId.TL_ExpeditionCompleted);
                }
            }
        }

        //判断抽奖情况
        var drawcfg = GameDataCenter.Instance.LotteryList.DataHandler.ValueIndex(1) as ShopCfg;
        // The lottery entry at index 1 counts as ready once the server time reaches its cdEndTime;
        // equal times count as ready.
        if (GameDataCenter.Instance.ServerTime.m_currentTimer >= drawcfg.cdEndTime)
        {
            if (!m_TipLists.Contains((int)TipListId.TL_PriceDraw))
            {
                m_TipLists.Add((int)TipListId.TL_PriceDraw);
            }
        }

        // Main tasks in Finished status give the completed-task tip and point the task screen at
        // Main through UITaskType.
        var mapTask = GameDataCenter.Instance.TaskList.DataHandler[TaskType.Main];
        //判断主线任务是否有奖励可领取
        bool isHaveTask = false;
        foreach (var item in mapTask.MapValue)
        {
            // Tutorial tasks are excluded even when finished.
            if (item.Value.TaskType != (int)TaskType.Tutorial && item.Value.Status == (int)TaskStatus.Finished)
            {
                if (!m_TipLists.Contains((int)TipListId.TL_TaskCompleted))
                {
                    m_TipLists.Add((int)TipListId.TL_TaskCompleted);
                    GameDataCenter.Instance.UIInternalCache.UITaskType = TaskType.Main;
                    isHaveTask = true;
                }
            }
        }

        var mapDailyTask = GameDataCenter.Instance.TaskList.DataHandler[TaskType.Daily];
        //判断每日任务是否有奖励可领取
        foreach (var item in mapDailyTask.MapValue)
        {
            // Daily tasks supply the completed-task tip only when no main task did, so a main
            // reward takes precedence and UITaskType stays Main.
            if (item.Value.TaskType != (int)TaskType.Tutorial && item.Value.Status == (int)TaskStatus.Finished)
            {
                if (!m_TipLists.Contains((int)TipListId.TL_TaskCompleted) && !isHaveTask)
                {
                    m_TipLists.Add((int)TipListId.TL_TaskCompleted);
                    GameDataCenter.Instance.UIInternalCache.UITaskType = TaskType.Daily;
                }
            }
        }

        //判断战役是否有建造任务可开始
        foreach (var item in mapDailyTask.MapValue)
        {
            // Any ongoing task of Daily type in the daily map raises the daily-task tip,
            // independent of the completed-task tip.
            if (item.Value.TaskType == (int)TaskType.Daily && item.Value.Status == (int)TaskStatus.Ongoing)
            {
                if (!m_TipLists.Contains((int)TipListId.TL_TaskDaily))
                {
                    m_TipLists.Add((int)TipListId.TL_TaskDaily);
                }
            }
        }

        //判断用户是否还有金币可以使用
        if ((GameDataCenter.Instance.UserAccountInfo.DataHandler.cash + GameDataCenter.Instance.UserAccountInfo.DataHandler.freecash) > 500)
        {
            // The threshold applies to cash and freecash together and is strict: 300 + 201 = 501
            // adds the tip, while 300 + 200 = 500 does not.
            if (!m_TipLists.Contains((int)TipListId.TL_DiamondDraw))
            {
                m_TipLists.Add((int)TipListId.TL_DiamondDraw);
            }
        }

        //驻守任务
        int idleCount = 0;
        for (int i = 0; i < GameDataCenter.Instance.ExpeditionList.Count; i++)
        {

            if (GameDataCenter.Instance.ExpeditionList[i].status == ExpeditionStatus.Idle)
            {
                idleCount++;
            }
        }

        //还有征程可以派遣
        if (idleCount < 2)
        {
            //没有派遣的征战任务
            if (!m_TipLists.Contains((int)TipListId.TL_ExpeditionStart))
            {
                //大于初始化坦克的数量
                if (GameDataCenter.Instance.UserTanks.DataHandler.Count > 2)
                {
                    // The start tip needs fewer than two idle expeditions and more than two owned
                    // tanks: 1 idle with 3 tanks adds it, while 2 idle or only 2 tanks do not.
                    m_TipLists.Add((int)TipListId.TL_ExpeditionStart);
                }
            }
        }

        //Notice:配件升级
        var userEquips = new List<int>(GameDataCenter.Instance.UserEquips.DataHandler.MapValue.Keys);
        // The key list is copied first, so the loop walks a fixed set of ids and fetches each
        // equip through GetValue.
        for (int i = 0; i < userEquips.Count; i++)
        {
            var uequip = GameDataCenter.Instance.UserEquips.GetValue(userEquips[i]);
            for (int j = 0; j < uequip.EquipCfg.matchtankids.Count; j++)
            {
                // Each check compares against the default tank's base model id, inittankid, not
                // its own id.
                var utank = LeeUtility.Instance.GetDefaultTank();
                // An equip qualifies when steel held exceeds five times its steelnum, it is below
                // its max level, and one of its matchtankids equals that inittankid; for example,
                // steelnum 100 needs steel above 500, so 501 qualifies and 500 does not.
                if (uequip.EquipCfg.steelnum * 5 < GameDataCenter.Instance.UserAccountInfo.DataHandler.steel
                    && uequip.EquipCfg.equiplv < uequip.EquipCfg.equiplvmax
                    && utank.tankcfg.inittankid == uequip.EquipCfg.matchtankids[j])
                {
                    if (!m_TipLists.Contains((int)TipListId.TL_PartUpgrade))
                    {
                        m_TipLists.Add((int)TipListId.TL_PartUpgrade);
                    }
                }
            }
        }

        //Notice:配件合成
        foreach (var item in GameDataCenter.Instance.UserChips.DataHandler.MapValue)
        {
            int tmpChipId = item.Value.chipid;
            // The owned count reaches what the chip's config needs to build its part; chips that
            // build nothing (buildNum 0) give no tip.
            if (item.Value.chipCfg.buildNum > 0 && item.Value.num >= GameDataCenter.Instance.ChipCfg[tmpChipId].buildNum)
            {
                if (!m_TipLists.Contains((int)TipListId.TL_PartCompose))
                {
                    m_TipLists.Add((int)TipListId.TL_PartCompose);
                }
            }
        }

        //每日领奖
        TKData.UserTask pDailyReward = mapDailyTask.GetValue(10002);
        // Gas, shell and steel must each be strictly above half their cap for the current level,
        // with integer division (maxgas 101 gives 50, so gas 51 passes). The daily task keyed
        // 10002 must also have FinishNum below 10.
        if ((GameDataCenter.Instance.UserAccountInfo.DataHandler.gas > GameDataCenter.Instance.UserexpCfgList[GameDataCenter.Instance.UserAccountInfo.DataHandler.level].maxgas / 2)
            &&
            (GameDataCenter.Instance.UserAccountInfo.DataHandler.shell > GameDataCenter.Instance.UserexpCfgList[GameDataCenter.Instance.UserAccountInfo.DataHandler.level].maxshell / 2)
            &&
            (GameDataCenter.Instance.UserAccountInfo.DataHandler.steel > GameDataCenter.Instance.UserexpCfgList[GameDataCenter.Instance.UserAccountInfo.DataHandler.level].maxsteel / 2)
            &&
            (pDailyReward.FinishNum < 10))
        {
            if (!m_TipLists.Contains((int)TipListId.TL_TaskStart))
            {
                m_TipLists.Add((int)TipListId.TL_TaskStart);
            }

        }

        //每日PVP
        TKData.UserTask pDailyPVP = mapDailyTask.GetValue(10001);
        // Whole minutes since 1970 (UTC), as PVPStatisticsControl stores the PVP end time.
        int minutes = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMinutes;

        // Minutes elapsed since the stored PVP end; anything below 10 counts, including negative
        // values when the stamp lies ahead. With the end at minute 1000, minute 1009 gives 9 and
        // adds the tip, while 1010 gives 10 and does not.
        int timespan = minutes - GameDataCenter.Instance.PVPEndTimeStamp;

        if (timespan < 10)
        {
            // Also requires the daily task keyed 10001 to have FinishNum below 5.
            if ((pDailyPVP.FinishNum < 5))
            {
                if (!m_TipLists.Contains((int)TipListId.TL_PvpStart))
                {
                    m_TipLists.Add((int)TipListId.TL_PvpStart);
                }
            }
        }

        #region Notice:活动
        // The epoch is converted to local time, so dtResult below is in local time as well.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies by 10,000,000, the number of TimeSpan ticks per second,
        // so m_currentTimer is read as seconds: 100 becomes 1,000,000,000 ticks, which is 100 s.
        long lTime = long.Parse(GameDataCenter.Instance.ServerTime.m_currentTimer + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dtResult = dtStart.Add(toNow);

        // Event tips are considered only when a config row with their id exists.
        var cfg = GameDataCenter.Instance.TipListCfgList.Find(a => a.tiplistid == (int)TipListId.TL_Timer0);

        //双倍经验
        if (cfg != null)
        {
            // time0 and time1 are parsed with DateTime.Parse in the current culture; a string it
            // cannot read throws FormatException, which ends the scan before ShowGuideMessage
            // runs.
            DateTime startTime = DateTime.Parse(cfg.time0);
            DateTime endTime = DateTime.Parse(cfg.time1);

            // The window is inclusive at both ends.
            if (dtResult <= endTime && dtResult >= startTime)
            {
                // Added without a Contains check; the list was cleared at the start, and this id
                // is added at most once here.
                m_TipLists.Add((int)TipListId.TL_Timer0);
            }
        }

        //双倍掉落
        cfg = GameDataCenter.Instance.TipListCfgList.Find(a => a.tiplistid == (int)TipListId.TL_Timer1);
        if (cfg != null)
        {
            DateTime startTime = DateTime.Parse(cfg.time0);
            DateTime endTime = DateTime.Parse(cfg.time1);

            if (dtResult <= endTime && dtResult >= startTime)
            {
                m_TipLists.Add((int)TipListId.TL_Timer1);
            }
        }

        //上线之后更新的哦
        cfg = GameDataCenter.Instance.TipListCfgList.Find(a => a.tiplistid == (int)TipListId.TL_Tip1);

        // These notice tips need only their config row; no time or game condition applies.
        if (cfg != null)
        {
            m_TipLists.Add((int)TipListId.TL_Tip1);
        }

        //感谢留下的评分
        cfg = GameDataCenter.Instance.TipListCfgList.Find(a => a.tiplistid == (int)TipListId.TL_Tip2);

        if (cfg != null)
        {
            m_TipLists.Add((int)TipListId.TL_Tip2);
        }

        //感谢参与公测
        cfg = GameDataCenter.Instance.TipListCfgList.Find(a => a.tiplistid == (int)TipListId.TL_Tip3);

        if (cfg != null)
        {
            m_TipLists.Add((int)TipListId.TL_Tip3);
        }
        #endregion

        // Display happens last, after every condition has been evaluated.
        ShowGuideMessage();
    }

    /// <summary>
    /// Shows the guide message.
    /// </summary>
    private void ShowGuideMessage()
    {
        // Walks TipListCfgList in config order and collects entries whose id is in m_TipLists,
        // taking the priority of the first such entry. Entries sharing that priority become
        // candidates, and one is picked at random; for example, matches with priorities 3, 1, 3
        // give prio 3 and a pick between the first and third.
        m_tipId = -1;
        string tipName = string.Empty;
        string icon = string.Empty;
        int isGoto = 0;
        int prio = -1;

        List<TipListCfg> toShowList = new List<TipListCfg>();
        for (int i = 0; i < GameDataCenter.Instance.TipListCfgList.Count; i++)
        {
            TKData.TipListCfg cfg = GameDataCenter.Instance.TipListCfgList[i];

            if (m_TipLists.Contains(cfg.tiplistid))
            {
                toShowList.Add(cfg);
                if (m_tipId == -1)
                {
                    m_tipId = cfg.tiplistid;
                    prio = cfg.priority;
                }
            }
        }

        // When no tip applies, the panel is hidden and m_tipId stays -1, which matches no case in
        // OnButtonGoGuideClick.
        if (m_tipId == -1)
        {
            m_GuideMessage.SetActive(false);
            return;
        }

        List<TipListCfg> quickList = new List<TipListCfg>();
        for (int i = 0; i < toShowList.Count; i++)
        {
            if (toShowList[i].priority == prio)
            {
                quickList.Add(toShowList[i]);
            }
        }

        if (quickList.Count > 1)
        {
            // Random.Range with int arguments excludes the upper bound, giving 0 to Count - 1.
            int idx = UnityEngine.Random.Range(0, quickList.Count);
            if (idx >= quickList.Count)
            {
                idx = 0;
            }

            m_tipId = quickList[idx].tiplistid;
            tipName = quickList[idx].tipname;
            icon = quickList[idx].tipurl;
            isGoto = quickList[idx].isgoto;
        }
        else if (quickList.Count == 1)
        {
            m_tipId = quickList[0].tiplistid;
            tipName = quickList[0].tipname;
            icon = quickList[0].tipurl;
            isGoto = quickList[0].isgoto;
        }
        else
        {
            // quickList always holds at least the entry that set prio, so the loop above never
            // leads here.
            LogManager.LogError("This can't trigger.");
            return;
        }

        // Switching the panel off and then on makes its disable and enable run again even if it
        // was already visible, so enable-time behaviour repeats on each refresh.
        m_GuideMessage.SetActive(false);
        m_GuideMessage.SetActive(true);
        m_GuideTitle.text = tipName;
        m_GuideIcon.spriteName = icon;
        m_GuideWarning.SetActive(true);

        // An isgoto above zero shows the button served by OnButtonGoGuideClick; zero or below
        // hides it.
        if (isGoto > 0)
        {
            m_Btn_GoGuide.SetActive(true);
        }
        else
        {
            m_Btn_GoGuide.SetActive(false);
        }
    }

    /// <summary>
    /// Raises the button go guide click event.
    /// </summary>
    public void OnButtonGoGuideClick()
    {
        // Routes by the tip last chosen in ShowGuideMessage; TL_Timer0, TL_Timer1 and TL_Tip1 to
        // TL_Tip3 have no case, so clicking on them does nothing.
        switch ((TipListId)m_tipId)
        {
            case TipListId.TL_ExpeditionCompleted:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_Challenge);
                    break;
                }
            case TipListId.TL_ExpeditionStart:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_Challenge);
                    break;
                }
            case TipListId.TL_PriceDraw:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_PartsDevelop);
                    // Both lottery tips open the parts screen and then send it PartLottery.
                    GameUIControlManager.Instance.ProcessMsg((int)UIControlID.UI_PartsDevelop, (int)PartsDevelopmentEvent.PartLottery);
                    break;
                }
            case TipListId.TL_DiamondDraw:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_PartsDevelop);
                    GameUIControlManager.Instance.ProcessMsg((int)UIControlID.UI_PartsDevelop, (int)PartsDevelopmentEvent.PartLottery);
                    break;
                }
            case TipListId.TL_TaskCompleted:
                {
                    // Sets Main regardless of which UITaskType CheckTipList cached, and uses
                    // ShowUI rather than PushUI.
                    GameDataCenter.Instance.UIInternalCache.UITaskType = TaskType.Main;
                    GameUIControlManager.Instance.ShowUI(UIControlName.UI_Task);
                    break;
                }
            case TipListId.TL_TaskDaily:
                {
                    GameDataCenter.Instance.UIInternalCache.UITaskType = TaskType.Daily;
                    GameUIControlManager.Instance.ShowUI(UIControlName.UI_Task);
                    break;
                }
            case TipListId.TL_PartUpgrade:
                {
                    // Reruns the upgrade match from CheckTipList against current data and opens
                    // the mod screen for the first equip found, passing its equiptype; if nothing
                    // matches any more, the case only breaks out.
                    var userEquips = new List<int>(GameDataCenter.Instance.UserEquips.DataHandler.MapValue.Keys);
                    for (int i = 0; i < userEquips.Count; i++)
                    {
                        var uequip = GameDataCenter.Instance.UserEquips.GetValue(userEquips[i]);
                        for (int j = 0; j < uequip.EquipCfg.matchtankids.Count; j++)
                        {
                            // The same match as CheckTipList, on the default tank's base model.
                            var utank = LeeUtility.Instance.GetDefaultTank();
                            if (uequip.EquipCfg.steelnum * 5 < GameDataCenter.Instance.UserAccountInfo.DataHandler.steel
                                && uequip.EquipCfg.equiplv < uequip.EquipCfg.equiplvmax
                                && utank.tankcfg.inittankid == uequip.EquipCfg.matchtankids[j])
                            {
                                GameUIControlManager.Instance.PushUI(UIControlName.UI_TankMod);
                                GameUIControlManager.Instance.ProcessMsg((int)UIControlID.UI_TankMod, (int)TankModELEvent.RefreshWithEquipType, uequip.EquipCfg.equiptype);
                                // Returning at the first match means only one screen is pushed.
                                return;
                            }
                        }
                    }

                    break;
                }
            case TipListId.TL_PartCompose:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_PartsDevelop);
                    GameUIControlManager.Instance.ProcessMsg((int)UIControlID.UI_PartsDevelop, (int)PartsDevelopmentEvent.PartCombine);
                    break;
                }
            case TipListId.TL_TaskStart:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_Campaign);
                    break;
                }
            case TipListId.TL_PvpStart:
                {
                    GameUIControlManager.Instance.PushUI(UIControlName.UI_PvPSection);
                    break;
                }
        }
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    protected override void OnEnable()
    {
        // Each registration here is undone in OnDisable. The EnhanceTank response and the account
        // observer only call SetDirty, while the tank observer redraws the stats at once.
        GameHttpResponseManger.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.EnhanceTank, OnResponse_RefreshUI);
        // Reset so the first tank element click after enabling always rebuilds the model, even for
        // the same tank.
        m_localDefaultTankUniqueIdx = -1;
        GameDataCenter.Instance.UserTanks.AddObserve(UpdateTankTips);
        GameDataCenter.Instance.UserAccountInfo.AddObserve(updateCurrent);
        base.OnEnable();
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    protected override void OnDisable()
    {
        GameHttpResponseManger.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.EnhanceTank, OnResponse_RefreshUI);
        GameDataCenter.Instance.UserTanks.RemoveObserve(UpdateTankTips);
        GameDataCenter.Instance.UserAccountInfo.RemoveObserve(updateCurrent);
        base.OnDisable();
    }

    /// <summary>
    /// Updates the current.
    /// </summary>
    /// <param name="newValue">New value.</param>
    /// <param name="oldValue">Old value.</param>
    private void updateCurrent(UserAccount newValue, UserAccount oldValue)
    {
        SetDirty();
    }
    #region 请求
    public override void AddResponse()
    {
        GameHttpResponseManger.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.Enhance, EnhanceResponse);
    }

    public override void RemoveResponse()
    {
        GameHttpResponseManger.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.Enhance, EnhanceResponse);
    }
    #endregion
    /// <summary>
    /// Enhance a response.
    /// </summary>
    /// <param name="data">Data.</param>
    private void EnhanceResponse(LitJson.JsonData data)
    {
    }


    /// <summary>
    /// Raises the button tank element click event.
    /// </summary>
    /// <param name="buttonTrans">Button trans.</param>
    public void OnButtonTankElementClick(Transform buttonTrans)
    {
        // The entry's GameObject name is the tank's unique index as text; it is cached before
        // parsing, and Convert.ToInt32 throws on a non-numeric name.
        GameDataCenter.Instance.UIInternalCache.LastTankIdxName = buttonTrans.name;
        int selectedUniqueIdx = Convert.ToInt32(buttonTrans.name);

        // Clicking the tank already on display does nothing.
        if (selectedUniqueIdx == m_localDefaultTankUniqueIdx)
            return;

        m_localDefaultTankUniqueIdx = selectedUniqueIdx;
        MapArray<int, TankCfg> tankCfgList = GameDataCenter.Instance.TankCfglist;

        m_currentUserTank = GameDataCenter.Instance.UserTanks.DataHandler.GetValue(m_localDefaultTankUniqueIdx);
        // The model comes from the clicked tank's config, looked up by its tankid.
        TankCfg tankCfg = tankCfgList.GetValue(m_currentUserTank.tankid);

        if (m_tankModel != null)
        {
            // DestroyImmediate removes the old model in this frame, before the new one is attached
            // under the model root.
            DestroyImmediate(m_tankModel);
        }

        m_tankModel = Arsenal.Instance.ProduceTank(tankCfg.tankurl);

        // The unit component on the produced model is disabled before the model is handed to the
        // garage scene.
        m_tankModel.GetComponent<EasyUnitRPG>().enabled = false;

        MonoSingleton<GarageSceneControl>.Instance.m_TankModel = m_tankModel;

        var turretID = GameDataCenter.Instance.TankequipCfglist.GetValue(m_currentUserTank.turret_equipid).resourceid;
        var cannonID = GameDataCenter.Instance.TankequipCfglist.GetValue(m_currentUserTank.cannon_equipid).resourceid;

        // A resource id of "0" is passed as null for that part.
        m_tankModel.GetComponent<EasyUnitRPG>().ModifyTank(turretID == "0" ? null : turretID, cannonID == "0" ? null : cannonID);

        QuickTool.AttachParent(m_tankModel.transform, MonoSingleton<GarageSceneControl>.Instance.m_modelRoot);

        // The server request goes out only when the clicked tank differs from the account's
        // default, so reselecting the current default sends nothing.
        if (m_currentUserTank.uniqueTankID != GameDataCenter.Instance.UserAccountInfo.DataHandler.DefaultTankUniqueID)
            TKMsgManager.MsgHandler.ClientReq_SetDefaultTank(m_currentUserTank.uniqueTankID);

        SetDirty();
    }


    /// <summary>
    /// Updates the tank tips.
    /// </summary>
    /// <param name="newValue">New value.</param>
    /// <param name="oldValue">Old value.</param>
    void UpdateTankTips(MapArray<int, UserTank> newValue, MapArray<int, UserTank> oldValue)
    {
        // Runs on any change to the user tank map and redraws the stats right away rather than
        // through SetDirty.
        RefreshTankTip();
    }


    /// <summary>
    /// Raises the buttt battle click event.
    /// </summary>
    public void OnButttonBattleClick()
    {
        GameUIControlManager.Instance.HideUI(UIControlName.UI_MainUI);
        // Both the battle and versus buttons set the next battle section to maxsectionid before
        // leaving the garage.
        GameDataCenter.Instance.CurrentSection.NextBattleSectionId = GameDataCenter.Instance.CurrentSection.maxsectionid;
        UIHideSelf();
        GameUIControlManager.Instance.PushUI(UIControlName.UI_Campaign);
    }

    /// <summary>
    /// Raises the buttt versus click event.
    /// </summary>
    public void OnButttonVersusClick()
    {
        GameUIControlManager.Instance.HideUI(UIControlName.UI_MainUI);
        GameDataCenter.Instance.CurrentSection.NextBattleSectionId = GameDataCenter.Instance.CurrentSection.maxsectionid;
        UIHideSelf();
        GameUIControlManager.Instance.PushUI(UIControlName.UI_PvPSection);
    }

    /// <summary>
    /// Changes the button flip.
    /// </summary>
    /// <param name="btn">Button.</param>
    public void changeBtnFlip(GameObject btn)
    {
        // Toggles between vertical and horizontal flip; any other flip state becomes Vertically.
        if (btn.GetComponent<UISprite>().flip == UIBasicSprite.Flip.Vertically)
        {
            btn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
        }
        else
        {
            btn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Vertically;
        }
    }

    /// <summary>
    /// Raises the button equipment upgrade click event.
    /// </summary>
    /// <param name="btnTransform">Button transform.</param>
    public void OnButtonEquipmentUpgradeClick(Transform btnTransform)
    {

    }

    /// <summary>
    /// Raises the button tank upgrade click event.
    /// </summary>
    public void OnButtonTankUpgradeClick()
    {

    }



    /// <summary>
    /// Refreshs the user interface.
    /// </summary>
    protected override void RefreshUI()
    {
        // Takes the tank by the account's DefaultTankUniqueID, which an element click may already
        // have asked the server to change.
        m_currentUserTank = GameDataCenter.Instance.UserTanks.DataHandler.GetValue(GameDataCenter.Instance.UserAccountInfo.DataHandler.DefaultTankUniqueID);

        //刷新提示
        RefreshTankTip();

        base.RefreshUI();
    }

    /// <summary>
    /// Refreshs the tank tip.
    /// </summary>
    public void RefreshTankTip()
    {
        // Reads the default tank fresh each time; when there is none, the labels keep their
        // previous text.
        m_UserTank = LeeUtility.Instance.GetDefaultTank();

        if (m_UserTank == null)
            return;

        m_TankName.text = m_UserTank.tankcfg.tankname;

        TankequipCfg cannonCfg = m_UserTank.cannon_equipcfg;
        TankequipCfg turretCfg = m_UserTank.turret_equipcfg;
        TankequipCfg armorCfg = m_UserTank.armor_equipcfg;
        TankequipCfg trackCfg = m_UserTank.track_equipcfg;
        TankequipCfg engineCfg = m_UserTank.engine_equipcfg;

        // Each part's stats come from GetRealLevelTankEquipCfg, which takes the tank config as
        // well as the part config.
        TankequipCfg tmp_cannonCfg = Common.GetRealLevelTankEquipCfg(cannonCfg, m_UserTank.tankcfg);
        TankequipCfg tmp_turretCfg = Common.GetRealLevelTankEquipCfg(turretCfg, m_UserTank.tankcfg);
        TankequipCfg tmp_armorCfg = Common.GetRealLevelTankEquipCfg(armorCfg, m_UserTank.tankcfg);
        TankequipCfg tmp_trackCfg = Common.GetRealLevelTankEquipCfg(trackCfg, m_UserTank.tankcfg);
        TankequipCfg tmp_engineCfg = Common.GetRealLevelTankEquipCfg(engineCfg, m_UserTank.tankcfg);

        // Each stat is the sum over cannon, turret, armor, track and engine; for example, damages
        // 10, 20, 0, 5 and 5 give atk 40.
        int atk = tmp_cannonCfg.damage + tmp_turretCfg.damage + tmp_armorCfg.damage + tmp_trackCfg.damage + tmp_engineCfg.damage;
        int def = tmp_cannonCfg.armor + tmp_turretCfg.armor + tmp_armorCfg.armor + tmp_trackCfg.armor + tmp_engineCfg.armor;
        int hp = tmp_cannonCfg.hp + tmp_turretCfg.hp + tmp_armorCfg.hp + tmp_trackCfg.hp + tmp_engineCfg.hp;
        int spd = tmp_cannonCfg.speed + tmp_turretCfg.speed + tmp_armorCfg.speed + tmp_trackCfg.speed + tmp_engineCfg.speed;

        m_Atk.text = atk.ToString();
        m_Def.text = def.ToString();
        m_HP.text = hp.ToString();
        // Speed is multiplied by 3.6 and truncated toward zero: 25 gives 90, and 27 gives 97 (from
        // 97.2).
        m_Spd.text = ((int)(spd * 3.6)).ToString();

        LeeUtility.Instance.SetStar(m_Stars, m_UserTank.star);
    }

    #region 回应
    private void OnResponse_RefreshUI(LitJson.JsonData data)
    {
        // A tank enhance response calls SetDirty instead of redrawing directly.
        SetDirty();
    }
    #endregion
    public void UpdateGuide()
    {

        // Each tick rescans every tip condition and may pick a different tip among equal
        // priorities.
        CheckTipList();

    }
}
