/*
 * Wraps the YouMe instant-messaging SDK for the game. Init registers this singleton as the SDK's
 * login, contact, message, group and download listener, then logs in under an id built from the
 * player's PUID and server id. Outgoing private and world-room text is wrapped as JSON in a
 * YoumeMsg before sending. SDK callbacks are turned into the public Action hooks or into
 * continuations stored by the Register methods. Init must run before the send and friend-request
 * methods, which otherwise only log an error; LogOut clears the initialized flag so Init can run
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TKData;
using YouMe;
using LitJson;

/// <summary>
/// Payload that LitJson serializes into the body of each text message this class sends, for example
/// {"Uid":"1001_3","Name":"...","Content":"hi"}. OnRecvMessage passes text content to the receive
/// hooks unparsed.
/// </summary>
public class YoumeMsg
{
    /// <summary>
    /// Sender id, in the same PUID_serverId form as the login id.
    /// </summary>
    public string Uid = string.Empty;
    public string Name = string.Empty;
    public string Content = string.Empty;
}

public class TKChatMgr : Singleton<TKChatMgr>, YouMeIMContactListen, YouMeIMDownloadListen, YouMeIMGroupListen, YouMeLoginListen, YouMeIMMessageListen
{
    /// <summary>
    /// Stops Init from registering and logging in twice. It is set before the SDK calls and cleared
    /// only by LogOut.
    /// </summary>
    private bool m_Init = false;

    /// <summary>
    /// Called from OnRecvMessage with the raw text content of room messages; while null, room text
    /// is only logged.
    /// </summary>
    public Action<string> OnReceiveMessageRoom = null;
    public Action<string> OnReceiveMessagePrivate = null;
    /// <summary>
    /// Receives the inviter's id and the invitation reason joined by '+', for example
    /// "1001_3+hello".
    /// </summary>
    public Action<string> OnReceiveNewFriend = null;
    /// <summary>
    /// Raised only on an agree event in OnAddContactResponse.
    /// </summary>
    public Action<string> OnInvitedFriendAccept = null;
    public Action<string> OnInvitedFriendDenie = null;

    /// <summary>
    /// One-shot continuation: OnLogin runs it and then sets it back to null, so it must be
    /// registered again before the next login.
    /// </summary>
    private Action m_ActionAfterLogin = null;
    /// <summary>
    /// One-shot like the login continuation, but run and cleared by OnJoinGroupResponse.
    /// </summary>
    private Action m_ActionAfterJoinWorld = null;
    /// <summary>
    /// Unlike the two continuations above, this one is kept after it fires, so it receives every
    /// contact-list response.
    /// </summary>
    private Action<List<string>> m_ActionAfterGetContactList = null;

    /// <summary>
    /// Holds only the prefix until Init appends the server id; server 3 gives "PelbefenWorld_3".
    /// JoinWorld, LeaveWorld and SendWorld all use it as the room id.
    /// </summary>
    private string m_WorldId = "PelbefenWorld_";
    private string m_LoginId = string.Empty;

    public void Init()
    {
        if (!m_Init)
        {
            m_Init = true;
            // The listeners are set before Init and Login so the login result and later callbacks
            // reach this object.
            YouMeIMAPI.Instance().SetLoginListen(this);
            YouMeIMAPI.Instance().SetContactListen(this);
            YouMeIMAPI.Instance().SetMessageListen(this);
            YouMeIMAPI.Instance().SetGroupListen(this);
            YouMeIMAPI.Instance().SetDownloadListen(this);
            YouMeIMAPI.Instance().Init("YOUR_YOUME_APP_KEY", "YOUR_YOUME_APP_SECRET");
            LogManager.Log("youme engine init");
            // Reads the player's PUID and server id, so GameDataCenter must hold them before Init
            // runs; PUID "1001" and server 3 give "1001_3".
            m_LoginId = GameDataCenter.Instance.UserInfo.PUID + "_" + GameDataCenter.Instance.ServerId;
            m_WorldId = "PelbefenWorld_" + GameDataCenter.Instance.ServerId;
            YouMeIMAPI.Instance().Login(m_LoginId, "YOUR_YOUME_LOGIN_TOKEN");
        }
    }

    public void JoinWorld()
    {
        YouMeIMAPI.Instance().JoinChatRoom(m_WorldId);
    }

    public void LeaveWorld()
    {
        YouMeIMAPI.Instance().LeaveChatRoom(m_WorldId);
    }

    public void LogOut()
    {
        Debug.Log("===> 登出");
        // When not initialized, only the log line runs. After logout the send methods refuse until
        // Init is called again.
        if (m_Init)
        {
            YouMeIMAPI.Instance().Logout();
            m_Init = false;
        }
    }

    public void SendPrivate(string pTargetId, string pMsg)
    {
        if (!m_Init)
        {
            LogManager.LogError("===> Send Without Init");
            return;
        }
        int requestId = 0;
        // Each send builds a fresh payload from the current user data, so a nickname change shows
        // up in the next message.
        YoumeMsg tmpMsg = new YoumeMsg();
        tmpMsg.Uid = GameDataCenter.Instance.UserInfo.PUID + "_" + GameDataCenter.Instance.ServerId;
        tmpMsg.Name = GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname;
        tmpMsg.Content = pMsg;
        // requestId is passed by ref for the SDK to fill in; it is not read afterwards, and the
        // returned code is only logged.
        LogManager.Log(YouMeIMAPI.Instance().SendTextMessage(pTargetId, YouMeIMChatType.ChatType_PrivateChat, JsonMapper.ToJson(tmpMsg), ref requestId));
    }

    public void SendWorld(string pMsg)
    {
        if (!m_Init)
        {
            LogManager.LogError("===> Send Without Init");
            return;
        }
        int requestId = 0;
        YoumeMsg tmpMsg = new YoumeMsg();
        tmpMsg.Uid = GameDataCenter.Instance.UserInfo.PUID + "_" + GameDataCenter.Instance.ServerId;
        tmpMsg.Name = GameDataCenter.Instance.UserAccountInfo.DataHandler.nickname;
        tmpMsg.Content = pMsg;
        // Sends with the room chat type and m_WorldId as the target; OnRecvMessage on a receiving
        // client routes this type to OnReceiveMessageRoom.
        LogManager.Log(YouMeIMAPI.Instance().SendTextMessage(m_WorldId, YouMeIMChatType.ChatType_RoomChat, JsonMapper.ToJson(tmpMsg), ref requestId));
    }

    public void GetContactList()
    {
        YouMeIMAPI.Instance().GetContactList();
    }

    public void GetOfflineMsg()
    {
        YouMeIMAPI.Instance().GetContactOfflineMessage();
    }

    public void AddFriend(string pFriendId)
    {
        if (!m_Init)
        {
            LogManager.LogError("===> Send Without Init");
            return;
        }
        // Sends the request with a fixed reason string; the other side's answer arrives in
        // OnAddContactResponse.
        YouMeIMAPI.Instance().AddContact(pFriendId, "加个好友吧");
    }

    public void AcceptFriend(string pFriendId, Action pActionNext = null)
    {
        YouMeIMAPI.Instance().AgreeContactInvited(pFriendId);
    }

    public void RefuseFriend(string pFriendId, Action pActionNext = null)
    {
        // Refuses with a fixed reason string.
        YouMeIMAPI.Instance().RefuseContactInvited(pFriendId, "就是不喜欢你");
    }

    public void RegisterActionAfterLogin(Action pActionNext=null)
    {
        // Replaces any earlier continuation; passing null cancels it.
        m_ActionAfterLogin = pActionNext;
    }

    public void RegisterActionAfterJoinWorld(Action pActionNext = null)
    {
        m_ActionAfterJoinWorld = pActionNext;
    }

    public void RegisterActionAfterGetContactList(Action<List<string>> pActionNext)
    {
        m_ActionAfterGetContactList = pActionNext;
    }

    public void RegisterActionAfterGetOfflineMsg(Action<List<string>> pActionNext=null)
    {

    }

//#####################################################################
// Youme Listener                                                      #
//#####################################################################

    private void Log(string pLog)
    {
        // Every listener log shares the "===> " prefix and the warning level.
        Debug.LogWarning("===> " + pLog);
    }

// YouMeLoginListen
    public void OnLogin(YouMeIMErrorCode errorcode, YouMeContactInfo contactinfo)
    {
        Log("OnLogin: errorcode" + errorcode + " contact: " + contactinfo.YouMeID);
        // Fires once for whatever errorcode arrives, then clears itself.
        if (m_ActionAfterLogin != null)
        {
            m_ActionAfterLogin();
            m_ActionAfterLogin = null;
        }
    }

    public void OnLogout()
    {
        Log("OnLogout");
    }

// YouMeIMGroupListen
	public void OnJoinGroupRequest(YouMeIMErrorCode errorcode, string strGroupID)
    {
        Log("OnJoinGroupResponse: " + errorcode + " contact: " + strGroupID);
    }

	public void OnJoinGroupResponse(YouMeIMErrorCode errorcode, YouMeIMGroupEvent evt, YouMeGroupInfo groupInfo)
    {
        Log("OnJoinGroupResponse: " + errorcode + " groupevent: " + evt + " " + groupInfo.GroupID + " " + groupInfo.GroupName
                    + groupInfo.GroupType);
        // Uses the same one-shot pattern as OnLogin, for the continuation stored by
        // RegisterActionAfterJoinWorld.
        if (m_ActionAfterJoinWorld != null)
        {
            m_ActionAfterJoinWorld();
            m_ActionAfterJoinWorld = null;
        }
    }

// YouMeIMContactListen
	public void OnGetContactList(YouMeIMErrorCode errorcode, LinkedList<YouMeContactInfo> contactinfo)
    {
        Log("OnGetContactList : " + errorcode);
        // Collects only the ids, in the SDK's list order; when there are no contacts, the
        // continuation gets an empty list.
        List<string> tmpList = new List<string>();
        foreach (YouMeContactInfo tmpInfo in contactinfo)
        {
            Log("OnGetContactList contact:" + tmpInfo.YouMeID);
            tmpList.Add(tmpInfo.YouMeID);
        }
        if (m_ActionAfterGetContactList != null)
        {
            m_ActionAfterGetContactList(tmpList);
        }
    }

	public void OnAddContactRequest(YouMeIMErrorCode errorcode, string strYouMeID)
    {
        Log("OnAddContactRequest:" + errorcode + " contact:" + strYouMeID);
    }

	public void OnAddContactResponse(YouMeIMContactEvent evtType, YouMeContactInfo contactinfo)
    {
        Log("OnAddContactResponse:" + evtType + " contact:" + contactinfo.YouMeID);
//接受对方请求回调
        if (OnInvitedFriendAccept != null)
        {
            // Other event types are ignored, and a refusal is only logged.
            if (evtType == YouMeIMContactEvent.AddContactEvent_Agree)
            {
                OnInvitedFriendAccept(contactinfo.YouMeID);
            }
            else if (evtType == YouMeIMContactEvent.AddContactEvent_Refuse)
            {
                Debug.LogWarning("===> 被 " + contactinfo.YouMeID + " 拒绝");
            }
        }
    }

	public void OnReceiveContactInvited(YouMeContactInfo contactinfo, string strReason)
    {
        Log("OnReceiveContactInvited:" + contactinfo.YouMeID + " strReason:" + strReason);
        if (OnReceiveNewFriend!= null)
        {
            OnReceiveNewFriend(contactinfo.YouMeID + "+" + strReason);
        }
    }

	public void OnContactInvitedResponse(YouMeIMErrorCode errorcode, YouMeIMContactEvent evtType, string strYouMeID)
    {
        Log("OnContactInvitedResponse:" + strYouMeID + " YouMeIMContactEvent:" + evtType);
    }

	public void OnContactBeDeleted(string strYouMeID)
    {
        Log("OnContactBeDeleted:" + strYouMeID);
    }

	public void OnDeleteContactResponse(YouMeIMErrorCode errorcode, string strYouMeID)
    {
        Log("OnDeleteContactResponse:" + strYouMeID);
    }

	public void OnContactLogin(string strYouMeID)
    {
        Log("OnContactLogin:" + strYouMeID);
    }

	public void OnContactLogout(string strYouMeID)
    {
        Log("OnContactLogout:" + strYouMeID);
    }

// YouMeIMMessageListen
	public void OnSendMessageStatus(int iRequestID, YouMeIMErrorCode errorcode)
    {
        Log("OnSendMessageStatus request:" + iRequestID + " errorcode:" + errorcode);
    }

	public void OnRecvMessage(YouMeMessageInfoBase message) 
    {
        // Text bodies are routed by chat type; text with any other chat type is only logged.
        if (message.MessageType == YouMeIMMessageBodyType.MessageBodyType_TXT)
        {
            YouMeTextMessage textmesg = (YouMeTextMessage)message;
            Log("OnRecvMessage text : " + textmesg.Content + " send : " + textmesg.SenderID + " recv : " + textmesg.RecvID);
            if(message.ChatType == YouMeIMChatType.ChatType_PrivateChat)
            {
                if(OnReceiveMessagePrivate != null)
                {
                    OnReceiveMessagePrivate(textmesg.Content);
                }
            }
            else if(message.ChatType == YouMeIMChatType.ChatType_RoomChat)
            {
                if(OnReceiveMessageRoom != null)
                {
                    OnReceiveMessageRoom(textmesg.Content);
                }
            }
        }
        else if (message.MessageType == YouMeIMMessageBodyType.MessageBodyType_CustomMesssage)
        {
            YouMeCustomMessage messageInfo = (YouMeCustomMessage)message;
            // Custom bodies are byte arrays, so they are logged as Base64 and passed to no hook.
            Log("OnRecvMessage custom:" + Convert.ToBase64String(messageInfo.Content) + " send:" + messageInfo.SenderID + "recv:" + messageInfo.RecvID);
        }
        else if (message.MessageType == YouMeIMMessageBodyType.MessageBodyType_Voice)
        {
            YouMeVoiceMessage messageInfo = (YouMeVoiceMessage)message;
            Debug.Log("OnRecvMessage voice:" + messageInfo.Text + " send:" + messageInfo.SenderID + "recv:" + messageInfo.RecvID);
            // Every voice message is downloaded to the same fixed path; the result comes back
            // through the download listener registered in Init.
            YouMeIMAPI.Instance().DownloadAudioFile(messageInfo.Serial, "/sdcard/KnTemp.wav");
        }
    }

	public void OnSendAudioMessageStatus(int iRequestID, YouMeIMErrorCode errorcode, string strText, string strAudioPath)
    {
        Debug.Log("OnSendAudioMessageStatus request:" + iRequestID + "errorcode:" + errorcode + " text:" + strText + " path:" + strAudioPath);
    }

// YouMeIMDownloadListen
    public void OnDownload(int iRequestID, YouMeIMErrorCode errorcode, string strSavePath)
    {
        // Only logs the save path; no hook is raised.
        Debug.LogWarning("===> path " + strSavePath);
    }
}
