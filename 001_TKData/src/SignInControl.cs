/*
 * Sign-in panel. RefreshUI walks each child of Days, pairing child i with sign-in entry i+1, and
 * sets that child's tips, button state and reward icon from the entry's status and reward config.
 * Clicking a day sends ClientReq_GetSeven. Its response is handled only while the panel is
 * enabled; it opens the reward list and calls SetDirty so the days are redrawn.
 */
using UnityEngine;
using static TKMsg.TKMsgHandler;
using LitJson;
using TKData;
public class SignInControl : GameUIControlBase {

	Transform m_daysRoot;
	
	GameObject m_getWord;
	
	
	protected override void Awake ()
	{
		m_daysRoot = QuickTool.FindChildRecursively(transform, "Days");
		m_getWord = QuickTool.FindChildRecursively(transform, "Label_Got").gameObject;
		base.Awake ();
	}

	protected override void RefreshUI ()
	{
		// This stays true, and the Label_Got word shows, unless some day has status canTodo.
		bool isGetWord = true;
		
		for(int i = 0 ; i < m_daysRoot.childCount;i++)
		{
			Transform day = m_daysRoot.GetChild(i);
			// Keys start at 1, so the first child (i = 0) reads day 1.
			OneDayReward sign = GameDataCenter.Instance.SignIn.DataHandler.GetValue(i+1) as OneDayReward;

			GameObject signedTip = QuickTool.FindChildRecursively(day, "Tip_Signed").gameObject;
			GameObject signNowTip = QuickTool.FindChildRecursively(day, "guid_tip").gameObject;
			UIButton btnSign = QuickTool.FindChildRecursively(day, "Btn").GetComponent<UIButton>();
			
			if (sign.status == (int)DayStatus.canTodo)		// can sign
			{
				isGetWord = false;
				signNowTip.SetActive(true);
				signedTip.SetActive(false);
				btnSign.enabled = true;
			}
			else if(sign.status == (int)DayStatus.none)		// can not sign
			{
				signedTip.SetActive(false);
				signNowTip.SetActive(false);
				btnSign.enabled = false;
			}
			else if(sign.status == (int)DayStatus.hasDone)	// has signed
			{
				signedTip.SetActive(true);
				signNowTip.SetActive(false);
				btnSign.enabled = false;
			}
			
			
			// Both reward views are hidden first, and then only the one matching the reward type
			// is shown.
			GameObject item = QuickTool.FindChildRecursively(day, "Item").gameObject;
			GameObject tank = QuickTool.FindChildRecursively(day, "Tank").gameObject;
			item.SetActive(false);
			tank.SetActive(false);
			
            RewardCfg reward = GameDataCenter.Instance.RewardCfg[sign.rewardid];
			if(reward.type == (int)ItemType.tank)
			{
                // A tank reward takes its icon from the TankCfg found by typeid, while other types
                // build the icon from type and typeid.
                TankCfg tankCfg = GameDataCenter.Instance.TankCfglist.GetValue(reward.typeid);
                string url = Common.GetTankIconURL(tankCfg.tankurl);

				QuickTool.FindChildRecursively(tank.transform, "Sprite_Tank").GetComponent<UISprite>().spriteName = url; 
				tank.SetActive(true);
			}
			else
			{
				QuickTool.FindChildRecursively(item.transform, "Sprite_Item").GetComponent<UISprite>().spriteName = Common.IconURL((ItemType)reward.type, reward.typeid); 
				item.SetActive(true);
			}
			
			
			UILabel itemNum  = QuickTool.FindChildRecursively(day, "Label_m_Number").GetComponent<UILabel>();
			// A count is written only when it is above 1, so a num of 5 shows "5".
			if(reward.num > 1)
			{
				itemNum.text = reward.num.ToString();
			}
			else
			{
				itemNum.gameObject.SetActive(false);
			}
			
			
		}

        m_getWord.SetActive(isGetWord);
		
		base.RefreshUI ();
	}

	protected override void OnEnable()
	{
		GameHttpResponseManger.Instance.AddMap(ResponseID.GetSeven, new GameHttpResponseManger.HttpResponseNofity(OnResponseGetSeven));
		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		GameHttpResponseManger.Instance.RemoveMap(ResponseID.GetSeven, new GameHttpResponseManger.HttpResponseNofity(OnResponseGetSeven));
		base.OnDisable();
	}

	void OnResponseGetSeven(JsonData data)
	{
		GameUIControlManager.Instance.ShowUI(UIControlName.UI_RewardList);
		
		SetDirty();
	}

	public void OnButtonDayClick(int day)
	{
		TKMsg.TKMsgManager.MsgHandler.ClientReq_GetSeven(day);
	}



}
