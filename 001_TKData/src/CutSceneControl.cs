/*
 * Shows a localized cut-scene caption when a set_content message arrives, and lets the player skip
 * the cut scene in the current game round.
 */
using UnityEngine;

public class CutSceneControl : GameUIControlBase
{
    private UILabel m_labelContent;
    private GameObject m_Message;
    protected override void Awake()
    {
        m_labelContent = QuickTool.FindChildRecursively(transform, "Label_Content").GetComponent<UILabel>();
        m_msgHandler = new MsgHandler();
        m_msgHandler.RegisterAction((int)_PosFxMessage.set_content, MsgSetContent);
        base.Awake();
    }
    private void MsgSetContent(object[] objs)
    {
        // The first message argument is the localization key; an empty localized result hides the
        // whole message container rather than showing a blank box.
        m_labelContent.text = TKLocalization.Localize(objs[0] as string);
        m_Message = QuickTool.FindChildRecursively(transform, "Container_Message").gameObject;
        if (m_labelContent.text == string.Empty)
        {
            m_Message.SetActive(false);
        }
        else
        {
            m_Message.SetActive(true);
        }
    }

    public void OnButtonSkipClick()
    {
        MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.CurrentGameRound.SkipCutScene();
    }
}
