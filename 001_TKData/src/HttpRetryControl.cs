/*
 * Retry dialog for failed HTTP requests: Retry asks the response manager to resend, Cancel closes
 * the dialog and cancels, and each showing replays its scale tweens.
 */
using UnityEngine;

public class HttpRetryControl : GameUIControlBase
{
    public UILabel m_Label;

    TweenScale[]  m_scaleTweens;


    public void UpdateLabel(string str)
    {
        m_Label.text = str;
    }

    /// <summary>
    /// Retry leaves the dialog open.
    /// </summary>
    public void OnButttonRetryClick()
    {
        GameHttpResponseManger.Instance.NetHttpRetry();
    }


    public void OnButttonCancelClick()
    {
        UIHideSelf();
        GameHttpResponseManger.Instance.NetHttpErrorCancel();
    }

    protected override void Awake()
    {
        base.Awake();

        m_scaleTweens = QuickTool.FindChildRecursively(this.transform, "widget").GetComponents<TweenScale>();
    }

    protected override void OnEnable()
    {
        // Awake runs before OnEnable, so m_scaleTweens already holds every TweenScale on the
        // widget child.
        for (int  i = 0; i < m_scaleTweens.Length; i++)
        {

            m_scaleTweens[i].ResetToBeginning();
            m_scaleTweens[i].PlayForward();

        }
        base.OnEnable();
    }

}
