/*
 * Groups the buttons in m_Btns so that one index is selected. A click looks up the button's index,
 * and when that index differs from the current selection it stores the index and invokes
 * m_DelegateOnButtonClick. SelectIdx either sets the index and turns on the UIToggle without
 * firing the delegate, or with forceReload sends a simulated click one frame later so the normal
 * click path runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleButtonControl : MonoBehaviour
{
	public GameObject[] m_Btns;
	private int m_SelectIdx;
	
	private Dictionary<GameObject,int> m_dicBtnIdx = new Dictionary<GameObject,int>();
	
	void Awake()
	{
		
		for(int i = 0;i < m_Btns.Length ; i++)
		{
			UIEventListener.Get(m_Btns[i]).onClick += OnButtonClick;
			m_dicBtnIdx[m_Btns[i]] = i;
		}
		
		// -1 means nothing is selected, so the first click on any button fires the delegate.
		m_SelectIdx = -1;
	}
	
	public void AddButton(GameObject btn)
	{
		int newIdx = m_dicBtnIdx.Count;
		m_dicBtnIdx[btn] = newIdx;
	}
	
	public void RemoveButton(GameObject btn)
	{
		LogManager.LogError("not support");
	}
	
	public void SelectIdx(int idx,bool forceReload = false)
	{
		if(forceReload)
		{
			// The reload is skipped for an out-of-range index, for the index already selected, or
			// when the object is inactive, because Unity cannot start a coroutine on an inactive
			// object.
			if(idx >-1 && idx < m_Btns.Length && m_SelectIdx != idx&& this.gameObject.activeInHierarchy)
			{
				StartCoroutine(initSingalBtn(idx));
			}
		}
		else
		{
			m_SelectIdx = idx;
			UIToggle toggle = m_Btns[m_SelectIdx].GetComponent<UIToggle>();
			if(toggle)
			{
				toggle.value = true;
			}
		}
	}
	
	System.Collections.IEnumerator initSingalBtn(int idx)
	{
		// Yielding a plain value waits a single frame, not 0.01 seconds.
		yield return 0.01f;
		UICamera.Notify(m_Btns[idx].gameObject,"OnClick",null);
	}
	
	private void OnButtonClick(GameObject btn)
	{
		int selectedIdx = m_dicBtnIdx[btn];
		// A repeated click on the selected button is ignored.
		if(m_SelectIdx == selectedIdx)
		{
			return ;
		}
		
		
		
		m_SelectIdx = selectedIdx;
		
		if(m_DelegateOnButtonClick != null)
		{
			m_DelegateOnButtonClick.Invoke(m_dicBtnIdx[btn]);
		}
	}
	
	public OnButtonIdxClick m_DelegateOnButtonClick;
	
	public  delegate void OnButtonIdxClick(int idx);
}
