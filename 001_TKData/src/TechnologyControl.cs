/*
 * Shows three tank tech trees and, for a selected tech, either the cost of getting that tank or
 * the upgrade panel of the owned tank. Init schedules a click on the tree button chosen through
 * SetInitTree. OnButtonTechTreeClick shows that tree, and RefreshTankGet marks every node owned or
 * not by walking nexttankid chains, then queues a click on the node holding the default tank or,
 * failing that, the first node. OnButtonTechClick stores m_techId and the owned tank's unique id,
 * which the get and upgrade requests send. Their responses either refresh the tree and reopen the
 * tech, or mark the UI dirty so RefreshUI redraws the upgrade panel.
 */
using UnityEngine;
using System.Collections.Generic;
using TKData;
using TKMsg;
using LitJson;
using TKBaseValue;

public class TechnologyControl : GameUIControlBase 
{
	// TANK LV UP INFO***************************************************************
	Transform Btn_Need1;
	/// <summary>
	/// Btn_Need1 to Btn_Need4 are the four upgrade chip slots, kept in that order in
	/// m_TankLvUpChips.
	/// </summary>
	Transform Btn_Need2;
	Transform Btn_Need3;
	Transform Btn_Need4;

	Transform Container_TankLvMax;
	Transform Container_LvUpNeeds;
	
	/// <summary>
	/// Shell, steel and gas upgrade costs, filled in SetTankLvUpContainer.
	/// </summary>
	UILabel m_Need1;
	UILabel m_Need2;
	UILabel m_Need3;
	
	UILabel m_TankSkillName;
	UILabel m_TankSkillDes;
	UILabel m_TankMax;

	UISprite m_Star1;
	UISprite m_Star2;
	UISprite m_Star3;
	UISprite m_Star4;
	UISprite m_Star5;
	UISprite m_Star6;
	UISprite m_TankSkillIcon;
	
	/// <summary>
	/// Six star sprites in order, so index i is star i+1.
	/// </summary>
	List<UISprite> m_Stars = new List<UISprite>();

	/// <summary>
	/// Upgrade chip slots, filled from slot 0 for each chip with a nonzero count.
	/// </summary>
	List<Transform> m_TankLvUpChips = new List<Transform>();

	// TANK INFO***************************************************************
	Transform m_gridNeed;

	/// <summary>
	/// Panel shown when the selected tech's tank is owned; m_tankInfo is shown when it is not.
	/// </summary>
	GameObject m_tankLvUp;
	GameObject m_tankInfo;
	GameObject m_btnGetTank;
	GameObject m_btnTankLvUp;

	/// <summary>
	/// Chip drop panel, opened by OnButtonChipClick and hidden again on every Init.
	/// </summary>
	GameObject m_panelGetParts;

	// TANK TECH TREE
	List<GameObject> m_techTrees = new List<GameObject>();
	List<GameObject> m_techTreeBtns = new List<GameObject>();

	/// <summary>
	/// m_type indexes m_techTrees and m_techTreeBtns in Awake order D, M, S. m_techId is the last
	/// clicked tech, sent by the get-tank request and reselected in OnResponseDone.
	/// </summary>
	int m_type, m_techId;
	/// <summary>
	/// Unique id of the owned tank for m_techId, or 0 when none is owned; the upgrade request and
	/// RefreshUI use it.
	/// </summary>
	int m_tankUniqueId;
	/// <summary>
	/// Chip whose drop panel is open; OnButtonJumpToSection reads its drop list.
	/// </summary>
	int m_chipId;

	/// <summary>
	/// Cast to int to index m_techTreeBtns, so its values must follow the D, M, S order used in
	/// Awake.
	/// </summary>
	TechTree m_InitTechTree;

