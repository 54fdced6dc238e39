/*
 * Drives the end-of-PVP results screen: it fills the two team panels with each player's kills and
 * deaths, shows the win or lose banner, and handles the honor progress bar and the post-battle
 * reward chests. Init sends a PVP reward request, and OnGetPVPReward stores the per-chest diamond
 * prices and honor gain, then calls SetDirty; RefreshUI redraws the rank bar through
 * RefreshReward. Chest clicks send box requests numbered m_rewardTime + 1, and OnGetRewardBox
 * advances that count and reveals the opened chest's item. Both response handlers are registered
 * in OnEnable and removed in OnDisable, so responses only reach the screen while it is enabled.
 */
using LitJson;
using System;
using System.Collections.Generic;
using TKData;
using UnityEngine;

public class PVPStatisticsControl : GameUIControlBase
{
    /// <summary>
    /// Rows collected in Awake in the child order of each panel's Grid; ShowInfo indexes them from
    /// 0.
    /// </summary>
    private List<GameObject> m_alleyTeam = new List<GameObject>();
    private List<GameObject> m_enemyTeam = new List<GameObject>();
    /// <summary>
    /// Rebuilt by ShowInfo so that index i is the row that shows end info i.
    /// </summary>
    private List<GameObject> m_infoList = new List<GameObject>();

    private GameObject m_win;
    private GameObject m_lose;

    private GameObject m_rewardRoot;
    private UILabel m_hornorAdd;
    private UISprite m_rankCur;
    private UISprite m_rankNext;
    private UILabel m_honorCur;
    private UILabel m_honorNext;
    private UISlider m_honorSlider;
    private GameObject m_freeChest;
    /// <summary>
    /// Count of chests opened on this screen, reset to 0 in Init and raised by one per box
    /// response; 0 means no chest has been opened yet.
    /// </summary>
    private int m_rewardTime = 0;
    private UIGrid m_boxGrid;
    /// <summary>
    /// Diamond prices from the response's box_cash field, indexed by m_rewardTime after it has been
    /// raised.
    /// </summary>
    private List<int> m_boxcashList;

    /// <summary>
    /// Chest whose reward request is pending; OnGetRewardBox writes the reward into this chest.
    /// </summary>
    private GameObject m_clickObj;
    /// <summary>
    /// Leave action queued by the back button; run and cleared by the next box response.
    /// </summary>
    private Action OnBackCallback;

