/*
 * Shows the player's tasks of one category, daily or main, as rows in a scrolling grid. Init
 * restores the last category from the UI cache and requests the task list. When the list arrives,
 * GetTaskListResponse sends OnClick to the Daily or Main tab. OnButtonDailyClick and
 * OnButtonMainClick store the category and rebuild the rows through ShowTasks. Row buttons map
 * back to tasks by grid index, either requesting the reward or hiding this panel and opening the
 * UI for the task's module. Response handlers are mapped only between OnEnable and OnDisable.
 */
using UnityEngine;
using TKData;
using TKMsg;
using LitJson;
using TKBaseValue;

public class TaskControl : GameUIControlBase {
	/// <summary>
	/// Template row, found once in Awake; ShowTasks clones it for every task it draws.
	/// </summary>
	GameObject m_taskObj;
	UIScrollView m_taskScroll;
	UIGrid m_taskGrid;
	
	/// <summary>
	/// Category currently shown. The click handlers also write it back to UIInternalCache, so the
	/// next Init reopens the same tab.
	/// </summary>
	TaskType m_curType;
	
	protected override void Awake() {
		m_taskObj = QuickTool.FindChildRecursively(transform, "Container_TaskCell").gameObject;
		
		m_taskScroll = QuickTool.FindChildRecursively(transform, "ScrollView_Task").GetComponent<UIScrollView>();
		// The grid is looked up under the scroll view, not under the whole panel.
		m_taskGrid = 
			QuickTool.FindChildRecursively(m_taskScroll.transform, "Grid_Task").GetComponent<UIGrid>();
		
		base.Awake();
	}
	
	public override void Init() {
		// The category is restored before the request is sent, so GetTaskListResponse knows which
		// tab to click when the reply arrives.
		m_curType = GameDataCenter.Instance.UIInternalCache.UITaskType;

		// get task list
		RequestTaskList();
		
		base.Init();
	}
	
	public override void Deinit() {
		// Clears the drawn rows so none remain when the panel is opened again; ShowTasks also
		// clears them before each rebuild.
		m_taskGrid.transform.RemoveChildren();
		
		base.Deinit();
	}
	