	protected override void Awake()
	{
		// btns
		m_techTrees.Add(QuickTool.FindChildRecursively(transform, "Container_TechTree_D").gameObject);
		m_techTrees.Add(QuickTool.FindChildRecursively(transform, "Container_TechTree_M").gameObject);
		m_techTrees.Add(QuickTool.FindChildRecursively(transform, "Container_TechTree_S").gameObject);

		// Trees and buttons are added in the same order, so one index selects a matching tree and
		// button.
		m_techTreeBtns.Add(QuickTool.FindChildRecursively(transform, "Btn_D").gameObject);
		m_techTreeBtns.Add(QuickTool.FindChildRecursively(transform, "Btn_M").gameObject);
		m_techTreeBtns.Add(QuickTool.FindChildRecursively(transform, "Btn_S").gameObject);
		
		m_tankInfo = QuickTool.FindChildRecursively(transform, "Container_TankInfo").gameObject;
		m_gridNeed = QuickTool.FindChildRecursively(m_tankInfo.transform, "Grid_NeedsChip");
		m_btnGetTank = QuickTool.FindChildRecursively(m_tankInfo.transform, "Btn_GetTank").gameObject;
		
		m_tankLvUp = QuickTool.FindChildRecursively(transform, "Container_TankLvUp").gameObject;
		m_btnTankLvUp = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Btn_TankLvUp").gameObject;
		
		m_panelGetParts = QuickTool.FindChildRecursively(transform, "Panel_GetParts").gameObject;
		
		// feedback
		m_Need1 = QuickTool.FindChildRecursively(transform, "Label_m_Need1").gameObject.GetComponent<UILabel>();
		m_Need2 = QuickTool.FindChildRecursively(transform, "Label_m_Need2").gameObject.GetComponent<UILabel>();
		m_Need3 = QuickTool.FindChildRecursively(transform, "Label_m_Need3").gameObject.GetComponent<UILabel>();
		
		m_TankSkillName = QuickTool.FindChildRecursively(transform, "Label_m_TankSkillName").gameObject.GetComponent<UILabel>();
		m_TankSkillDes = QuickTool.FindChildRecursively(transform, "Label_m_TankSkillDes").gameObject.GetComponent<UILabel>();
		m_TankMax = QuickTool.FindChildRecursively(transform, "Label_m_TankMax").gameObject.GetComponent<UILabel>();
		
		m_Star1 = QuickTool.FindChildRecursively(transform, "Sprite_m_Star1").gameObject.GetComponent<UISprite>();
		m_Star2 = QuickTool.FindChildRecursively(transform, "Sprite_m_Star2").gameObject.GetComponent<UISprite>();
		m_Star3 = QuickTool.FindChildRecursively(transform, "Sprite_m_Star3").gameObject.GetComponent<UISprite>();
		m_Star4 = QuickTool.FindChildRecursively(transform, "Sprite_m_Star4").gameObject.GetComponent<UISprite>();
		m_Star5 = QuickTool.FindChildRecursively(transform, "Sprite_m_Star5").gameObject.GetComponent<UISprite>();
		m_Star6 = QuickTool.FindChildRecursively(transform, "Sprite_m_Star6").gameObject.GetComponent<UISprite>();
		
		m_TankSkillIcon = QuickTool.FindChildRecursively(transform, "Sprite_m_TankSkillIcon").gameObject.GetComponent<UISprite>();
		
		Btn_Need1 = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Btn_Need1");
		Btn_Need2 = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Btn_Need2");
		Btn_Need3 = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Btn_Need3");
		Btn_Need4 = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Btn_Need4");
		Container_TankLvMax = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Container_TankLvMax");
		Container_LvUpNeeds = QuickTool.FindChildRecursively(m_tankLvUp.transform, "Container_LvUpNeeds");
		
		m_Stars.Add(m_Star1);
		m_Stars.Add(m_Star2);
		m_Stars.Add(m_Star3);
		m_Stars.Add(m_Star4);
		m_Stars.Add(m_Star5);
		m_Stars.Add(m_Star6);
		
		m_TankLvUpChips.Add(Btn_Need1);
		m_TankLvUpChips.Add(Btn_Need2);
		m_TankLvUpChips.Add(Btn_Need3);
		m_TankLvUpChips.Add(Btn_Need4);

		base.Awake();
	}

	// REFRESH UI
	protected override void RefreshUI()
	{
		base.RefreshUI();
		// Only the upgrade panel is redrawn, and only while it is shown, for m_tankUniqueId.
		if (m_tankLvUp.activeSelf) SetTankLvUpContainer(m_tankUniqueId);
	}

	// CONTROL*******************
	public override void Init()
	{
		m_panelGetParts.SetActive(false);
		
		// Pushes the "tech" name to the top navigation.
		GameUIControlManager.Instance.ProcessMsg((int)GameUIMessage.Message.PushTopNaviName, 0, "tech");
		
		TKActionManager.Instance.AddAction(() => {
			// The tree click is deferred through TKActionManager; SetInitTree must run before Init
			// for it to pick a tree.
			m_techTreeBtns[(int)m_InitTechTree].SendMessage("OnClick");
		});
		
		base.Init();
	}

