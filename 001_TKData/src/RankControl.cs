/*
 * Drives a leaderboard panel with three tabs (player level, combat power and collection), each
 * filled from a ranking list held by GameDataCenter. Awake looks up every widget once by child
 * name and tags the tab buttons with their RankType. OnEnable registers GetTopRankResponse for the
 * GetTopRank reply and OnDisable removes it. When the reply arrives, each tab's grid is rebuilt by
 * its list method, which clones row templates, marks one row as selected and then fills the detail
 * pane through the matching detail method. Row and tab clicks read the int stored on the clicked
 * object, and the logged-in player's uid decides which entry is the player's own.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using TKData;
using TKMsg;


/// <summary>
/// Every widget field is filled once in Awake and reused afterwards. Beyond those fields, the tabs
/// read only GameDataCenter's ranking lists and the current user's uid.
/// </summary>
public class RankControl : GameUIControlBase 
{

	#region  界面对象

	////////////////////////////////////////////////////// == 
	// 等级排行 
	////////////////////////////////////////////////////// 
	GameObject m_btnLevel;					// 按钮 (等级) 
	GameObject m_btnFight;					// 按钮 (战力) 
	GameObject m_btnCollect;					// 按钮 (收集) 

	/// <summary>
	/// ShowRank turns on the checkmark of the chosen tab together with its container and turns off
	/// the other two.
	/// </summary>
	GameObject m_selLvl;						// 选中标志
	GameObject m_selFight;
	GameObject m_selCollect;

	/// <summary>
	/// Root of the level tab. Its Container_Rank1/2/3 and Container_RankNormal children are cloned
	/// into m_LvlGrid by SetLevelList, and the labels below describe whichever entry is currently
	/// selected.
	/// </summary>
	GameObject m_LevelRank;					// 等级
    GameObject m_LvlNormal;					// 容器(普通条目) 
    GameObject m_LvlPlayer;					// 容器(玩家自己的条目) 
    GameObject m_Lvl1;						// 容器(名次1) 
    GameObject m_Lvl2;						// 容器(名次2) 
    GameObject m_Lvl3;						// 容器(名次3) 
    UIGrid m_LvlGrid;						// Grid 显示列表 
    UILabel m_LvlPlayerName;					// 已选中玩家名字 
    UILabel m_LvlPlayLvl;					// 已选中玩家等级 
    UILabel m_LvlRank;						// 已选中玩家名次 
    UILabel m_LvlCurRankTitle;				// 已选中玩家军衔标题 
    UISprite m_LvlCurRankIcon;				// 已选中玩家军衔图标 
    GameObject m_LvlBtnFriend;				// 按钮(添加好友) 

	////////////////////////////////////////////////////// == 
	// 战力排行 
	////////////////////////////////////////////////////// 
    GameObject m_FightRank;					// 战力 
    GameObject m_FightNormal;				// 容器(普通条目) 
    GameObject m_FightPlayer;				// 容器(玩家自己的条目) 
    GameObject m_Fight1;						// 容器(名次1) 
    GameObject m_Fight2;						// 容器(名次2) 
    GameObject m_Fight3;						// 容器(名次3) 
    UIGrid m_FightGrid;						// Grid 显示列表 
    UILabel m_FightPlayerName;				// 已选中玩家名字 
    UISprite m_TankIcon;						// 已选中坦克战力坦克图标 
    UISprite m_Nation;						// 已选中坦克战力国家图标 
    UILabel m_TankName;						// 已选中坦克战力坦克名称 
    UILabel m_TankFight;						// 已选中坦克战力值 
    /// <summary>
    /// A single star sprite, cloned once per star of the selected tank by SetFightDetail.
    /// </summary>
    GameObject m_StarItem;					// 容器(坦克星级) 
    UIGrid m_StarGrid;						// Grid 坦克星级图标 
    /// <summary>
    /// An equipment row, cloned five times (one per slot) by SetFightDetail into m_TankEquipGrid.
    /// </summary>
    GameObject m_TankEquipItem;				// 容器(坦克装备条目) 
    UIGrid m_TankEquipGrid;					// Grid 坦克装备 
    GameObject m_FightBtnFriend;				// 按钮(添加好友) 

	////////////////////////////////////////////////////// == 
	// 收集排行 
	////////////////////////////////////////////////////// 
	GameObject m_CollectRank;				// 收集 
	/// <summary>
	/// The collection tab is built the same way as the level tab, but its rows show a collection
	/// rate instead of only the level.
	/// </summary>
	GameObject m_CollectNormal;				// 容器(普通条目) 
	GameObject m_CollectPlayer;				// 容器(玩家自己的条目) 
	GameObject m_Collect1;					// 容器(名次1) 
	GameObject m_Collect2;					// 容器(名次2) 
	GameObject m_Collect3;					// 容器(名次3) 
	UIGrid m_CollectGrid;					// Grid 显示列表 
	UILabel m_CollectPlayerName;				// 已选中玩家名字 
	UILabel m_CollectRankDetail;				// 已选中玩家名次 
	UILabel m_CollectDetail;					// 已选中玩家收集值 
	UILabel m_CollectTech;					// 已选中玩家科技人数 
	GameObject m_CollectBtnFriend;			// 按钮(添加好友) 


	#endregion
	
	#region init 


	/// <summary>
	/// Each lookup walks the children by name, so every name used here must exist under the node
	/// that is searched.
	/// </summary>
	protected override void Awake() 
    { 
        //找到按钮  
        m_btnLevel = QuickTool.FindChildRecursively(transform, "Item1").gameObject;
        m_btnFight = QuickTool.FindChildRecursively(transform, "Item2").gameObject;
        m_btnCollect = QuickTool.FindChildRecursively(transform, "Item3").gameObject;
        // The checkmarks are searched under their own tab button because all three share the name
        // checkmark.
        m_selLvl = QuickTool.FindChildRecursively(m_btnLevel.transform, "checkmark").gameObject;
        m_selFight = QuickTool.FindChildRecursively(m_btnFight.transform, "checkmark").gameObject;
        m_selCollect = QuickTool.FindChildRecursively(m_btnCollect.transform, "checkmark").gameObject;


        //找到等级排行 
        m_LevelRank = QuickTool.FindChildRecursively(transform, "Container_LevelRank").gameObject;
        // The same child names (Container_RankNormal, Btn_Friend and so on) recur under each tab
        // container, so each tab's searches start from that tab's own root rather than from
        // transform.
        m_LvlNormal = QuickTool.FindChildRecursively(m_LevelRank.transform, "Container_RankNormal").gameObject;
        m_LvlPlayer = QuickTool.FindChildRecursively(m_LevelRank.transform, "Container_RankPlayer").gameObject;
        m_Lvl1 = QuickTool.FindChildRecursively(m_LevelRank.transform, "Container_Rank1").gameObject;
        m_Lvl2 = QuickTool.FindChildRecursively(m_LevelRank.transform, "Container_Rank2").gameObject;
        m_Lvl3 = QuickTool.FindChildRecursively(m_LevelRank.transform, "Container_Rank3").gameObject;
        m_LvlGrid = QuickTool.FindChildRecursively(m_LevelRank.transform, "Grid_RankNormal").GetComponent<UIGrid>();
        m_LvlPlayerName = QuickTool.FindChildRecursively(m_LevelRank.transform, "Label_m_PlayerNameDetail").GetComponent<UILabel>();
        m_LvlPlayLvl = QuickTool.FindChildRecursively(m_LevelRank.transform, "Label_m_LvDetail").GetComponent<UILabel>();
        m_LvlRank = QuickTool.FindChildRecursively(m_LevelRank.transform, "Label_m_RankDetail").GetComponent<UILabel>();
        m_LvlCurRankTitle = QuickTool.FindChildRecursively(m_LevelRank.transform, "Label_m_CurRankTitle").GetComponent<UILabel>();
        m_LvlCurRankIcon = QuickTool.FindChildRecursively(m_LevelRank.transform, "Sprite_m_CurRankIcon").GetComponent<UISprite>();
        m_LvlBtnFriend = QuickTool.FindChildRecursively(m_LevelRank.transform, "Btn_Friend").gameObject;

        //找到战力排行 
        m_FightRank = QuickTool.FindChildRecursively(transform, "Container_FightRank").gameObject;
        m_FightNormal = QuickTool.FindChildRecursively(m_FightRank.transform, "Container_RankNormal").gameObject;
        m_FightPlayer = QuickTool.FindChildRecursively(m_FightRank.transform, "Container_RankPlayer").gameObject;
        m_Fight1 = QuickTool.FindChildRecursively(m_FightRank.transform, "Container_Rank1").gameObject;
        m_Fight2 = QuickTool.FindChildRecursively(m_FightRank.transform, "Container_Rank2").gameObject;
        m_Fight3 = QuickTool.FindChildRecursively(m_FightRank.transform, "Container_Rank3").gameObject;
        m_FightGrid = QuickTool.FindChildRecursively(m_FightRank.transform, "Grid_RankNormal").GetComponent<UIGrid>();
        m_FightPlayerName = QuickTool.FindChildRecursively(m_FightRank.transform, "Label_m_PlayerNameDetail").GetComponent<UILabel>();
        m_TankIcon = QuickTool.FindChildRecursively(m_FightRank.transform, "Sprite_Icon").GetComponent<UISprite>();
        m_Nation = QuickTool.FindChildRecursively(m_FightRank.transform, "Sprite_m_Nation").GetComponent<UISprite>();
        m_TankName = QuickTool.FindChildRecursively(m_FightRank.transform, "Label_m_TankName").GetComponent<UILabel>();
        m_TankFight = QuickTool.FindChildRecursively(m_FightRank.transform, "Label_m_TankFight").GetComponent<UILabel>();
        m_StarItem = QuickTool.FindChildRecursively(m_FightRank.transform, "Sprite_Star").gameObject;
        m_StarGrid = QuickTool.FindChildRecursively(m_FightRank.transform, "Grid_Star").GetComponent<UIGrid>();
        m_TankEquipItem = QuickTool.FindChildRecursively(m_FightRank.transform, "Item").gameObject;
        m_TankEquipGrid = QuickTool.FindChildRecursively(m_FightRank.transform, "Grid_TankEquip").GetComponent<UIGrid>();
        m_FightBtnFriend = QuickTool.FindChildRecursively(m_FightRank.transform, "Btn_Friend").gameObject;

        //找到收集排行 
        m_CollectRank = QuickTool.FindChildRecursively(transform, "Container_CollectRank").gameObject;
        m_CollectNormal = QuickTool.FindChildRecursively(m_CollectRank.transform, "Container_RankNormal").gameObject;
        m_CollectPlayer = QuickTool.FindChildRecursively(m_CollectRank.transform, "Container_RankPlayer").gameObject;
        m_Collect1 = QuickTool.FindChildRecursively(m_CollectRank.transform, "Container_Rank1").gameObject;
        m_Collect2 = QuickTool.FindChildRecursively(m_CollectRank.transform, "Container_Rank2").gameObject;
        m_Collect3 = QuickTool.FindChildRecursively(m_CollectRank.transform, "Container_Rank3").gameObject;
        m_CollectGrid = QuickTool.FindChildRecursively(m_CollectRank.transform, "Grid_RankNormal").GetComponent<UIGrid>();
        m_CollectPlayerName = QuickTool.FindChildRecursively(m_CollectRank.transform, "Label_m_PlayerNameDetail").GetComponent<UILabel>();
        m_CollectRankDetail = QuickTool.FindChildRecursively(m_CollectRank.transform, "Label_m_RankDetail").GetComponent<UILabel>();
        m_CollectDetail = QuickTool.FindChildRecursively(m_CollectRank.transform, "Label_m_CollectDetail").GetComponent<UILabel>();
        m_CollectTech = QuickTool.FindChildRecursively(m_CollectRank.transform, "Label_m_TechDetail").GetComponent<UILabel>();
        m_CollectBtnFriend = QuickTool.FindChildRecursively(m_CollectRank.transform, "Btn_Friend").gameObject;

       

        // The tab buttons carry their RankType as an int, which OnButtonRankTypeClick casts back.
        IntHelperBehaviour levelTab = m_btnLevel.AddComponent<IntHelperBehaviour>();
        levelTab.m_intValue = (int)RankType.RankType_Level;
        IntHelperBehaviour fightTab = m_btnFight.AddComponent<IntHelperBehaviour>();
        fightTab.m_intValue = (int)RankType.RankType_Fight;
        IntHelperBehaviour collectTab = m_btnCollect.AddComponent<IntHelperBehaviour>();
        collectTab.m_intValue = (int)RankType.RankType_Collect;
        
        // base.Awake runs after every field and tab tag is set, so whatever the base class does on
        // wake sees them populated.
        base.Awake(); 
    }
    public override void Init()
    {
        // Asks the UI manager to switch the title to the rank text before the base initialisation
        // runs.
        Singleton<GameUIControlManager>.Instance.ProcessMsg((uint)eMsgOperate.eMsgUI_ChageTitle, 0, "rank");
        base.Init();
    }

    protected override void OnEnable()
    {
        // Paired with the RemoveMap call in OnDisable, so the handler is registered only while
        // this panel is enabled.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetTopRank, GetTopRankResponse);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetTopRank, GetTopRankResponse);
        base.OnDisable();
    }

    #endregion

    #region 发送获取排行榜Http

    /// <summary>
    /// Reads its rows from the three ranking lists in GameDataCenter. In each list, the player's
    /// own entry picks which row starts selected.
    /// </summary>
    private void GetTopRankResponse(JsonData data)
    {
        TKDataLevelRanking levelRankInfo = Singleton<GameDataCenter>.Instance.RankingLevelList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);

        // A rank of 1 to 10 preselects the player's own row at index Rank - 1; for example, rank 4
        // selects index 3. Any rank above 10 preselects the first entry.
        if (levelRankInfo.Rank <= 10)//已上榜
        {
            SetLevelList(levelRankInfo.Rank - 1);
        }
        else
        {
            SetLevelList(0);
        }

        TKDataFightRanking fightRankInfo = Singleton<GameDataCenter>.Instance.RankingFightList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);

        // The combat list uses the same preselection rule: ranks up to 10 select index Rank - 1,
        // and others select index 0.
        if (fightRankInfo.Rank <= 10)//已上榜
        {
            SetFightList(fightRankInfo.Rank - 1);
        }
        else
        {
            SetFightList(0);
        }

        TKDataCollectRanking collectRankInfo = Singleton<GameDataCenter>.Instance.RankingCollectList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);

        // The collection list uses the same rule again. After all three lists are built, the level
        // tab is the one shown, whichever tab was open before.
        if (collectRankInfo.Rank <= 10)//已上榜
        {
            SetCollectList(collectRankInfo.Rank - 1);
        }
        else
        {
            SetCollectList(0);
        }
        //默认先显示等级排行榜
        ShowRank(RankType.RankType_Level);
    }

    #endregion

    #region 等级排行

    /// <summary>
    /// Tab buttons carry the int set in Awake. It is cast back to RankType here, so a tab click
    /// passes one of the three tab types to ShowRank.
    /// </summary>
    public void OnButtonRankTypeClick(Transform buttonTrans)
    {
        IntHelperBehaviour helperBehaviour = buttonTrans.gameObject.GetComponent<IntHelperBehaviour>(); ;
        ShowRank((RankType)helperBehaviour.m_intValue);
    }
    /// <summary>
    /// The row's stored value is its list index, so a row click rebuilds the whole level grid with
    /// that index selected and refreshes the detail pane with that entry.
    /// </summary>
    public void OnButtonLvlItemClick(Transform buttonTrans)
    {
        IntHelperBehaviour helperBehaviour = buttonTrans.gameObject.GetComponent<IntHelperBehaviour>();

        SetLevelList(helperBehaviour.m_intValue);
    }

    /// <summary>
    /// Shows the player's own entry in the detail pane without rebuilding the grid, so the row
    /// checkmarks stay where they were.
    /// </summary>
    public void OnButtonLvlSelfClick()
    {
        TKDataLevelRanking levelRankInfo = Singleton<GameDataCenter>.Instance.RankingLevelList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);
        SetLevelDetail(levelRankInfo);
    }
    public void OnButtonFightItemClick(Transform buttonTrans)
    {
        IntHelperBehaviour helperBehaviour = buttonTrans.gameObject.GetComponent<IntHelperBehaviour>();
        SetFightList(helperBehaviour.m_intValue);
    }

    public void OnButtonFightSelfClick()
    {
        // Like the level version, this only refreshes the combat detail pane; the grid and its
        // selection mark are left unchanged.
        TKDataFightRanking fightRankInfo = Singleton<GameDataCenter>.Instance.RankingFightList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);

        SetFightDetail(fightRankInfo);
    }
    public void OnButtonCollectItemClick(Transform buttonTrans)
    {
        IntHelperBehaviour helperBehaviour = buttonTrans.gameObject.GetComponent<IntHelperBehaviour>();
        SetCollectList(helperBehaviour.m_intValue);
    }

    public void OnButtonCollectSelfClick()
    {
        TKDataCollectRanking collectRankInfo = Singleton<GameDataCenter>.Instance.RankingCollectList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);
        SetCollectDetail(collectRankInfo);
    }

    /// <summary>
    /// Shows one tab's container and checkmark and hides the other two. A value other than the
    /// three tested leaves every container as it was.
    /// </summary>
    private void ShowRank(RankType type)
    {
        if (type == RankType.RankType_Level)
        {
            m_LevelRank.SetActive(true);
            m_selLvl.SetActive(true);
            m_FightRank.SetActive(false);
            m_selFight.SetActive(false);
            m_CollectRank.SetActive(false);
            m_selCollect.SetActive(false);
        }
        else if (type == RankType.RankType_Fight)
        {
            m_LevelRank.SetActive(false);
            m_selLvl.SetActive(false);
            m_FightRank.SetActive(true);
            m_selFight.SetActive(true);
            m_CollectRank.SetActive(false);
            m_selCollect.SetActive(false);
        }
        else if (type == RankType.RankType_Collect)
        {
            m_LevelRank.SetActive(false);
            m_selLvl.SetActive(false);
            m_FightRank.SetActive(false);
            m_selFight.SetActive(false);
            m_CollectRank.SetActive(true);
            m_selCollect.SetActive(true);
        }
    }

    public void OnButtonFriendClick()
    {

    }

    /// <summary>
    /// Rebuilds the level grid from scratch and marks row nSelectIdx. nSelectIdx is an index into
    /// RankingLevelList, not a rank, and the same index picks the entry passed to SetLevelDetail at
    /// the end.
    /// </summary>
    private void SetLevelList(int nSelectIdx)
    {
        // 清空所有子节点 
        while (m_LvlGrid.transform.childCount > 0)
        {
            // DestroyImmediate is what lets this loop end. Object.Destroy removes objects only at
            // the end of the frame, so childCount would not drop inside the loop.
            GameObject.DestroyImmediate(m_LvlGrid.GetChild(0).gameObject);
        }

        List<TKDataLevelRanking> rankingList = Singleton<GameDataCenter>.Instance.RankingLevelList;
        for (int i = 0; i < rankingList.Count; i++)
        {
            TKDataLevelRanking tempInfo = rankingList[i];
            //判断是否为自己，超过10则不显示
            if (Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid == tempInfo.Uid && tempInfo.Rank > 10)
            {
                // The player's own entry ranked beyond 10 gets no grid row; it is shown in the
                // separate m_LvlPlayer row instead.
                continue;
            }

            GameObject child;

            // List positions 0, 1 and 2 use the three medal templates, which print no rank number.
            // Every later position uses the normal template, which prints Rank.
            if (i >= 0 && i < 3)//前3名
	        {
		        if (i == 0)
			        {
			            child = NGUITools.AddChild(m_LvlGrid.gameObject, m_Lvl1);

			        }
		        else if (i == 1)	
			        {
			            child = NGUITools.AddChild(m_LvlGrid.gameObject ,m_Lvl2 );
			        }
		        else{
			            child = NGUITools.AddChild(m_LvlGrid.gameObject, m_Lvl3);

		        }
                bool bSelect = false;
		        // Row indices are unique, so at most one row in the grid carries a visible
		        // checkmark.
		        if (i == nSelectIdx)
			        bSelect = true;
                SetLvlTopThreeListItemInfo(child, tempInfo.NickName, tempInfo.Level, bSelect);
	        }
            else//其它
	        {
		        child = NGUITools.AddChild(m_LvlGrid.gameObject, m_LvlNormal);
                bool bSelect = false;
		        if (i == nSelectIdx)
			        bSelect = true;
                SetLvlNormalListItemInfo(child, tempInfo.Rank, tempInfo.NickName, tempInfo.Level, bSelect);
	        }

            // OnButtonLvlItemClick reads this stored index back and passes it to SetLevelList.
            IntHelperBehaviour helperBehaviour = child.AddComponent<IntHelperBehaviour>();
            helperBehaviour.m_intValue = i;

            // Activated after it is filled, so the clone shows regardless of the template's own
            // active state.
            child.SetActive(true);
        }
        // Lays out all the newly added children in the grid once every row exists.
        m_LvlGrid.Reposition();

        //Refresh Player
        TKDataLevelRanking myInfo = rankingList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);
        // Rank bands for the player's own row: 1 to 10 hides the row because the player already
        // appears in the grid. 11 to 1999 (for example, rank 57) shows rank, name and level. 2000
        // and above shows only the out-of-rank label.
        if (myInfo.Rank <= 10)//显示在列表中
        {
            m_LvlPlayer.SetActive(false);
        }
        else if (myInfo.Rank > 10 && myInfo.Rank < 2000)//能显示的列表中
        {
            m_LvlPlayer.SetActive(true);
            SetLvlMyItemInfo(m_LvlPlayer, myInfo.Rank, myInfo.NickName, myInfo.Level, true);
        }
        else//未上榜
        {
            m_LvlPlayer.SetActive(true);
            SetLvlMyItemInfo(m_LvlPlayer, myInfo.Rank, myInfo.NickName, myInfo.Level, false);
        }

        // The detail pane follows the selected index, so it shows rankingList[nSelectIdx] even
        // when that entry is not the player's.
        SetLevelDetail(rankingList[nSelectIdx]);

    }


	/// <summary>
	///   设置排行榜界面
	/// </summary>
	/// <param name="element">显示条目gameobject</param> 
    private void SetLvlTopThreeListItemInfo(GameObject element, string playerName, int playerLvl, bool select)
    {
	    //玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerName").GetComponent<UILabel>();
        labelName.text = playerName;
	    //等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_Lv").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        //选择标志
        GameObject spriteSelectMark = QuickTool.FindChildRecursively(element.transform, "Sprite_CheckMark").gameObject;
	    // Set explicitly both ways, so the clone's checkmark reflects select rather than whatever
	    // state the template had.
	    if (select)
		    spriteSelectMark.SetActive(true);
	    else
		    spriteSelectMark.SetActive(false);


    }
    /// <summary>
    /// Fills a normal row. Unlike the top-three rows, it also prints the rank, and its name and
    /// level labels use the children ending in Mine.
    /// </summary>
    private void SetLvlNormalListItemInfo(GameObject element, int rank, string playerName, int playerLvl, bool select)
    {
	    // 名次
        UILabel labelRank = QuickTool.FindChildRecursively(element.transform, "Label_m_Rank").GetComponent<UILabel>();
        labelRank.text = rank.ToString();
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerNameMine").GetComponent<UILabel>();
        labelName.text = playerName;
        // 等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_LvMine").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        //选择标志
        GameObject spriteSelectMark = QuickTool.FindChildRecursively(element.transform, "Sprite_CheckMark").gameObject;
	    if (select)
		    spriteSelectMark.SetActive(true);
	    else
		    spriteSelectMark.SetActive(false);

    }

    /// <summary>
    /// When outRank is true, the rank, name and level labels are shown and Label_OutRankLevel is
    /// hidden; when false, only that label stays visible. The texts are written in both cases.
    /// </summary>
    private void SetLvlMyItemInfo(GameObject element, int rank, string playerName, int playerLvl, bool outRank)
    {
	    // 名次
        UILabel labelRank = QuickTool.FindChildRecursively(element.transform, "Label_m_Rank").GetComponent<UILabel>();
        labelRank.text = rank.ToString();
        labelRank.gameObject.SetActive(outRank);
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerNameMine").GetComponent<UILabel>();
        labelName.text = playerName;
        labelName.gameObject.SetActive(outRank);
        // 等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_LvMine").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        labelLv.gameObject.SetActive(outRank);
	    //未上榜
        GameObject outRankLable = QuickTool.FindChildRecursively(element.transform, "Label_OutRankLevel").gameObject;
	    outRankLable.SetActive(!outRank);
    }


    /// <summary>
    /// Fills the level detail pane. The military title comes from the entry's Level and the icon
    /// from its HonorLevel. The friend button is hidden when the entry is the player's own.
    /// </summary>
    private void SetLevelDetail(TKDataLevelRanking selectInfo)
    {
        m_LvlPlayerName.text = selectInfo.NickName;
        m_LvlPlayLvl.text = selectInfo.Level.ToString();
        m_LvlRank.text = selectInfo.Rank.ToString();

        // MilitaryCfgList is indexed directly by the entry's level, so it needs an entry for every
        // level that can appear in the rankings.
        MilitaryCfg militaryCfg = Singleton<GameDataCenter>.Instance.MilitaryCfgList[selectInfo.Level];

        m_LvlCurRankTitle.text = militaryCfg.militaryName;
        m_LvlCurRankIcon.spriteName = Common.GetMilitaryRankUrl(selectInfo.HonorLevel);

        if (selectInfo.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid)
        {//自己
            m_LvlBtnFriend.SetActive(false);
        }
        else
        {//非自己
            m_LvlBtnFriend.SetActive(true);
        }
    }



    #endregion

    #region 战力排行


    /// <summary>
    /// Follows the same steps as SetLevelList for the combat tab, with each row also showing
    /// tankInfo.combat.
    /// </summary>
    private void SetFightList(int nSelectIdx)
    {
        // 清空所有子节点 
        while (m_FightGrid.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_FightGrid.GetChild(0).gameObject);
        }

        List<TKDataFightRanking> rankingList = Singleton<GameDataCenter>.Instance.RankingFightList;
        for (int i = 0; i < rankingList.Count; i++)
        {
            TKDataFightRanking tempInfo = rankingList[i];
            //判断是否为自己，超过10则不显示
            if (Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid == tempInfo.Uid && tempInfo.Rank > 10)
            {
                continue;
            }

            GameObject child;
            // Positions 0 to 2 use the medal templates without a rank number; later positions use
            // m_FightNormal, which prints the rank.
            if (i >= 0 && i < 3)
	        {
		        if (i == 0)
			        {
			            child = NGUITools.AddChild(m_FightGrid.gameObject, m_Fight1);

			        }
		        else if (i == 1)
			        {
			            child = NGUITools.AddChild(m_FightGrid.gameObject, m_Fight2);

		        }	
		        else{
			            child = NGUITools.AddChild(m_FightGrid.gameObject, m_Fight3);

		        }
                bool bSelect = false;
		        if (i == nSelectIdx)
			        bSelect = true;
                SetFightTopThreeListItemInfo(child, tempInfo.NickName, tempInfo.Level, tempInfo.tankInfo.combat, bSelect);
	        }
            else
	        {
		        child = NGUITools.AddChild(m_FightGrid.gameObject, m_FightNormal);
                bool bSelect = false;
		        if (i == nSelectIdx)
			        bSelect = true;
                SetFightNormalListItemInfo(child, tempInfo.Rank, tempInfo.NickName, tempInfo.Level, tempInfo.tankInfo.combat, bSelect);
	        }

            // OnButtonFightItemClick reads this stored list index back to rebuild the grid with
            // that row selected.
            IntHelperBehaviour helperBehaviour = child.AddComponent<IntHelperBehaviour>();
            helperBehaviour.m_intValue = i;

            child.SetActive(true);
        }
        m_FightGrid.Reposition();

        //Refresh Player
        TKDataFightRanking myInfo = rankingList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);
        // Same rank bands as the level tab: 11 to 1999 shows the row's numbers, while 2000 and
        // above shows only Label_OutRankFight.
        if (myInfo.Rank <= 10)//显示在列表中
        {
            m_FightPlayer.SetActive(false);
        }
        else if (myInfo.Rank > 10 && myInfo.Rank < 2000)//能显示的列表中
        {
            m_FightPlayer.SetActive(true);
            SetFightMyItemInfo(m_FightPlayer, myInfo.Rank, myInfo.NickName, myInfo.Level, myInfo.tankInfo.combat, true);
        }
        else//未上榜
        {
            m_FightPlayer.SetActive(true);
            SetFightMyItemInfo(m_FightPlayer, myInfo.Rank, myInfo.NickName, myInfo.Level, myInfo.tankInfo.combat, false);
        }

        // SetFightDetail also rebuilds the star and equipment grids, so every combat row click
        // rebuilds three grids.
        SetFightDetail(rankingList[nSelectIdx]);

    }

    /// <summary>
    /// Top-three rows print combat in Label_m_Kill, while normal rows use Label_m_KillMine.
    /// </summary>
    private void SetFightTopThreeListItemInfo(GameObject element, string playerName, int playerLvl, int tankCombat, bool select)
    {
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerName").GetComponent<UILabel>();
        labelName.text = playerName;
        //等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_Lv").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        //战力
        UILabel labelKill = QuickTool.FindChildRecursively(element.transform, "Label_m_Kill").GetComponent<UILabel>();
        labelKill.text = tankCombat.ToString();

        //选择标志
        GameObject spriteSelectMark = QuickTool.FindChildRecursively(element.transform, "Sprite_CheckMark").gameObject;
        if (select)
            spriteSelectMark.SetActive(true);
        else
            spriteSelectMark.SetActive(false);

    }
    private void SetFightNormalListItemInfo(GameObject element, int rank, string playerName, int playerLvl, int tankCombat, bool select)
    {
        // 名次
        UILabel labelRank = QuickTool.FindChildRecursively(element.transform, "Label_m_Rank").GetComponent<UILabel>();
        labelRank.text = rank.ToString();
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerNameMine").GetComponent<UILabel>();
        labelName.text = playerName;
        // 等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_LvMine").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        // 战力
        UILabel labelKill = QuickTool.FindChildRecursively(element.transform, "Label_m_KillMine").GetComponent<UILabel>();
        labelKill.text = tankCombat.ToString();

        //选择标志
        GameObject spriteSelectMark = QuickTool.FindChildRecursively(element.transform, "Sprite_CheckMark").gameObject;
        if (select)
            spriteSelectMark.SetActive(true);
        else
            spriteSelectMark.SetActive(false);

    }

    /// <summary>
    /// Applies the same show/hide rule as SetLvlMyItemInfo, extended to the combat label.
    /// Label_OutRankFight is visible only when outRank is false.
    /// </summary>
    private void SetFightMyItemInfo(GameObject element, int rank, string playerName, int playerLvl, int tankCombat, bool outRank)
    {
        // 名次
        UILabel labelRank = QuickTool.FindChildRecursively(element.transform, "Label_m_Rank").GetComponent<UILabel>();
        labelRank.text = rank.ToString();
        labelRank.gameObject.SetActive(outRank);
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerNameMine").GetComponent<UILabel>();
        labelName.text = playerName;
        labelName.gameObject.SetActive(outRank);
        // 等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_LvMine").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        labelLv.gameObject.SetActive(outRank);
        // 战力
        UILabel labelKill = QuickTool.FindChildRecursively(element.transform, "Label_m_KillMine").GetComponent<UILabel>();
        labelKill.text = tankCombat.ToString();
        labelKill.gameObject.SetActive(outRank);
        //未上榜
        GameObject outRankLable = QuickTool.FindChildRecursively(m_FightPlayer.transform, "Label_OutRankFight").gameObject;
        outRankLable.SetActive(!outRank);
    }


    /// <summary>
    /// Fills the tank section from the entry's tankInfo. The icon, nation and name come from
    /// tankInfo.tankcfg, while the star count comes from TankCfglist looked up by tankid.
    /// </summary>
    private void SetFightDetail(TKDataFightRanking selectInfo)
    {
        m_FightPlayerName.text = selectInfo.NickName;

        m_TankIcon.spriteName = Common.GetTankIconURL(selectInfo.tankInfo.tankcfg.tankurl);
        m_Nation.spriteName = Common.GetTankNationIcon(selectInfo.tankInfo.tankcfg.nation);
        m_TankName.text = selectInfo.tankInfo.tankcfg.tankname;
        m_TankFight.text = selectInfo.tankInfo.combat.ToString();

        // 清空所有子节点 
        while (m_StarGrid.transform.childCount > 0)
        {
            // Cleared with DestroyImmediate for the same reason as the row grids. Then one star is
            // added per tank.star; for example, a 3-star tank gets three clones.
            GameObject.DestroyImmediate(m_StarGrid.GetChild(0).gameObject);
        }

        // The star count is taken from the config looked up by tankid, so that id must be present
        // in TankCfglist.
        TankCfg tank = Singleton<GameDataCenter>.Instance.TankCfglist.GetValue(selectInfo.tankInfo.tankid);
        for (int i = 0; i < tank.star; i++)
        {
            GameObject child = NGUITools.AddChild(m_StarGrid.gameObject, m_StarItem);

            child.SetActive(true);
        }
        m_StarGrid.Reposition();


        // 清空所有子节点 
        while (m_TankEquipGrid.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_TankEquipGrid.GetChild(0).gameObject);
        }

        // Five slots in fixed order: 0 cannon, 1 turret, 2 armor, 3 track and 4 engine. Each
        // slot's icon, name and level are read from the matching equip config on tankInfo.
        for (int i = 0; i < 5; i++)
        {
            GameObject child = NGUITools.AddChild(m_TankEquipGrid.gameObject, m_TankEquipItem);
            string url;
            string equipName;
            int lv;
            if (i == 0)
            {
                url = selectInfo.tankInfo.cannon_equipcfg.tankequipurl;
                equipName = selectInfo.tankInfo.cannon_equipcfg.equipname;
                lv = selectInfo.tankInfo.cannon_equipcfg.equiplv;
            }
            else if (i == 1)
            {
                url = selectInfo.tankInfo.turret_equipcfg.tankequipurl;
                equipName = selectInfo.tankInfo.turret_equipcfg.equipname;
                lv = selectInfo.tankInfo.turret_equipcfg.equiplv;
            }
            else if (i == 2)
            {
                url = selectInfo.tankInfo.armor_equipcfg.tankequipurl;
                equipName = selectInfo.tankInfo.armor_equipcfg.equipname;
                lv = selectInfo.tankInfo.armor_equipcfg.equiplv;
            }
            else if (i == 3)
            {
                url = selectInfo.tankInfo.track_equipcfg.tankequipurl;
                equipName = selectInfo.tankInfo.track_equipcfg.equipname;
                lv = selectInfo.tankInfo.track_equipcfg.equiplv;
            }
            else
            {
                url = selectInfo.tankInfo.engine_equipcfg.tankequipurl;
                equipName = selectInfo.tankInfo.engine_equipcfg.equipname;
                lv = selectInfo.tankInfo.engine_equipcfg.equiplv;
            }
            // The slot icon's spriteName is set straight from tankequipurl, whereas the tank icon
            // above is passed through Common.GetTankIconURL.
            UISprite partsIcon = QuickTool.FindChildRecursively(child.transform, "Sprite_m_PartsIconSelect").GetComponent<UISprite>();
            partsIcon.spriteName = url;
            UILabel partsName = QuickTool.FindChildRecursively(child.transform, "Label_m_PartsName").GetComponent<UILabel>();
            partsName.text = equipName;
            UILabel partsLv = QuickTool.FindChildRecursively(child.transform, "Label_m_PartsLVSelect").GetComponent<UILabel>();
            partsLv.text = lv.ToString();

            child.SetActive(true);
            
        }
        m_TankEquipGrid.Reposition();
        
        // As in the other tabs, the friend button appears only for entries whose Uid differs from
        // the player's uid.
        if (selectInfo.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid)
        {//自己
            m_FightBtnFriend.SetActive(false);
        }
        else
        {//非自己
            m_FightBtnFriend.SetActive(true);
        }

    }


    #endregion

    #region 收集排行


    /// <summary>
    /// Follows the same steps for the collection tab, with rateoftankcollection as each row's value
    /// and m_CollectPlayer holding the player's own row.
    /// </summary>
    private void SetCollectList(int nSelectIdx)
    {
        // 清空所有子节点 
        while (m_CollectGrid.transform.childCount > 0)
        {
            GameObject.DestroyImmediate(m_CollectGrid.GetChild(0).gameObject);
        }

        List<TKDataCollectRanking> rankingList = Singleton<GameDataCenter>.Instance.RankingCollectList;
        for (int i = 0; i < rankingList.Count; i++)
        {
            TKDataCollectRanking tempInfo = rankingList[i];
            //判断是否为自己，超过10则不显示
            if (Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid == tempInfo.Uid && tempInfo.Rank > 10)
            {
                continue;
            }

            GameObject child;
            if (i >= 0 && i < 3)
            {
                if (i == 0)
                {
                    child = NGUITools.AddChild(m_CollectGrid.gameObject, m_Collect1);

                }
                else if (i == 1)
                {
                    child = NGUITools.AddChild(m_CollectGrid.gameObject, m_Collect2);

                }
                else
                {
                    child = NGUITools.AddChild(m_CollectGrid.gameObject, m_Collect3);

                }
                bool bSelect = false;
                if (i == nSelectIdx)
                    bSelect = true;

                // Medal rows print the collection rate without a rank, and the list index decides
                // which medal template is used.
                SetCollectTopThreeListItemInfo(child, tempInfo.NickName, tempInfo.Level, tempInfo.rateoftankcollection, bSelect);
            }
            else
            {
                child = NGUITools.AddChild(m_CollectGrid.gameObject, m_CollectNormal);
                bool bSelect = false;
                if (i == nSelectIdx)
                    bSelect = true;
                SetCollectNormalListItemInfo(child, tempInfo.Rank, tempInfo.NickName, tempInfo.Level, tempInfo.rateoftankcollection, bSelect);
            }

            // OnButtonCollectItemClick reads this stored index back to rebuild this grid with that
            // row selected.
            IntHelperBehaviour helperBehaviour = child.AddComponent<IntHelperBehaviour>();
            helperBehaviour.m_intValue = i;
            child.SetActive(true);
        }
        m_CollectGrid.Reposition();

        //Refresh Player
        TKDataCollectRanking myInfo = rankingList.Find(a => a.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid);
        // Same rank bands: 1 to 10 hides m_CollectPlayer, 11 to 1999 shows its numbers, and 2000
        // and above shows only Label_OutRankCollect.
        if (myInfo.Rank <= 10)//显示在列表中
        {
            m_CollectPlayer.SetActive(false);
        }
        else if (myInfo.Rank > 10 && myInfo.Rank < 2000)//能显示的列表中
        {
            m_CollectPlayer.SetActive(true);
            SetCollectMyItemInfo(m_CollectPlayer, myInfo.Rank, myInfo.NickName, myInfo.Level, myInfo.rateoftankcollection, true);
        }
        else//未上榜
        {
            m_CollectPlayer.SetActive(true);
            SetCollectMyItemInfo(m_CollectPlayer, myInfo.Rank, myInfo.NickName, myInfo.Level, myInfo.rateoftankcollection, false);
        }
        SetCollectDetail(rankingList[nSelectIdx]);

    }
    /// <summary>
    /// The collection rate is printed as a plain integer in the label named Label_m_Kill, the same
    /// child name the combat top-three rows use.
    /// </summary>
    private void SetCollectTopThreeListItemInfo(GameObject element, string playerName, int playerLvl, int rateoftankcollection, bool select)
    {
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerName").GetComponent<UILabel>();
        labelName.text = playerName;
        //等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_Lv").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        //收集率
        UILabel labelKill = QuickTool.FindChildRecursively(element.transform, "Label_m_Kill").GetComponent<UILabel>();
        labelKill.text = rateoftankcollection.ToString();

        //选择标志
        GameObject spriteSelectMark = QuickTool.FindChildRecursively(element.transform, "Sprite_CheckMark").gameObject;
        if (select)
            spriteSelectMark.SetActive(true);
        else
            spriteSelectMark.SetActive(false);

    }
    private void SetCollectNormalListItemInfo(GameObject element, int rank, string playerName, int playerLvl, int rateoftankcollection, bool select)
    {
        // 名次
        UILabel labelRank = QuickTool.FindChildRecursively(element.transform, "Label_m_Rank").GetComponent<UILabel>();
        labelRank.text = rank.ToString();
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerNameMine").GetComponent<UILabel>();
        labelName.text = playerName;
        // 等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_LvMine").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        // 收集率
        UILabel labelKill = QuickTool.FindChildRecursively(element.transform, "Label_m_KillMine").GetComponent<UILabel>();
        labelKill.text = rateoftankcollection.ToString();

        //选择标志
        GameObject spriteSelectMark = QuickTool.FindChildRecursively(element.transform, "Sprite_CheckMark").gameObject;
        if (select)
            spriteSelectMark.SetActive(true);
        else
            spriteSelectMark.SetActive(false);

    }
    /// <summary>
    /// When outRank is true, the rank, name, level and rate labels show and Label_OutRankCollect
    /// hides; when false, only that label remains visible.
    /// </summary>
    private void SetCollectMyItemInfo(GameObject element, int rank, string playerName, int playerLvl, int rateoftankcollection, bool outRank)
    {
        // 名次
        UILabel labelRank = QuickTool.FindChildRecursively(element.transform, "Label_m_Rank").GetComponent<UILabel>();
        labelRank.text = rank.ToString();
        labelRank.gameObject.SetActive(outRank);
        // 玩家名字
        UILabel labelName = QuickTool.FindChildRecursively(element.transform, "Label_m_PlayerNameMine").GetComponent<UILabel>();
        labelName.text = playerName;
        labelName.gameObject.SetActive(outRank);
        // 等级
        UILabel labelLv = QuickTool.FindChildRecursively(element.transform, "Label_m_LvMine").GetComponent<UILabel>();
        labelLv.text = playerLvl.ToString();
        labelLv.gameObject.SetActive(outRank);
        // 收集率
        UILabel labelKill = QuickTool.FindChildRecursively(element.transform, "Label_m_KillMine").GetComponent<UILabel>();
        labelKill.text = rateoftankcollection.ToString();
        labelKill.gameObject.SetActive(outRank);
        //未上榜
        GameObject outRankLable = QuickTool.FindChildRecursively(m_CollectPlayer.transform, "Label_OutRankCollect").gameObject;
        outRankLable.SetActive(!outRank);
    }



    /// <summary>
    /// Shows rank, collection rate and maxtechlevel as plain numbers for the selected entry.
    /// </summary>
    private void SetCollectDetail(TKDataCollectRanking selectInfo)
    {
        m_CollectPlayerName.text = selectInfo.NickName;
        m_CollectRankDetail.text = selectInfo.Rank.ToString();
        m_CollectDetail.text = selectInfo.rateoftankcollection.ToString();
        m_CollectTech.text = selectInfo.maxtechlevel.ToString();

        // The friend button is hidden for the player's own entry and shown for everyone else.
        if (selectInfo.Uid == Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler.uid)
        {//自己
            m_CollectBtnFriend.SetActive(false);
        }
        else
        {//非自己
            m_CollectBtnFriend.SetActive(true);
        }
    }
    #endregion

}
