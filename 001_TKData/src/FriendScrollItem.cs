/*
 * Fills a friend row from the data center's friend list at the given index. It shows the uid
 * joined to the name, and shows the accept and refuse buttons only for new entries. The button
 * handlers forward the decision for the friend from the last draw.
 */
using UnityEngine;
using TKData;

public class FriendScrollItem : ScrollViewItem {

    UILabel m_PlayerName;
    GameObject m_Btn_Refuse;
    GameObject m_Btn_Accept;

    Friend m_friend = null;
	
	void Awake () 
    {
        m_PlayerName     = QuickTool.FindChildRecursively(transform, "Label_m_PlayerName").gameObject.GetComponent<UILabel>();
        m_Btn_Refuse     = QuickTool.FindChildRecursively(transform, "Btn_Refuse").gameObject;
        m_Btn_Accept     = QuickTool.FindChildRecursively(transform, "Btn_Accept").gameObject;
	}

    public override void SetDetail(int pIndex)
    {
        base.SetDetail(pIndex);

        // The entry is cast with as, so anything that isn't a Friend becomes null.
        m_friend = Singleton<GameDataCenter>.Instance.FriendList.DataHandler.ValueIndex(pIndex) as Friend;

        // uid and name are joined with no separator, so uid 12 and name Ann show "12Ann".
        m_PlayerName.text = m_friend.uid + m_friend.name;

        // Both buttons always share one state: they are visible only when isnew is true.
        if (m_friend.isnew == false)
        {
            m_Btn_Refuse.SetActive(false);
            m_Btn_Accept.SetActive(false);
        }
        else
        {
            m_Btn_Refuse.SetActive(true);
            m_Btn_Accept.SetActive(true);
        }
    }

    /// <summary>
    /// Relies on m_friend from the last SetDetail. The chat manager is told first, then the local
    /// friend list is updated.
    /// </summary>
    public void OnClickAccept()
    {
        Singleton<TKChatMgr>.Instance.AcceptFriend(m_friend.uid, null);
        Singleton<GameDataCenter>.Instance.FriendList.AcceptFriend(m_friend.uid);
    }

    public void OnClickRefuse()
    {
        // Same order as accept: the chat manager first, then the local friend list.
        Singleton<TKChatMgr>.Instance.RefuseFriend(m_friend.uid, null);
        Singleton<GameDataCenter>.Instance.FriendList.RefuseFriend(m_friend.uid);
    }
}
