using UnityEngine;

/// <summary>
/// The description of a tank attribute; TankModControl sets m_Key, the localization key, before
/// showing it.
/// </summary>
public class AttributeControl : GameUIControlBase
{
    public string m_Key;

    UILabel m_content;

    protected override void Awake()
    {
        m_content = QuickTool.FindChildRecursively(transform, "Label_Content").GetComponent<UILabel>();
        base.Awake();
    }

    public override void Init()
    {
        m_content.text = TKLocalization.Localize(m_Key);
        base.Init();
    }

    public void OnButtonCloseClick()
    {
        UIHideSelf();
    }
}
