/*
 * Shows a localized message when a MSGUI_MessageBox message arrives, and runs an optional confirm
 * action when the return button is clicked.
 */
using System;
using UnityEngine;

/// <summary>
/// Message box
/// </summary>

public class MessageBoxControl :GameUIControlBase { 

    UILabel m_Label;
    private Action m_confirmAct;
    protected override void Awake()
    {
        m_Label = QuickTool.FindChildRecursively(this.transform, "Label_Message").GetComponent<UILabel>();
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)MSGUI.MSGUI_MessageBox, ShowMeaasge);
        base.Awake();

    }

    public void OnButtonReturnClick(GameObject btn)
    {
        if(m_confirmAct != null) { m_confirmAct(); m_confirmAct = null; }
        this.UIHideSelf();
    }

    void ShowMeaasge(object[] objs)
    {
        m_Label.text = TKLocalization.Localize(objs[0] as string);
        // A second argument that is not an Action becomes null; OnButtonReturnClick clears the
        // action after running it, so it runs at most once.
        m_confirmAct = objs.Length > 1 ? objs[1] as Action : null;
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_MessageBox);
    }
}
