using UnityEngine;

/// <summary>
/// The announcement that GetAnnouncement brought, shown after login; its button closes it.
/// </summary>
public class AnnouncementControl : GameUIControlBase
{
    UILabel m_content;

    protected override void Awake()
    {
        m_content = QuickTool.FindChildRecursively(transform, "Label_Content").GetComponent<UILabel>();
        base.Awake();
    }

    public override void Init()
    {
        m_content.text = Singleton<TKData.GameDataCenter>.Instance.AnnouncementStr;
        base.Init();
    }

    public void OnButtonCloseClick()
    {
        UIHideSelf();
    }
}
