using UnityEngine;

/// <summary>
/// Base of every screen. Awake registers the screen with GameUIControlManager and its responses with
/// GameHttpResponseManger; OnDestroy undoes both. The manager calls Init on each show and Deinit on
/// each hide. A redraw of the screen that the tutorial step names shows the step's hint.
/// </summary>
public class GameUIControlBase : GameMonoBehaviour
{
    /// <summary>
    /// Older message ids: each is the UIControlName value of the screen that handles it.
    /// </summary>
    public enum MsgType
    {
        /// <summary>
        /// Message 0 sets the top bar's title.
        /// </summary>
        REFRESH = UIControlName.UI_Top,
        /// <summary>
        /// Message 0 shows the text in the message box.
        /// </summary>
        MSG_NotifyNeedDownloadChecksums = UIControlName.UI_MessageBox,
    }

    /// <summary>
    /// The screen's messages; a control fills it before base.Awake().
    /// </summary>
    protected MsgHandler m_msgHandler;

    private bool m_dirty;

    protected virtual void Awake()
    {
        if (m_msgHandler != null)
        {
            QuickTool.SetMsgHandlerBhv(gameObject, m_msgHandler);
        }
        Singleton<GameUIControlManager>.Instance.Register(this);
        AddResponse();
    }

    /// <summary>
    /// Runs on every show; the screen is redrawn on its next Update.
    /// </summary>
    public virtual void Init()
    {
        SetDirty();
    }

    /// <summary>
    /// Runs on every hide.
    /// </summary>
    public virtual void Deinit()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
        if (m_dirty)
        {
            m_dirty = false;
            RefreshUI();
            // A screen that the tutorial step targets gets its hint each time it is redrawn.
            if (Singleton<GameTutorialManager>.Instance.TargetUI == name)
            {
                Singleton<GameTutorialManager>.Instance.ApplyTutorial((int)System.Enum.Parse(typeof(UIControlName), name));
            }
        }
    }

    protected virtual void RefreshUI()
    {
    }

    public virtual void AddResponse()
    {
    }

    public virtual void RemoveResponse()
    {
    }

    protected virtual void OnDestroy()
    {
        RemoveResponse();
        Singleton<GameUIControlManager>.Instance.Unregister(this);
    }

    protected virtual void OnApplicationQuit()
    {
    }

    /// <summary>
    /// The next Update calls RefreshUI.
    /// </summary>
    public void SetDirty()
    {
        m_dirty = true;
    }

    public void UIHideSelf()
    {
        Singleton<GameUIControlManager>.Instance.HideUI(name);
    }
}
