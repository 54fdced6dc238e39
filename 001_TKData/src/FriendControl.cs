/*
 * A friends panel that rebuilds a scroll list with one entry per friend on Init and on refresh,
 * and shows a no-friends label when the list is empty. While enabled, it watches the friend list
 * and only marks itself dirty when the list changes.
 */
using UnityEngine;

public class FriendControl : GameUIControlBase
{
    private ScrollViewControl m_ScrollViewControl;
    GameObject m_noFriend;

    protected override void Awake()
    {
        m_ScrollViewControl = QuickTool.FindChildRecursively(transform, "UI_ScrollView_Friend").gameObject.GetComponent<ScrollViewControl>();
        m_noFriend = QuickTool.FindChildRecursively(transform, "Label_NoFriends").gameObject;
        base.Awake();
    }

    public override void Init()
    {
        base.Init();
        SetDetail();
    }

    public override void Deinit()
    {
        base.Deinit();
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a hidden panel from receiving
    /// friend-list changes.
    /// </summary>
    protected override void OnEnable()
    {
        Singleton<TKData.GameDataCenter>.Instance.FriendList.AddObserve(OnTkFriendListChange);
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        Singleton<TKData.GameDataCenter>.Instance.FriendList.RemoveObserve(OnTkFriendListChange);
        base.OnDisable();
    }
    protected override void RefreshUI()
    {
        base.RefreshUI();
        SetDetail();
    }
    private void SetDetail()
    {
        // The scroll view is reset first so that entries are not appended to a previous build;
        // three friends give Add(0), Add(1), Add(2).
        m_ScrollViewControl.Init();
        int index = 0;
        int length = Singleton<TKData.GameDataCenter>.Instance.FriendList.DataHandler.Count;
        m_noFriend.SetActive(length == 0);
        for (int i = 0; i < length; ++i)
        {
            m_ScrollViewControl.Add(index++);
        }
        m_ScrollViewControl.ResetPosition();
    }

    public void OnClickClose()
    {
        // Closing goes through the UI manager by name rather than hiding this object directly.
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_Friend);
    }
    public void OnTkFriendListChange(TKBaseValue.MapArray<string, TKData.Friend> newvalue, TKBaseValue.MapArray<string, TKData.Friend> oldvalue)
    {
        UnityEngine.Debug.LogWarning("===> Refresh Friend UI");
        SetDirty();
    }
}