	protected override void OnEnable()
	{
		// Getting a tank goes to OnResponseDone; upgrading a tank goes to OnResponseRefreshUI.
		Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetTechTank, OnResponseDone);
		Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.EnhanceTank, OnResponseRefreshUI);

		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetTechTank, OnResponseDone);
		Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.EnhanceTank, OnResponseRefreshUI);

		base.OnDisable();
	}
	
	public void SetInitTree(TechTree pTree)
	{
		m_InitTechTree = pTree;
	}

	public void SetTankInfoContainer(int pTechid)
	{
		// 设置解锁条件
		for(int i = 0; i < m_gridNeed.childCount; i++) m_gridNeed.GetChild(i).gameObject.SetActive(false);

		// All need cells were hidden above. Cell i now shows condition i, so the grid needs at
		// least unlockcondition.Count children, and any extra cells stay hidden.
		TechCfg _techCfg = GameDataCenter.Instance.TechCfglist[pTechid];
		
		// The tank config is fetched with the tech id as its key.
		TankCfg _tankCfg = GameDataCenter.Instance.TankCfglist.GetValue(pTechid);
	
		for(int i = 0; i < _techCfg.unlockcondition.Count; i++) 
		{
			int _chipId = _techCfg.unlockcondition[i].itemid;
			int _chipNum = _techCfg.unlockcondition[i].itemcount;
			
			ChipCfg _chipCfg = GameDataCenter.Instance.ChipCfg[_chipId];
			
			Transform _cell = m_gridNeed.GetChild(i);
			// 用于跳转到碎片描述页
			_cell.GetComponent<IntHelperBehaviour>().m_intValue = _chipId;
			
			QuickTool.FindChildRecursively(_cell, "Sprite_Icon").GetComponent<UISprite>().spriteName = _chipCfg.m_url;
			// A chip id missing from the player's chips shows an owned count of 0 next to its
			// cost.
			QuickTool.FindChildRecursively(_cell, "Label_m_NumOwn").GetComponent<UILabel>().text = 
				(GameDataCenter.Instance.UserChips.DataHandler.MapValue.ContainsKey(_chipId) ? GameDataCenter.Instance.UserChips.DataHandler.GetValue(_chipId).num : 0).ToString();
			QuickTool.FindChildRecursively(_cell, "Label_m_NumCost").GetComponent<UILabel>().text = _chipNum.ToString();
			
			Debug.Log("===> " + _chipId);
			
			_cell.gameObject.SetActive(true);
		}
		
		// 出战条件
		
		QuickTool.FindChildRecursively(m_tankInfo.transform, "Label_m_Need1").GetComponent<UILabel>().text = _techCfg.unlockshellnum.ToString();
		QuickTool.FindChildRecursively(m_tankInfo.transform, "Label_m_Need2").GetComponent<UILabel>().text = _techCfg.unlocksteelnum.ToString();
		QuickTool.FindChildRecursively(m_tankInfo.transform, "Label_m_Need3").GetComponent<UILabel>().text = _techCfg.unlockgasnum.ToString();
		
		// 坦克描述信息
		
		QuickTool.FindChildRecursively(m_tankInfo.transform, "Label_m_TankDesGet").GetComponent<UILabel>().text = _tankCfg.desc;
		QuickTool.FindChildRecursively(m_tankInfo.transform, "Label_m_TankNameGet").GetComponent<UILabel>().text = _tankCfg.tankname;
		
		// The Get Tank button is shown each time a not-yet-owned tech is displayed.
		m_btnGetTank.SetActive(true);
	}
	
	public void SetTankLvUpContainer(int pUserTankId)
	{
		// 设置升级条件
		Container_LvUpNeeds.gameObject.SetActive(false);
		Container_TankLvMax.gameObject.SetActive(false);
		UserTank _userTank = GameDataCenter.Instance.UserTanks.DataHandler.GetValue(pUserTankId);
		m_btnTankLvUp.SetActive(true);
		
		

		TankCfg _tankCfg = _userTank.tankcfg;
		// A nexttankid below 1 marks the last level of the chain, so the max-level box replaces
		// the upgrade needs; the cost labels below are filled in either case.
		if (_tankCfg.nexttankid < 1)
		{
			Container_TankLvMax.gameObject.SetActive(true);
		}else {
			Container_LvUpNeeds.gameObject.SetActive(true);
		}
		
		// 出战条件
		m_Need1.text = _tankCfg.upgradeshellnum.ToString();
		m_Need2.text = _tankCfg.upgradesteelnum.ToString();
		m_Need3.text = _tankCfg.upgradegasnum.ToString();
		
		// 技能说明
		m_TankSkillIcon.spriteName = _tankCfg.tankskillurl;
		m_TankSkillName.text = _tankCfg.tankskillname;
		m_TankSkillDes.text = _tankCfg.tankskilldesc;
		
		m_TankMax.text = _tankCfg.toplevel.ToString();
		
		// star
		for (int i = 0; i < m_Stars.Count; ++ i)
		{
			// Star i shows when i is below the tank's star count. For example, 3 stars show the
			// first three sprites and hide the other three, and any count of 6 or more shows all
			// six.
			if (i < _userTank.star)
			{
				m_Stars[i].gameObject.SetActive(true);
			}
			else
			{
				m_Stars[i].gameObject.SetActive(false);
			}
		}
		
		// Chip slots with an id of 0 or less are unused and are left out of the map, which is
		// keyed by chip id.
		Dictionary<int, int> _TechChips = new Dictionary<int, int>();
		if(_tankCfg.chip1 > 0)
			_TechChips.Add(_tankCfg.chip1, _tankCfg.chip1num);
		if(_tankCfg.chip2 > 0)
			_TechChips.Add(_tankCfg.chip2, _tankCfg.chip2num);
		if(_tankCfg.chip3 > 0)
			_TechChips.Add(_tankCfg.chip3, _tankCfg.chip3num);
		if(_tankCfg.chip4 > 0)
			_TechChips.Add(_tankCfg.chip4, _tankCfg.chip4num);
		
		// Every slot is hidden, then slots are filled from 0 for each chip with a count above 0.
		// For example, chip1 with count 0 and chip2 with count 5 put chip2 in slot 0.
		m_TankLvUpChips.ForEach(v => v.gameObject.SetActive(false));
		
		int _slot = 0;
		foreach (KeyValuePair<int, int> _kvp in _TechChips) {
			
			if(_kvp.Value > 0)
			{
				Transform _techchip = m_TankLvUpChips[_slot++];
				_techchip.gameObject.SetActive(true);
				
				// get chip cfg
				ChipCfg _chipCfg = GameDataCenter.Instance.ChipCfg[_kvp.Key];
				
				QuickTool.FindChildRecursively(_techchip, "Sprite_Icon").GetComponent<UISprite>().spriteName = _chipCfg.url;
				QuickTool.FindChildRecursively(_techchip, "Label_m_NumCost").GetComponent<UILabel>().text = _kvp.Value.ToString();
				
				// 用于跳转到碎片描述页
				_techchip.GetComponent<IntHelperBehaviour>().m_intValue = _kvp.Key;
				
				// get chip data
				UserChip _userChip = GameDataCenter.Instance.UserChips.GetUserChip(_kvp.Key);
				
				// The owned count comes from GetUserChip for this chip id.
				QuickTool.FindChildRecursively(_techchip, "Label_m_NumOwn").GetComponent<UILabel>().text = _userChip.num.ToString();
			}
		}
	}
	
	// EVENT
	void OnResponseRefreshUI(JsonData data) { SetDirty();}
	void OnResponseDone(JsonData data)
	{
		// After getting a tank, the tree is re-marked as owned, the same tech is reselected to
		// switch to the level-up panel, after the click that RefreshTankGet queues on the default
		// or first tank, then rewards are shown.
		int _techId = m_techId;
		// m_techId is copied to a local first, so the delayed action reselects this tech even if
		// m_techId changes before it runs.
		RefreshTankGet();
		TKActionManager.Instance.AddAction(() => OnButtonTechClick(_techId), .01f);
		GameUIControlManager.Instance.ShowUI(UIControlName.UI_RewardList);
	}

	public void OnButtonTechTreeClick(int type)
	{
		// Stored so RefreshTankGet and later refreshes use this tree.
		m_type = type;
		
		for (int i = 0; i < m_techTrees.Count; i++) {
			m_techTrees[i].SetActive(false);
		}
		// Only the chosen tree stays active.
		m_techTrees[m_type].SetActive(true);
		
		RefreshTankGet();
	}
	
	// REFRESH CURRENT TREE
	void RefreshTankGet()
	{
		// match current tank player have currently
		MapArray<int,UserTank> _playerTanks = GameDataCenter.Instance.UserTanks.DataHandler;
		// Owned tanks are keyed by config tank id, so a chain level can be checked for ownership
		// directly.
		Dictionary<int,UserTank> _ownedTanks = new Dictionary<int, UserTank>();
		for (int i = 0; i < _playerTanks.Count; i++) {
			UserTank tank = (UserTank)_playerTanks.ValueIndex(i);
			_ownedTanks.Add(tank.tankid, tank);
		}

		// Each IntHelperBehaviour in the tree is a node whose m_intValue is the first tank id of
		// its chain.
		IntHelperBehaviour[] _techItems = m_techTrees[m_type].GetComponentsInChildren<IntHelperBehaviour>();
		
		bool _foundDefault = false;
		
		for (int i = 0; i < _techItems.Length; ++ i)
		{
			bool _had = false;
			
			// The loop follows nexttankid until it reaches an owned id or the end of the chain.
			// For example, node 101 leading to owned 102 stops with _had true and _tankid 102; if
			// no level is owned, _tankid ends at the chain's last id.
			int _tankid = _techItems[i].m_intValue;
			
			// lookup until got
			while(!_had)
			{
				if (_ownedTanks.ContainsKey(_tankid)) _had = true;
				else {
					
					TankCfg _cfgTemp = GameDataCenter.Instance.TankCfglist.GetValue(_tankid);
					if(_cfgTemp.nexttankid != 0)
						_tankid = _cfgTemp.nexttankid;
					else break;
				}
			}
			
			// The not-got background shows only when no level of the chain is owned.
			_techItems[i].transform.FindChild("Sprite_NotGetBg").gameObject.SetActive(!_had);
			
			// Compares the id the walk ended on with the default tank's id; a match queues that
			// node's click and centers the node.
			if (LeeUtility.Instance.GetDefaultTank().tankid == _tankid)
			{ 
				_foundDefault = true;
				
				IntHelperBehaviour _item = _techItems[i];
				
				// The centering component two parents up is enabled only until centering finishes,
				// when onCenter turns it off again.
				UICenterOnChild _parentCenter = _item.transform.parent.parent.GetComponent<UICenterOnChild>();
				_parentCenter.enabled = true;
				
				// The click and centering run after a 0.01 delay through TKActionManager, not at
				// once.
				TKActionManager.Instance.AddAction(() => {
					_item.GetComponent<UIButton>().SendMessage("OnClick");
					
					_parentCenter.TopOn(_item.transform, 0.2f);
					_parentCenter.onCenter = (_v) => {
						_parentCenter.enabled = false;
					};
				}, .01f);
			}
		}
		
		// Default got a first one in tech tree
		if (!_foundDefault) {
			
			// No node ended on the default tank, so the tree's first node is clicked and centered
			// the same way.
			IntHelperBehaviour _item = _techItems[0];
			
			UICenterOnChild _parentCenter = _item.transform.parent.parent.GetComponent<UICenterOnChild>();
			_parentCenter.enabled = true;
			
			TKActionManager.Instance.AddAction(() => {
				_item.GetComponent<UIButton>().SendMessage("OnClick");
				
				_parentCenter.TopOn(_item.transform, 0.2f);
				_parentCenter.onCenter = (_v) => {
					_parentCenter.enabled = false;
				};
			}, .01f);
		}
	}
	
	// check tank is on player
	int GetOwnedTankUniqueId(int pLvMinTankId)
	{
		// Stays 0 when no tank in the chain is owned.
		int _ret = 0;	// 没有此型号坦克
		List<int> _tankIds = new List<int>();
		int _tankid = pLvMinTankId;
		
		Dictionary<int, int> _tankid_TankidRecord = new Dictionary<int,int>();
		
		foreach (KeyValuePair<int,UserTank> _kvp in GameDataCenter.Instance.UserTanks.DataHandler.MapValue) {
			// Maps each owned tank's config id to its unique id.
			_tankid_TankidRecord.Add(_kvp.Value.tankid,  _kvp.Value.uniqueTankID);
		}
		
		while(true)
		{
			// Collects every id in the chain, from pLvMinTankId to the entry whose nexttankid is
			// 0.
			TankCfg _cfg = GameDataCenter.Instance.TankCfglist.GetValue(_tankid);
			
			_tankIds.Add(_tankid);
			
			if (_cfg.nexttankid == 0) 
			{
				break;
			}
			_tankid = _cfg.nexttankid;
		}
		
		// Later chain ids overwrite earlier matches, so the highest owned level wins. For example,
		// in the chain 101, 102, 103 with only 102 owned, the result is 102's unique id.
		_tankIds.ForEach(v => {
			if (_tankid_TankidRecord.ContainsKey(v))
			{
				_ret = _tankid_TankidRecord[v];
			}
		});
		
		return _ret;
	}

	public void OnButtonTechClick(int techId)
	{
		m_techId = techId;

		// The tech id is used as the first tank id of the chain.
		m_tankUniqueId = GetOwnedTankUniqueId(techId);
		bool _hadGot = m_tankUniqueId > 0;
		
		// Exactly one of the two panels is shown, depending on whether any level is owned.
		m_tankInfo.SetActive(!_hadGot);
		m_tankLvUp.SetActive(_hadGot);
		
		if (!_hadGot)
		{
			SetTankInfoContainer(techId);
		}else {
			SetTankLvUpContainer(m_tankUniqueId);
		}
		
	}

	public void OnButtonChipClick(int chipId)
	{
		m_chipId = chipId;
			
		ChipCfg _chipCfg = GameDataCenter.Instance.ChipCfg[m_chipId];
		
		QuickTool.FindChildRecursively(m_panelGetParts.transform, "Sprite_ChipIcon").GetComponent<UISprite>().spriteName = _chipCfg.m_url;
		QuickTool.FindChildRecursively(m_panelGetParts.transform, "Label_m_PartsName").GetComponent<UILabel>().text = _chipCfg.name;
		
		Transform _grid = QuickTool.FindChildRecursively(m_panelGetParts.transform, "Grid_Sections");
		
		// Every section button is disabled and greyed first.
		for (int i = 0; i < _grid.childCount; i++) {
			_grid.GetChild(i).GetComponent<UIButton>().enabled = false;
			QuickTool.FindChildRecursively(_grid.GetChild(i), "Sprite_Disable").gameObject.SetActive(true);
		}
		
		int _maxSectionId = GameDataCenter.Instance.CurrentSection.maxsectionid;
		for (int i = 0; i < _chipCfg.wheredrop.Count; i++) {
			// Drop entry i maps to grid child i and is enabled once the player's max section
			// reaches it. For example, a max section of 12 enables a drop at section 10 but not
			// one at section 15.
			if (_maxSectionId >= _chipCfg.wheredrop[i].sectionid)
			{
				_grid.GetChild(i).GetComponent<UIButton>().enabled = true;
				QuickTool.FindChildRecursively(_grid.GetChild(i), "Sprite_Disable").gameObject.SetActive(false);
			}
		}
			
		m_panelGetParts.SetActive(true);
	}
	
	public void OnButtonJumpToSection(int idx)
	{
		// idx is the drop index, in the same order as the grid children; this UI is popped before
		// the campaign is pushed.
		GameDataCenter.Instance.CurrentSection.NextBattleSectionId = GameDataCenter.Instance.ChipCfg[m_chipId].wheredrop[idx].sectionid;
		GameUIControlManager.Instance.PopUI();
		GameUIControlManager.Instance.PushUI(UIControlName.UI_Campaign);
	}

	public void OnButtonGetTankClick()
	{
		// Requests the tank for m_techId; the reply is handled by OnResponseDone.
		TKMsgManager.MsgHandler.ClientReq_GetTechTank(m_techId);
	}

	public void OnButtonUpgradeTankClick()
	{
		// Sends the unique id found by the last OnButtonTechClick.
		TKMsgManager.MsgHandler.ClientReq_EnhanceTank(m_tankUniqueId);
	}
	
	public void OnButtonEquipmentClick()
	{
		// Pops this UI, then pushes the tank modification UI.
		GameUIControlManager.Instance.PopUI ();
		GameUIControlManager.Instance.PushUI(UIControlName.UI_TankMod);
	}
}