	protected override void OnEnable() {
		// The mappings are removed again in OnDisable, so replies reach these handlers only while
		// the panel is enabled.
		Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetTaskList, GetTaskListResponse);
		Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetTaskReward, GetTaskRewardResponse);

		base.OnEnable();
	}
	
	protected override void OnDisable() {
		Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetTaskList, GetTaskListResponse);
		Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetTaskReward, GetTaskRewardResponse);

		base.OnDisable();
	}

	// reward back
	void GetTaskRewardResponse(JsonData data) {
		// Records UI_Task as the reward list's return target before this panel hides and the
		// reward list is shown.
		GameDataCenter.Instance.UIInternalCache.UIRewardBackTo = UIControlName.UI_Task;
		UIHideSelf();
		
		GameUIControlManager.Instance.ShowUI(UIControlName.UI_RewardList);
	}
	
	
	void RequestTaskList() {
		TKMsgManager.MsgHandler.ClientReq_GetTaskList();
	}
	
	void GetTaskListResponse(JsonData data) {
		// If the cached category is neither Daily nor Main, no tab is clicked and no rows are
		// built.
		if (m_curType == TaskType.Daily) {
			QuickTool.FindChildRecursively(transform, "Btn_DailyTask").SendMessage("OnClick");
		} else if (m_curType == TaskType.Main) {
			QuickTool.FindChildRecursively(transform, "Btn_MainTask").SendMessage("OnClick");
		}
	}

	public void OnButtonDailyClick()
	{
		// The chained assignment updates the field and the cache in one step, before the rows are
		// rebuilt for the new category.
		GameDataCenter.Instance.UIInternalCache.UITaskType = m_curType = TaskType.Daily;
		
		ShowTasks();
	}
	
	public void OnButtonMainClick()
	{
		GameDataCenter.Instance.UIInternalCache.UITaskType = m_curType = TaskType.Main;
		
		ShowTasks();
	}
	
	// reward button
	public void OnButtonGetRewardClick(Transform target)
	{
		// The grid index is the list index: the tasks ShowTasks skips (status 3; type 2 tasks are
		// in neither list) sort after all others, so none precedes a drawn row.
		int index = m_taskGrid.GetIndex(target);

		// The row's grid index selects the UserTask from the current category's list, and only its
		// TaskID is sent with the reward request.
		TKMsgManager.MsgHandler.ClientReq_GetTaskReward((GameDataCenter.Instance.TaskList.DataHandler[m_curType].ValueIndex(index)as UserTask).TaskID);
	}
	
	// exit
	public void ExitSelf()
	{
		// Resets the top navigation add-on to None before the panel hides.
		GameUIControlManager.Instance.ProcessMsg((int)GameUIMessage.Message.ResetTopNaviAddOn, (int)GameUIMessage.Message.TopNaviAddOn.None);
		
		UIHideSelf();
	}
	
	// go to function or campaign
	public void OnButtonGoToClick(Transform target)
	{
		int index = m_taskGrid.GetIndex(target);

		// The row's task config is read before hiding, and its taskModuleType then chooses which
		// UI to push.
		TaskCfg _cfg = (GameDataCenter.Instance.TaskList.DataHandler[m_curType].ValueIndex(index)as UserTask).cfg;
		UIHideSelf();
		
		switch ((TaskModule)_cfg.taskModuleType)
		{
		// campaign
		case TaskModule.DungeonNormal:
			// A normal dungeon task stores its taskObjId as the next battle section before the
			// campaign UI is pushed.
			GameDataCenter.Instance.CurrentSection.NextBattleSectionId = _cfg.taskObjId;
			GameUIControlManager.Instance.PushUI(UIControlName.UI_Campaign);
			break;
		
		// specific one
		case TaskModule.SpecificDungeon:
			// Pushes the campaign without setting a section, so NextBattleSectionId keeps whatever
			// value it already held.
			GameUIControlManager.Instance.PushUI(UIControlName.UI_Campaign);
			break;
		
		// refit support or out tank
		case TaskModule.OutTank:
		case TaskModule.Refit:
			GameUIControlManager.Instance.PushUI(UIControlName.UI_TankMod);
			break;
		
		// annex
		case TaskModule.Annex:
			// Annex tasks, like unlisted modules, only hide this panel and push no UI.
			break;
		
		// pvp
		case TaskModule.Pvp:
			GameUIControlManager.Instance.PushUI(UIControlName.UI_PvPSection);
			break;
		
		default:
			break;
		}
	}

	void ShowTasks()
	{
		// Task list for the current category; rows are drawn in its index order.
		MapArray<int,UserTask> _tasks = GameDataCenter.Instance.TaskList.DataHandler[m_curType];	

		// Old rows are cleared first, so repeated tab clicks do not stack rows.
		m_taskGrid.transform.RemoveChildren();
		
		for (int i = 0; i < _tasks.Count; i++) {
			UserTask task = (UserTask)_tasks.ValueIndex(i);
			
			// Tutorial tasks and tasks whose status is reward get no row.
			if (task.TaskType == (int)TaskType.Tutorial || task.Status == (int)TaskStatus.reward) continue;
			
			GameObject go = Instantiate(m_taskObj) as GameObject;
			
			TaskCfg _cfg = GameDataCenter.Instance.TaskCfgs[task.TaskID];
			
			QuickTool.FindChildRecursively(go.transform, "Label_m_TaskTitle").GetComponent<UILabel>().text = _cfg.name;
			QuickTool.FindChildRecursively(go.transform, "Label_m_TaskDes").GetComponent<UILabel>().text = _cfg.des;
			
			GameObject _steel = QuickTool.FindChildRecursively(go.transform, "Container_Steel").gameObject;
			GameObject _exp = QuickTool.FindChildRecursively(go.transform, "Container_Exp").gameObject;
			GameObject _diamond = QuickTool.FindChildRecursively(go.transform, "Container_Diamond").gameObject;
			
			// All three reward boxes start hidden, and each reward then shows the box for its
			// type. For example, rewards of types 1 and 2 show steel and diamond while exp stays
			// hidden; a second reward of the same type overwrites the first one's number.
			_steel.SetActive(false);
			_exp.SetActive(false);
			_diamond.SetActive(false);
			
			foreach(var _rewardId in _cfg.rewardids)
			{
				RewardCfg _reward = GameDataCenter.Instance.RewardCfg[_rewardId];
				if (_reward.type == 1) {
					QuickTool.FindChildRecursively(_steel.transform, "Label_m_SteelNum").GetComponent<UILabel>().text = _reward.num.ToString();
					_steel.SetActive(true);
				}
				else if (_reward.type == 0) {
					QuickTool.FindChildRecursively(_exp.transform, "Label_m_ExpNum").GetComponent<UILabel>().text = _reward.num.ToString();
					_exp.SetActive(true);
				}
				else if (_reward.type == 2) {
					QuickTool.FindChildRecursively(_diamond.transform, "Label_m_DiamondNum").GetComponent<UILabel>().text = _reward.num.ToString();
					_diamond.SetActive(true);
				}
			}
			
			// Lays out the row's reward grid again once the boxes' visibility is final.
			QuickTool.FindChildRecursively(go.transform, "Grid").GetComponent<UIGrid>().Reposition();
			// btn
			GameObject _btnGoTo = QuickTool.FindChildRecursively(go.transform, "Btn_GoTo").gameObject;
			GameObject _btnGet = QuickTool.FindChildRecursively(go.transform, "Btn_Get").gameObject;
			
			// At most one button shows: Go To for active tasks and Get for finished ones; any
			// other status shows neither.
			_btnGoTo.SetActive(false);
			_btnGet.SetActive(false);
			
			if (task.Status == (int)TaskStatus.active)_btnGoTo.SetActive(true);
			else if (task.Status == (int)TaskStatus.finish)_btnGet.SetActive(true);
			
			// Rows are attached in list order, which keeps grid index and list index aligned for
			// the button handlers.
			go.transform.AttachParent(m_taskGrid.transform);
		}
		
		// The grid is laid out and the scroll position reset once, after all rows exist.
		m_taskGrid.Reposition();
		m_taskScroll.ResetPosition();
	}
}
