/*
 * Shows a portrait speech bubble whose text is a localization key and replays its fade-in tween on
 * each call.
 */
using UnityEngine;

public class HeadDialogControl : GameUIControlBase
{
    private GameObject m_dialogObj;

    private UILabel m_labelContent;

    protected override void Awake()
    {
        m_dialogObj = QuickTool.FindChildRecursively(this.transform, "Sprite_Portrait").gameObject;
        m_labelContent = QuickTool.FindChildRecursively(m_dialogObj.transform, "Label_Content").GetComponent<UILabel>();

        m_dialogObj.SetActive(false);
        base.Awake();
    }

    /// <summary>
    /// Shows the dialog.
    /// </summary>
    /// <param name="content">Content.</param>
    public void ShowDialog(string content)
    {
        // An empty key leaves the dialog as it is; null is not caught by this check.
        if (content == string.Empty)
            return;

        // Hidden while the text changes and the alpha tween resets, then shown again so the fade
        // plays from the start.
        m_dialogObj.SetActive(false);
        m_labelContent.text = TKLocalization.Localize(content);

        m_dialogObj.GetComponent<TweenAlpha>().ResetToBeginning();
        m_dialogObj.GetComponent<TweenAlpha>().PlayForward();

        m_dialogObj.SetActive(true);
    }
}