    protected override void Awake()
    {
        // Both banners stay hidden until Init settles the battle result.
        m_win = QuickTool.FindChildRecursively(transform, "Sprite_Win").gameObject;
        m_win.SetActive(false);
        m_lose = QuickTool.FindChildRecursively(transform, "Sprite_Lose").gameObject;
        m_lose.SetActive(false);

        Transform container = QuickTool.FindChildRecursively(transform, "Container_AllayTeam");
        Transform grid = QuickTool.FindChildRecursively(container, "Grid");
        for (int i = 0; i < grid.childCount; i++)
        {
            m_alleyTeam.Add(grid.GetChild(i).gameObject);
        }

        container = QuickTool.FindChildRecursively(transform, "Container_EnemyTeam");
        grid = QuickTool.FindChildRecursively(container, "Grid");
        for (int i = 0; i < grid.childCount; i++)
        {
            m_enemyTeam.Add(grid.GetChild(i).gameObject);
        }

        m_rewardRoot = QuickTool.FindChildRecursively(transform, "Container_BattleReward").gameObject;

        m_hornorAdd = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Label_m_Honor").GetComponent<UILabel>();
        m_rankCur = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Sprite_RankCurrent").GetComponent<UISprite>();
        m_rankNext = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Sprite_RankNext").GetComponent<UISprite>();
        m_honorCur = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Label_HonorCur").GetComponent<UILabel>();
        m_honorNext = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Label_HonorNext").GetComponent<UILabel>();
        m_honorSlider = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Slider_Honor").GetComponent<UISlider>();
        m_freeChest = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Label_FreeChest").gameObject;
        m_boxGrid = QuickTool.FindChildRecursively(m_rewardRoot.transform, "Grid_RewardList").GetComponent<UIGrid>();
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetBoxReward, OnGetRewardBox);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetPVPReward, OnGetPVPReward);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.GetBoxReward, OnGetRewardBox);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.GetPVPReward, OnGetPVPReward);
    }

    protected override void RefreshUI()
    {
        base.RefreshUI();
        RefreshReward();
    }

    public override void Init()
    {
        // The end time in whole minutes since 1970 (UTC), the unit the garage's PVP tip compares.
        Singleton<GameDataCenter>.Instance.PVPEndTimeStamp = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMinutes;
        // Resetting the count makes the first click request box 1, and lets the back button know
        // that no chest has been opened.
        m_rewardTime = 0;
        // Diamond chests stay hidden until the first free chest has been opened.
        for (int i = 0; i < m_boxGrid.GetChildList().Count; i++)
        {
            QuickTool.FindChildRecursively(m_boxGrid.GetChild(i), "Container_DiamondChest").gameObject.SetActive(false);
        }
        // The reply arrives in OnGetPVPReward.
        TKMsg.TKMsgManager.MsgHandler.ClientReq_GetPVPReward();

        // A result is derived locally only when none was set. A draw (kills equal deaths) counts
        // as a loss. The banner shows the result however it was set.
        if (Singleton<GameDataCenter>.Instance.BattleResult == E_BattleResult.Invalid)
        {
            int kill = Singleton<BattleInfoManager>.Instance.Records[FightRecordType.Kill];
            int death = Singleton<BattleInfoManager>.Instance.Records[FightRecordType.Death];
            if (kill > death)
            {
                Singleton<GameDataCenter>.Instance.BattleResult = E_BattleResult.Win;
            }
            else
            {
                Singleton<GameDataCenter>.Instance.BattleResult = E_BattleResult.Lose;
            }
        }
        // A result other than Win or Lose leaves both banners hidden.
        m_win.SetActive(Singleton<GameDataCenter>.Instance.BattleResult == E_BattleResult.Win);
        m_lose.SetActive(Singleton<GameDataCenter>.Instance.BattleResult == E_BattleResult.Lose);
        ShowInfo();
        base.Init();
    }

    private void ShowInfo()
    {
        // Hide all
        for (int i = 0; i < m_alleyTeam.Count; i++)
        {
            m_alleyTeam[i].SetActive(false);
        }
        for (int i = 0; i < m_enemyTeam.Count; i++)
        {
            m_enemyTeam[i].SetActive(false);
        }

        // The local player's side takes the first half of the infos, so the panel it fills depends
        // on the player's unit type. With 6 infos, count is 3; for a Player, infos 0-2 go to alley
        // rows 0-2 and infos 3-5 go to enemy rows 0-2, and for an Enemy the panels swap.
        m_infoList.Clear();
        List<Mine.UserBattleEndInfo> infos = Singleton<GameDataCenter>.Instance.PVPBattleEndinfos;
        // Integer division; the info list is read as two equal halves, one per team.
        int count = infos.Count / 2;

        if (Singleton<PlayerControlManagerRPG>.Instance.m_player.m_unitType == UnitType.Player)
        {
            for (int i = 0; i < count; i++)
            {
                m_infoList.Add(m_alleyTeam[i]);
            }
            for (int i = 0; i < count; i++)
            {
                m_infoList.Add(m_enemyTeam[i]);
            }
        }
        else if (Singleton<PlayerControlManagerRPG>.Instance.m_player.m_unitType == UnitType.Enemy)
        {
            for (int i = 0; i < count; i++)
            {
                m_infoList.Add(m_enemyTeam[i]);
            }
            for (int i = 0; i < count; i++)
            {
                m_infoList.Add(m_alleyTeam[i]);
            }
        }

        // Row i gets info i, following the order built above.
        for (int i = 0; i < infos.Count; i++)
        {
            GameObject row = m_infoList[i];
            Mine.UserBattleEndInfo info = infos[i];

            QuickTool.FindChildRecursively(row.transform, "Label_m_Name").GetComponent<UILabel>().text = info.username;
            QuickTool.FindChildRecursively(row.transform, "Label_m_Tank").GetComponent<UILabel>().text = info.tankname;
            QuickTool.FindChildRecursively(row.transform, "Label_m_Kill").GetComponent<UILabel>().text = info.killtimes.ToString();
            QuickTool.FindChildRecursively(row.transform, "Label_m_Defeated").GetComponent<UILabel>().text = info.deadtimes.ToString();
            // The check mark appears only on the local player's row.
            QuickTool.FindChildRecursively(row.transform, "Sprite_CheckMark").gameObject.SetActive(Singleton<PVPMgr>.Instance.IsLocalPlayer(info.puid));
            row.SetActive(true);
        }
    }

    private void RefreshReward()
    {
        int curLevel = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.HonorLevel;
        m_rankCur.spriteName = Common.GetMilitaryRankUrl(curLevel);
        // Clamped to the last level, so at the top rank both icons are the same. With 10 configs
        // and curLevel 9, nextLevel is 9.
        int nextLevel = Mathf.Min(Singleton<GameDataCenter>.Instance.MilitaryCfgList.Count - 1, curLevel + 1);
        m_rankNext.spriteName = Common.GetMilitaryRankUrl(nextLevel);
        // The honor already spent on levels 1 through curLevel is subtracted to get progress
        // within the current level. Example: 350 total honor at level 2, where levels 1 and 2 cost
        // 100 and 150, leaves 100; if the next level needs 200, the labels read 100 and 200 and
        // the slider sits at 0.5.
        if (Singleton<GameDataCenter>.Instance.MilitaryCfgList.ContainsKey(nextLevel))
        {
            var cfg = Singleton<GameDataCenter>.Instance.MilitaryCfgList[nextLevel];
            int cur = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.honorpoint;
            for (int i = 1; i <= curLevel; i++)
            {
                cur -= Singleton<GameDataCenter>.Instance.MilitaryCfgList[i].honorpoint;
            }
            m_honorCur.text = cur.ToString();
            m_honorNext.text = cfg.honorpoint.ToString();
            m_honorSlider.value = (float)cur / (float)cfg.honorpoint;
        }
        else
        {
            // When no next-level config exists, the bar is shown full, with the current level's
            // cost on both labels.
            var cfg = Singleton<GameDataCenter>.Instance.MilitaryCfgList[curLevel];
            m_honorCur.text = cfg.honorpoint.ToString();
            m_honorNext.text = cfg.honorpoint.ToString();
            m_honorSlider.value = 1;
        }
    }

    public void OnButtonBackClick()
    {
        // If no chest has been opened, a chest at grid index 1, 2 or 3 is opened at random (the
        // int Range excludes 4), and the leave is queued until that box response arrives.
        // Otherwise the screen leaves at once.
        if (m_rewardTime == 0)
        {
            OnRewardBoxClick(m_boxGrid.GetChild(UnityEngine.Random.Range(1, 4)).gameObject);
            OnBackCallback = MonoSingleton<GameFlowManager>.Instance.LeaveBattle;
        }
        else
        {
            MonoSingleton<GameFlowManager>.Instance.LeaveBattle();
        }
    }

    public void OnRewardBoxClick(GameObject chest)
    {
        m_clickObj = chest;
        // Box numbers count up from 1: the first click requests 1 and the second requests 2.
        TKMsg.TKMsgManager.MsgHandler.ClientReq_GetBoxReward(m_rewardTime + 1);
    }

    private void OnGetRewardBox(object data)
    {
        // The count is raised before use, so after the first box it is 1 and m_boxcashList[1]
        // gives the price shown.
        m_rewardTime++;

        // For the first three boxes, the free-chest label is hidden and every chest's diamond
        // label is set to the price of the next box.
        if (m_rewardTime > 0 && m_rewardTime < 4)
        {
            m_freeChest.SetActive(false);
            for (int i = 0; i < m_boxGrid.GetChildList().Count; i++)
            {
                Transform diamondChest = QuickTool.FindChildRecursively(m_boxGrid.GetChild(i), "Container_DiamondChest");
                QuickTool.FindChildRecursively(diamondChest, "Label_m_Diamond").GetComponent<UILabel>().text = m_boxcashList[m_rewardTime].ToString();
                // Only on the first opening are the diamond-chest overlays shown, and only on the
                // chests that were not clicked.
                if (m_rewardTime == 1 && m_clickObj.transform != m_boxGrid.GetChild(i))
                {
                    diamondChest.gameObject.SetActive(true);
                }
            }
        }

        // The reward comes from the first entry of GameDataCenter's reward list; the data argument
        // is not read.
        UserReward reward = Singleton<GameDataCenter>.Instance.Reward.RewardList[0];
        QuickTool.FindChildRecursively(m_clickObj.transform, "Sprite_Chest").gameObject.SetActive(false);
        QuickTool.FindChildRecursively(m_clickObj.transform, "Container_Effect").gameObject.SetActive(true);
        Transform itemBg = QuickTool.FindChildRecursively(m_clickObj.transform, "Sprite_ItemBg");
        QuickTool.FindChildRecursively(itemBg, "Label_m_Number").GetComponent<UILabel>().text = reward.num.ToString();
        QuickTool.FindChildRecursively(itemBg, "Sprite_m_IconItem").GetComponent<UISprite>().spriteName = Common.IconURL(reward.type, reward.id);

        // Runs the queued leave once, then clears it so later boxes do not trigger it again.
        if (OnBackCallback != null)
        {
            OnBackCallback();
            OnBackCallback = null;
        }
    }

    private void OnGetPVPReward(object data)
    {
        JsonData jsonData = (JsonData) data;
        
        // Prices that OnGetRewardBox indexes by box count.
        m_boxcashList = TKDataParser.JsonToIntList(jsonData["box_cash"]);

        // The honor gain is taken from the first reward entry.
        m_hornorAdd.text = "+" + Singleton<GameDataCenter>.Instance.Reward.RewardList[0].num;
        SetDirty();
    }
}
