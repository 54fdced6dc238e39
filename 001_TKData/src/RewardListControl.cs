/*
 * Shows the pending rewards held in GameDataCenter's reward list, then empties that list. A single
 * tank reward is shown on the tank sprite, and any other set of rewards is shown as a grid of item
 * icons. Init and OnConfirmClick both run ShowReward, so a confirm normally finds the list empty
 * unless it was refilled. On an empty list the panel hides itself and opens the UI stored in
 * UIRewardBackTo, then resets that field to None.
 */
using System;
using System.Collections.Generic;
using TKData;
using UnityEngine;


public class RewardListControl : GameUIControlBase
{
	private Transform m_tank;

	private Transform m_ItemPrb;
	private UIGrid m_Grid;
	
	/// <summary>
	/// Grid slots are cached here and reused on later calls. The list only grows, by one slot for
	/// each reward beyond the current count.
	/// </summary>
	private List<Transform> m_Items = new List<Transform>();

	protected override void Awake ()
	{
		m_Grid = QuickTool.FindChildRecursively(transform, "Grid_m_ItemList").GetComponent<UIGrid>();

		m_ItemPrb = QuickTool.FindChildRecursively(transform, "Sprite_Item");
		m_tank = QuickTool.FindChildRecursively(transform, "Sprite_Tank");
		base.Awake();
	}

	public override void Init ()
	{
		ShowReward();

		base.Init ();
	}

	void ShowReward()
	{
		// Everything is hidden first so that slots left over from a bigger earlier batch stay
		// hidden. For example, after 5 rewards and then 3, slots 3 and 4 remain off.
		m_Items.ForEach(v=>{v.gameObject.SetActive(false);});
		m_tank.gameObject.SetActive(false);
		m_Grid.gameObject.SetActive(false);


		List<UserReward> rewards = GameDataCenter.Instance.Reward.RewardList;
		if(rewards.Count < 1)
		{
			UIHideSelf();
			if(GameDataCenter.Instance.UIInternalCache.UIRewardBackTo != UIControlName.None)
			{

				GameUIControlManager.Instance.ShowUI(GameDataCenter.Instance.UIInternalCache.UIRewardBackTo);
				GameDataCenter.Instance.UIInternalCache.UIRewardBackTo = UIControlName.None;
			}

			return;
		}
		// A tank is shown on the tank sprite only when it is the sole reward; a tank among several
		// rewards goes into the grid.
		if(rewards.Count == 1 && rewards[0].type == ItemType.tank )
		{
			m_tank.gameObject.SetActive(true);

			QuickTool.FindChildRecursively(m_tank, "Sprite_Icon").GetComponent<UISprite>().spriteName = rewards[0].IconURL;

			// Clearing the shared list marks the rewards as shown.
			rewards.Clear();
			return ;
		}
		
		
		
		
		m_Grid.gameObject.SetActive(true);
		
		for(int i = 0 ; i < rewards.Count; i ++)
		{
			if(m_Items.Count > i )
			{
				Transform gridItem = m_Items[i];
				gridItem.gameObject.SetActive(true);
				UISprite icon = QuickTool.FindChildRecursively(gridItem, "Sprite_m_Icon").GetComponent<UISprite>();
				UILabel number = QuickTool.FindChildRecursively(gridItem, "Label_m_Num").GetComponent<UILabel>();
				
				icon.spriteName = rewards[i].IconURL;
				// A count of 1 leaves the label blank, while 3 shows "x3".
				if(rewards[i].num == 1)
				{
					number.text = string.Empty;
				}
				else
				{
					number.text = "x" + rewards[i].num;
				}
				
			}
			else
			{
				// A new slot is cloned from the Sprite_Item template as a child of the grid.
				Transform gridItem = (NGUITools.AddChild(m_Grid.gameObject, m_ItemPrb.gameObject)).transform;
				gridItem.gameObject.SetActive(true);
				UISprite icon = QuickTool.FindChildRecursively(gridItem, "Sprite_m_Icon").GetComponent<UISprite>();
				UILabel number = QuickTool.FindChildRecursively(gridItem, "Label_m_Num").GetComponent<UILabel>();
				
				icon.spriteName = rewards[i].IconURL;
				
				if(rewards[i].num == 1)
				{
					number.text = string.Empty;
				}
				else
				{
					number.text = "x" + rewards[i].num;
				}
				
				m_Items.Add(gridItem);
			}
		}
		
		m_Grid.Reposition();
		
		rewards.Clear();
		
	}
	
	
	public void OnConfirmClick()
	{
		ShowReward();
	}
	
	
}
