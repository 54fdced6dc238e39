/*
 * Runs the chat panel. Init resets the containers to the minimized view and starts the chat
 * manager, whose callbacks turn incoming JSON messages into NGUI link lines that are queued for
 * Update to display. Chat startup is chained: after login the contact list is fetched, then that
 * list requests friend details from the game server and joins the world channel, and joining
 * fetches offline messages. Clicking a sender's underlined name parses the link back into a uid
 * and a name and opens a popup offering add-friend or private chat. The popup stores the target id
 * that private sends use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using LitJson;
using TKData;
using TKBaseValue;

public class ChatControl : GameUIControlBase {
    public UIInput m_UIInput;
    public UITextList m_textList;
    public UILabel m_MsgLabel;
    GameObject m_Container_Pop;
    GameObject m_Container_Minimize;
    GameObject m_Container_Maximize;
    GameObject m_Container_Miyu;
    UrlClickControl m_UrlClickControl;
    UIInput m_MiyuUIInput;
    UITextList m_MiyutextList;
    GameObject m_Btn_AddFriend;
    UILabel m_PlayerName;
    UILabel m_ChatTarget;

    /// <summary>
    /// Uid of the player last picked through a chat link; add-friend and private send both use it.
    /// </summary>
    string m_AddFriendId;

    /// <summary>
    /// Lines waiting for the UI; the chat callbacks only append here, and Update moves the lines
    /// into the text lists.
    /// </summary>
    List<string> m_ReceiveMsgRoom = new List<string>();
    List<string> m_ReceiveMsgPrivate = new List<string>();

    /// <summary>
    /// Contact ids from the chat manager, passed on to the game server's friend-list request; each
    /// delivered list replaces the previous one.
    /// </summary>
    List<string> m_FriendIds = new List<string>();

    protected override void OnApplicationQuit()
    {
        DeInitChat();
    }

    protected override void OnDestroy()
    {
        DeInitChat();

        base.OnDestroy();
    }


    protected override void Awake() {
        m_Container_Minimize = QuickTool.FindChildRecursively(transform, "Container_Minimize").gameObject;
        m_Container_Maximize = QuickTool.FindChildRecursively(transform, "Container_Maximize").gameObject;
        m_Container_Pop = QuickTool.FindChildRecursively(transform, "Container_SinglePop").gameObject;
        m_Container_Miyu = QuickTool.FindChildRecursively(transform, "Container_miyu").gameObject;
        m_MiyuUIInput = QuickTool.FindChildRecursively(m_Container_Miyu.transform, "Chat Input").GetComponent<UIInput>();
        m_MiyutextList = QuickTool.FindChildRecursively(m_Container_Miyu.transform, "Chat Area").GetComponent<UITextList>();
        m_UrlClickControl = QuickTool.FindChildRecursively(transform, "WorldChat_Label").GetComponent<UrlClickControl>();
        m_PlayerName = QuickTool.FindChildRecursively(transform, "Label_m_PlayerName").gameObject.GetComponent<UILabel>();
        m_ChatTarget = QuickTool.FindChildRecursively(m_Container_Miyu.transform, "Label_m_ChatTarget").gameObject.GetComponent<UILabel>();
        m_Btn_AddFriend = QuickTool.FindChildRecursively(transform, "Btn_AddFriend").gameObject;

        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();
        GameDataCenter.Instance.FriendList.AddObserve(OnTkFriendListChange);
    }

    protected override void OnDisable() {
        base.OnDisable();
        GameDataCenter.Instance.FriendList.RemoveObserve(OnTkFriendListChange);
    }

    public override void Init()
    {
        m_Container_Pop.SetActive(false);
        m_Container_Miyu.SetActive(false);
        m_Container_Minimize.SetActive(true);
        m_Container_Maximize.SetActive(false);
        m_UrlClickControl.m_ActionUrlClick = SetPopDetail;
        InitChat();
        base.Init();
    }

    public override void Deinit()
    {
        DeInitChat();
        base.Deinit();
    }

    // Update is called once per frame
    protected override void Update () {
        // Takes at most one line from each queue per frame, oldest first, so a burst of N messages
        // appears over N frames. A room line also becomes the latest-message label text.
        base.Update();

        if (m_ReceiveMsgRoom.Count > 0) {
            m_textList.Add(m_ReceiveMsgRoom[0]);
            m_MsgLabel.text = m_ReceiveMsgRoom[0];
            m_ReceiveMsgRoom.RemoveAt(0);
        }
        if(m_ReceiveMsgPrivate.Count > 0) {
            m_MiyutextList.Add(m_ReceiveMsgPrivate[0]);
            m_ReceiveMsgPrivate.RemoveAt(0);
        }
    }

    protected override void RefreshUI()
    {
        base.RefreshUI();
    }

    void InitChat() {
        // Every room message is logged, parsed into a YoumeMsg and turned into a clickable line.
        Singleton<TKChatMgr>.Instance.OnReceiveMessageRoom = (v) => {
            Debug.Log("===> " + v);
            YoumeMsg msg = JsonMapper.ToObject<YoumeMsg>(v);
            var str = BuildChatLine(msg.Uid, msg.Name, msg.Content);

            m_ReceiveMsgRoom.Add(str);
        };
        Singleton<TKChatMgr>.Instance.OnReceiveMessagePrivate = (v) => {
            YoumeMsg msg = JsonMapper.ToObject<YoumeMsg>(v);
            var str = BuildChatLine(msg.Uid, msg.Name, msg.Content);
            
            // Private senders found in the friend map are coloured yellow, and all others pink.
            if(GameDataCenter.Instance.FriendList.DataHandler.MapValue.ContainsKey(msg.Uid)) {
                Debug.LogWarning("===> 好友信息，已处理");
                str = ChangeColor(str, ColorEnum.Yellow);
            }
            else {
                Debug.LogWarning("===> 陌生人信息，已处理");
                str = ChangeColor(str, ColorEnum.Pink);
            }

            m_ReceiveMsgRoom.Add(str);
        };

        Singleton<TKChatMgr>.Instance.OnReceiveNewFriend = (v) => { 
            GameDataCenter.Instance.FriendList.NewFriendResponse(v);
        };

        Singleton<TKChatMgr>.Instance.OnInvitedFriendAccept = (v) => {
            GameDataCenter.Instance.FriendList.InviteFriendAcceptResponse(v);
        };

            

        // Each registered action starts the next step of the startup chain, which begins only when
        // the manager's Init below is called.
        Singleton<TKChatMgr>.Instance.RegisterActionAfterJoinWorld(() => {
            Debug.LogWarning("===> 获取离线消息");
            Singleton<TKChatMgr>.Instance.GetOfflineMsg();
        });


        Singleton<TKChatMgr>.Instance.RegisterActionAfterGetContactList((v) => {
            m_FriendIds = v;
            TKMsg.TKMsgManager.MsgHandler.ClientReq_GetFriendList(m_FriendIds);
            Singleton<TKChatMgr>.Instance.JoinWorld();
        });
        

        Singleton<TKChatMgr>.Instance.RegisterActionAfterLogin(() => {
            Singleton<TKChatMgr>.Instance.GetContactList();
        });

        // Called after all callbacks and actions are set, so the chain is in place when the
        // manager starts.
        Singleton<TKChatMgr>.Instance.Init();
    }

    /// <summary>
    /// Shared by Deinit, OnDestroy and OnApplicationQuit.
    /// </summary>
    private void DeInitChat() {
        
        Singleton<TKChatMgr>.Instance.LogOut();
    }

    public void SetPopDetail(string pInfo) {
        Debug.LogWarning("===> " + pInfo);
        // The link text is "uid+name", as built by BuildChatLine; a '+' in the name stays in the
        // name. Input without a '+' throws on tagSplit[1].
        var tagSplit = pInfo.Split(new char[] { '+' }, 2);
        
        m_AddFriendId = tagSplit[0];
        // The own id is PUID and ServerId joined by "_", the same form used for locally built
        // lines, so clicking one's own name opens nothing.
        var selfUid = Singleton<TKData.GameDataCenter>.Instance.UserInfo.PUID + "_" + Singleton<TKData.GameDataCenter>.Instance.ServerId;
        if(selfUid == m_AddFriendId) {
            return;
        }
        // The add-friend button is hidden for players already in the friend map.
        if(GameDataCenter.Instance.FriendList.DataHandler.MapValue.ContainsKey(m_AddFriendId)) {
            m_Btn_AddFriend.gameObject.SetActive(false);
        }
        else {
            m_Btn_AddFriend.gameObject.SetActive(true);
        }
        // The name is escaped here because the link part holds it without NGUI escaping.
        m_PlayerName.text = NGUIText.EscapeSymbols(tagSplit[1]);
        m_Container_Pop.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removes every ']' so a value cannot end the [url=...] tag early; null is returned unchanged.
    /// </summary>
    private static string LinkValue(string pValue) {
        return pValue == null ? pValue : pValue.Replace("]", string.Empty);
    }

    /// <summary>
    /// E.g. uid 7_2, name Ann and content hi give "[url=7_2+Ann][u]Ann[/u][/url] : hi". The
    /// displayed name and the content go through NGUIText.EscapeSymbols so their own brackets are
    /// not read as markup.
    /// </summary>
    private static string BuildChatLine(string pUid, string pName, string pContent) {
        return "[url=" + LinkValue(pUid) + "+" + LinkValue(pName) + "][u]" + NGUIText.EscapeSymbols(pName) + "[/u][/url] : " + NGUIText.EscapeSymbols(pContent);
    }

    public void OnTkFriendListChange(MapArray<string, Friend> newvalue, MapArray<string, Friend> oldvalue) {
    }

    enum ColorEnum {
        Green,
        Pink,
        Yellow
    }

    /// <summary>
    /// Wraps the text in an NGUI hex colour tag closed by [-], e.g. Pink turns "x" into
    /// "[d02df9]x[-]"; any other value returns the text as it is.
    /// </summary>
    string ChangeColor(string pTxt, ColorEnum pColor) {
        switch(pColor) {
            case ColorEnum.Green:
                pTxt = "[a0fa28]" + pTxt + "[-]";
                break;
            case ColorEnum.Pink:
                pTxt = "[d02df9]" + pTxt + "[-]";
                break;
            case ColorEnum.Yellow:
                pTxt = "[fabc5a]" + pTxt + "[-]";
                break;
            default:
                break;

        }
        return pTxt;
    }

    /// <summary>
    /// Empty input is ignored. The line is echoed locally before the raw text is sent to the world
    /// channel, and then the field is cleared.
    /// </summary>
    public void OnClickSend() {
        if (string.IsNullOrEmpty(m_UIInput.value)) {
            return;
        }
        var selfUid = Singleton<TKData.GameDataCenter>.Instance.UserInfo.PUID + "_" + Singleton<TKData.GameDataCenter>.Instance.ServerId;
        var nickname = TKData.GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname;
        var str = BuildChatLine(selfUid, nickname, m_UIInput.value);
        m_textList.Add(str);
        m_MsgLabel.text = str;
        Singleton<TKChatMgr>.Instance.SendWorld(m_UIInput.value);
        m_UIInput.value = string.Empty;
    }
    /// <summary>
    /// Sends to the uid stored by the last SetPopDetail and echoes the line into the private chat
    /// list.
    /// </summary>
    public void OnClickMiyuSend() {
        var selfUid = Singleton<GameDataCenter>.Instance.UserInfo.PUID + "_" + Singleton<GameDataCenter>.Instance.ServerId;
        var nickname = GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname;
        var str = BuildChatLine(selfUid, nickname, m_MiyuUIInput.value);
        m_MiyutextList.Add(str);
        Singleton<TKChatMgr>.Instance.SendPrivate(m_AddFriendId, m_MiyuUIInput.value);
        m_MiyuUIInput.value = string.Empty;
    }


    public void OnButtonChatToMax() {
        m_Container_Minimize.SetActive(false);
        m_Container_Maximize.SetActive(true);
    }
    public void OnButtonChatToMin() {
        m_Container_Minimize.SetActive(true);
        m_Container_Maximize.SetActive(false);
    }

    /// <summary>
    /// The request goes to the chat manager with the last clicked uid, and the popup closes right
    /// away.
    /// </summary>
    public void OnClickAddFriend() {
        Debug.LogWarning("===> Add Friend");
        Singleton<TKChatMgr>.Instance.AddFriend(m_AddFriendId);
        OnClickClosePop();
    }

    /// <summary>
    /// The private chat header reuses the name shown in the popup.
    /// </summary>
    public void OnClickMiyu() {
        m_ChatTarget.text = m_PlayerName.text;
        m_Container_Miyu.SetActive(true);
        m_Container_Pop.gameObject.SetActive(false);
    }

    public void OnClickClosePop() {
        m_Container_Pop.gameObject.SetActive(false);
    }

    public void OnClickCloseMiyu() {
        m_Container_Miyu.SetActive(false);
    }
    public void OnClickNewMsg() {
        m_ChatTarget.text = "Todo";
        m_Container_Miyu.SetActive(true);
        m_Container_Pop.gameObject.SetActive(false);
    }

}
