/*
 * Runs one tutorial step at a time. A Populate_Mask_Button message names a target UI control, a
 * tip key, a child node and a side, and AttachButton hooks the step's click either to the
 * full-screen mask or to that node's button. While a step is open, m_needClick blocks further
 * steps. When the hooked button is clicked, OnClickDone hides this UI and queues an action that
 * puts the node back, unhooks the delegate, reopens the gate, advances the tutorial index and
 * refreshes every UI.
 */
using System;
using UnityEngine;
using TKData;

/// <summary>
/// 教学系统
/// </summary>
public class TutorialControl : GameUIControlBase 
{
    private Transform m_rootLeft;
    private Transform m_rootRight;
    private Transform m_attachLeft;
    private Transform m_attachRight;

    private UIButton m_maskBtn;
    /// <summary>
    /// One delegate instance serves both the mask and the target buttons, so Contains can spot it
    /// before it is added a second time.
    /// </summary>
    private EventDelegate m_btnDelegate;
    private int m_targetId;
    /// <summary>
    /// Parent of the target node before the step began; OnClickDone puts the node back under it.
    /// </summary>
    private Transform m_orginParent;
    private UIButton m_targetBtn;

    private GameObject m_mark;

    private bool m_needClick = false;

    protected override void Awake()
    {
        m_btnDelegate = new EventDelegate(OnClickDone);
    
        m_maskBtn = QuickTool.FindChildRecursively(this.transform, "Texture_Mask").GetComponent<UIButton>();

        m_rootLeft = QuickTool.FindChildRecursively(this.transform, "Container_CommanderLeft");
        // Empty holder under each side's container; during a step the target node is reparented
        // onto it.
        m_attachLeft = new GameObject().transform;
        QuickTool.AttachParent(m_attachLeft, m_rootLeft);

        m_rootRight = QuickTool.FindChildRecursively(this.transform, "Container_CommanderRight");
        m_attachRight = new GameObject().transform;
        QuickTool.AttachParent(m_attachRight, m_rootRight);

        m_mark = QuickTool.FindChildRecursively(this.transform, "Container_Mark").gameObject; 
        m_msgHandler = new MsgHandler();
        
        m_msgHandler.RegisterAction((int)TutorialMsgDef.MsgID.Populate_Mask_Button, AttachButton);

        base.Awake();
    }

    private void AttachButton(object[] objs)
    {
        if(m_needClick)
            return;

        m_needClick = true;

        // Payload order: control id, tip localization key, child node name, then side, where 1
        // means right and any other value means left.
        m_targetId = (int)objs[0];
        string tipStr = objs[1] as string;
        string nodeStr = objs[2] as string;
        int side = (int)objs[3];

        m_rootRight.gameObject.SetActive(false);
        m_rootLeft.gameObject.SetActive(false);
		
		// An empty node name makes the whole mask the click area, and no mark is shown.
		if(nodeStr == string.Empty)
		{
			//挂接到mask的响应事件上
			if(!m_maskBtn.onClick.Contains(m_btnDelegate))
				m_maskBtn.onClick.Add(m_btnDelegate);
				
			m_targetBtn = null;
			m_orginParent = null;
			
			m_mark.SetActive(false); //隐藏mark
		}
		else
		{
			Transform targetRoot = Singleton<GameUIControlManager>.Instance.GetUIControl(m_targetId).transform;
        
	        Transform targetNode = QuickTool.FindChildRecursively(targetRoot, nodeStr);
			m_orginParent = targetNode.parent;
					
			m_targetBtn = targetNode.GetComponent<UIButton>();
			
			//行为
			if(!m_targetBtn.onClick.Contains(m_btnDelegate))
				m_targetBtn.onClick.Add(m_btnDelegate);
			
	        if(side == 1)
	        {
	            // The holder is moved to the old parent's position first. Setting Transform.parent
	            // keeps the node's world position, so the node stays in place while it moves into
	            // this UI's hierarchy.
	            m_attachRight.position = m_orginParent.position;
	            targetNode.parent = m_attachRight;
	        }
	        else
	        {
	            m_attachLeft.position = m_orginParent.position;
	            targetNode.parent = m_attachLeft;
	        }
			
			m_mark.transform.position = targetNode.transform.position;
			
			m_mark.SetActive(true); //显示mark
		}
        
        if(side == 1)
        {
            QuickTool.FindChildRecursively(m_rootRight, "Label_word").GetComponent<UILabel>().text = TKLocalization.Localize(tipStr);
            m_rootRight.gameObject.SetActive(true);
            // Only the right side hides its background when the localized tip comes back empty.
            if(QuickTool.FindChildRecursively(m_rootRight, "Label_word").GetComponent<UILabel>().text ==string.Empty)
            {
                QuickTool.FindChildRecursively(this.transform, "Texture_RightBg").gameObject.SetActive(false);
            }
            else 
            {
                QuickTool.FindChildRecursively(this.transform, "Texture_RightBg").gameObject.SetActive(true);
            }
        }
        else
        {
            QuickTool.FindChildRecursively(m_rootLeft, "Label_word").GetComponent<UILabel>().text = TKLocalization.Localize(tipStr);
            m_rootLeft.gameObject.SetActive(true);
        }
	
		
    }
	
	void OnClickDone()
	{
		UIHideSelf();
		
		//还原操作！
		Singleton<TKActionManager>.Instance.AddAction(() => {
	        if (m_targetBtn != null)
	        {
	            m_targetBtn.transform.parent = m_orginParent;
	            // Removes the last onClick entry, which is the delegate added in AttachButton as
	            // long as nothing was appended after it.
	            m_targetBtn.onClick.RemoveAt(m_targetBtn.onClick.Count - 1);
	        }
	        else
	        {
	            m_maskBtn.onClick.RemoveAt(m_maskBtn.onClick.Count - 1);
	        }
	
	        // Reopens AttachButton for the next step before the tutorial index moves on.
	        m_needClick = false;
	
	        Singleton<GameTutorialManager>.Instance.IncreaseIdx();
	
	        Singleton<GameUIControlManager>.Instance.RefreshAll();
		});	
	}
}
