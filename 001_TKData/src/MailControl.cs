/*
 * Shows the player's mail as a list and a detail view. Init hides both panels and requests the
 * list. The reply, handled only while the object is enabled, fills two index-aligned lists: mail
 * data and list entries. Clicking an entry uses its index to show the detail. Closing the detail
 * sends a read request, and its reply removes that index from both lists and opens the reward
 * list.
 */
using UnityEngine;
using TKData;
using LitJson;
using TKMsg;
using System;
using System.Collections.Generic;

#pragma warning disable
public class MailControl : GameUIControlBase
{
    /// <summary>
    /// 邮件样式
    /// </summary>
    public GameObject m_mailObj;
    /// <summary>
    /// 邮件列表
    /// </summary>
    private UIGrid m_mailListGrid;
    /// <summary>
    /// 邮件内容
    /// </summary>
    private UITable m_mailDetailTable;

    Transform m_mailListPanel, m_mailDetail;

    List<GameObject> m_mailObjList;
    List<TKDataMail> m_mailDataList;
    TKDataMail m_activeMailData;

    protected override void Awake()
    {
        m_mailObjList = new List<GameObject>();
        m_mailDataList = new List<TKDataMail>();
        m_mailListGrid = QuickTool.FindChildRecursively(transform, "GridMailList").GetComponent<UIGrid>();
        m_mailDetailTable = QuickTool.FindChildRecursively(transform, "TableMailDetail").GetComponent<UITable>();
        m_mailListPanel = QuickTool.FindChildRecursively(transform, "ContainerMailList");
        m_mailDetail = QuickTool.FindChildRecursively(transform, "ContainerMailDetail");

        base.Awake();
    }

    public override void Init()
    {
        m_mailListPanel.gameObject.SetActive(false);
        m_mailDetail.gameObject.SetActive(false);
        TKMsgManager.MsgHandler.ClientReq_GetMailList();
        base.Init();
    }

    /// <summary>
    /// Both lists are cleared without destroying earlier entries; OnCloseClick destroys those.
    /// Entries are appended in reply order, so index i in each list refers to the same mail.
    /// </summary>
    void OnGetMailList(JsonData data)
    {
        JsonData mailList = data["mailList"];
        Int32 mailNum = mailList.Count;
        m_mailObjList.Clear();
        m_mailDataList.Clear();
        for (Int32 idx = 0; idx < mailNum; ++idx)
        {
            AddToMailList(mailList[idx]);
        }
        m_mailListPanel.gameObject.SetActive(true);
        m_mailListGrid.Reposition();
    }

    /// <summary>
    /// Removes only the first entry whose MailId matches. The reward list is shown even when no
    /// entry matches.
    /// </summary>
    void OnReadMail(JsonData data)
    {
        for (int i = 0; i < m_mailDataList.Count; ++i)
        {
            if (m_mailDataList[i].MailId == (int)data["mailid"])
            {
                m_mailDataList.RemoveAt(i);
                // Both lists drop the same index, so they stay aligned.
                DestroyImmediate(m_mailObjList[i]);
                m_mailObjList.RemoveAt(i);
                break;
            }
        }
        m_mailListGrid.Reposition();
        // 刷新列表关闭界面时领取到所有邮件
        GameUIControlManager.Instance.ShowUI(UIControlName.UI_RewardList);
    }

    void AddToMailList(JsonData data)
    {
        TKDataMail mailData = new TKDataMail();
        mailData.ReadFromJson(data);
        m_mailDataList.Add(mailData);

        // The template is cloned and the clone activated, so the template itself may stay
        // inactive.
        GameObject mailObj = Instantiate(m_mailObj) as GameObject;
        QuickTool.AttachParent(mailObj.transform, m_mailListGrid.transform);
        QuickTool.FindChildRecursively(mailObj.transform, "LabelTitle").GetComponent<UILabel>().text = mailData.Title;
        // SendTime is used as DateTime ticks, in 100-nanosecond units since year 1, and only the
        // date is shown.
        DateTime sendTime = new DateTime(mailData.SendTime);
        QuickTool.FindChildRecursively(mailObj.transform, "LabelTimeDetail").GetComponent<UILabel>().text = sendTime.ToString("yyyy-MM-dd");
        QuickTool.FindChildRecursively(mailObj.transform, "LabelSenderDetail").GetComponent<UILabel>().text = mailData.Sender;
        mailObj.SetActive(true);
        m_mailObjList.Add(mailObj);
    }

    #region responses
    /// <summary>
    /// Handlers are mapped only while enabled, so a list or read reply that arrives while this
    /// object is disabled is not handled here.
    /// </summary>
    protected override void OnEnable()
    {
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.GetMailList, OnGetMailList);
        GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.ReadMail, OnReadMail);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.GetMailList, OnGetMailList);
        GameHttpResponseManger.Instance.RemoveMap(TKMsgHandler.ResponseID.ReadMail, OnReadMail);
        base.OnDisable();
    }
    #endregion

    #region ButtonCallBack
    /// <summary>
    /// Destroys every entry, but both lists keep holding them until the next OnGetMailList clears
    /// them.
    /// </summary>
    public void OnCloseClick()
    {
        for (int idx = 0; idx < m_mailObjList.Count; ++idx)
        {
            DestroyImmediate(m_mailObjList[idx]);
        }
        m_mailListPanel.gameObject.SetActive(false);
        m_mailDetail.gameObject.SetActive(false);
        UIHideSelf();
    }

    public void OnMailElementClick(GameObject mailObj)
    {
        // IndexOf returns -1 for an object that is not in the list, which makes the indexer throw.
        m_activeMailData = m_mailDataList[m_mailObjList.IndexOf(mailObj)];
        QuickTool.FindChildRecursively(m_mailDetail, "LabelTitle").GetComponent<UILabel>().text = m_activeMailData.Title;
        QuickTool.FindChildRecursively(m_mailDetail, "LabelContent").GetComponent<UILabel>().text = m_activeMailData.Content;
        // Reward mail labels the close button with the getreward key; other mail uses close.
        if (m_activeMailData.Type == TKDataMail.Type_Reward)
        {
            QuickTool.FindChildRecursively(m_mailDetail, "LabelClose").GetComponent<UILabel>().text = TKLocalization.Localize("getreward");
        }
        else
        {
            QuickTool.FindChildRecursively(m_mailDetail, "LabelClose").GetComponent<UILabel>().text = TKLocalization.Localize("close");
        }
        m_mailListPanel.gameObject.SetActive(false);
        m_mailDetail.gameObject.SetActive(true);
        // The table is repositioned only after the detail panel has become active.
        m_mailDetailTable.Reposition();
    }

    /// <summary>
    /// Needs an open mail, because m_activeMailData is dereferenced. The read request goes out for
    /// every mail type, and the entry is removed only when the reply arrives.
    /// </summary>
    public void OnMailElementCloseClick()
    {
        TKMsgManager.MsgHandler.ClientReq_ReadMail(m_activeMailData.MailId);
        m_activeMailData = null;
        m_mailListPanel.gameObject.SetActive(true);
        m_mailDetail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only type 0 mail is marked read here; other types go back to the list unread and stay
    /// listed. This also needs an open mail.
    /// </summary>
    public void OnMaskClick()
    {
        // 读普通邮件
        if (m_activeMailData.Type == 0)
        {
            TKMsgManager.MsgHandler.ClientReq_ReadMail(m_activeMailData.MailId);
        }
        m_activeMailData = null;
        m_mailListPanel.gameObject.SetActive(true);
        m_mailDetail.gameObject.SetActive(false);
    }
    #endregion
}
