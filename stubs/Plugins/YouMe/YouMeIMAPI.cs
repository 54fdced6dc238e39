// Stands in for the YouMe IM SDK's YouMeIMAPI. The chat service is not rebuilt: every user of this process
// shares one in-process relay that logs users in, passes text to the members of a room or to a user, and keeps
// contacts. Each call is answered through the listeners that the caller set.
using System.Collections.Generic;
using System.Linq;

namespace YouMe
{
    /// <summary>
    /// The chat service as one user sees it.
    /// </summary>
    public class YouMeIMAPI
    {
        /// <summary>
        /// The API object of the process's current user, which Instance returns. A test with two players sets
        /// it to switch between them.
        /// </summary>
        internal static YouMeIMAPI s_Current;

        private static Dictionary<string, YouMeIMAPI> s_Online = new Dictionary<string, YouMeIMAPI>();
        private static Dictionary<string, HashSet<string>> s_Contacts = new Dictionary<string, HashSet<string>>();
        /// <summary>Open invitations: invited user -> (asking user -> reason).</summary>
        private static Dictionary<string, Dictionary<string, string>> s_Invites = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>Private messages kept for a user who was not logged in.</summary>
        private static Dictionary<string, List<YouMeMessageInfoBase>> s_Offline = new Dictionary<string, List<YouMeMessageInfoBase>>();
        private static int s_RequestID;
        private static ulong s_Serial;

        private YouMeLoginListen m_LoginListen;
        private YouMeIMContactListen m_ContactListen;
        private YouMeIMMessageListen m_MessageListen;
        private YouMeIMGroupListen m_GroupListen;
        private YouMeIMDownloadListen m_DownloadListen;
        /// <summary>Null while logged out.</summary>
        private string m_YouMeID;
        private HashSet<string> m_Rooms = new HashSet<string>();

        internal YouMeIMAPI()
        {
        }

        public static YouMeIMAPI Instance()
        {
            if (s_Current == null)
            {
                s_Current = new YouMeIMAPI();
            }
            return s_Current;
        }

        public void SetLoginListen(YouMeLoginListen listen)
        {
            m_LoginListen = listen;
        }

        public void SetContactListen(YouMeIMContactListen listen)
        {
            m_ContactListen = listen;
        }

        public void SetMessageListen(YouMeIMMessageListen listen)
        {
            m_MessageListen = listen;
        }

        public void SetGroupListen(YouMeIMGroupListen listen)
        {
            m_GroupListen = listen;
        }

        public void SetDownloadListen(YouMeIMDownloadListen listen)
        {
            m_DownloadListen = listen;
        }

        /// <summary>
        /// The relay takes any app key and secret.
        /// </summary>
        public YouMeIMErrorCode Init(string strAppKey, string strSecrect)
        {
            return YouMeIMErrorCode.Success;
        }

        /// <summary>
        /// Logs in with any password (token), then hands over the invitations that came while logged out.
        /// </summary>
        public YouMeIMErrorCode Login(string strYouMeID, string strPasswd)
        {
            m_YouMeID = strYouMeID;
            s_Online[strYouMeID] = this;
            m_LoginListen.OnLogin(YouMeIMErrorCode.Success, Contact(strYouMeID));
            foreach (KeyValuePair<string, string> invite in Entry(s_Invites, strYouMeID))
            {
                m_ContactListen.OnReceiveContactInvited(Contact(invite.Key), invite.Value);
            }
            return YouMeIMErrorCode.Success;
        }

        /// <summary>
        /// Logs out and leaves every room.
        /// </summary>
        public YouMeIMErrorCode Logout()
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            s_Online.Remove(m_YouMeID);
            m_YouMeID = null;
            m_Rooms.Clear();
            m_LoginListen.OnLogout();
            return YouMeIMErrorCode.Success;
        }

        public YouMeIMErrorCode JoinChatRoom(string strChatRoomID)
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            m_Rooms.Add(strChatRoomID);
            m_GroupListen.OnJoinGroupResponse(YouMeIMErrorCode.Success, YouMeIMGroupEvent.GroupEvent_Join, new YouMeGroupInfo { GroupID = strChatRoomID, GroupName = strChatRoomID });
            return YouMeIMErrorCode.Success;
        }

        public YouMeIMErrorCode LeaveChatRoom(string strChatRoomID)
        {
            return m_Rooms.Remove(strChatRoomID) ? YouMeIMErrorCode.Success : YouMeIMErrorCode.ParamInvalid;
        }

        /// <summary>
        /// Passes the text to the other logged-in members of room strRecvID, or to user strRecvID (kept until that
        /// user asks for offline messages when not logged in), then reports the send with the request id. A send
        /// with no recipient is refused.
        /// </summary>
        public YouMeIMErrorCode SendTextMessage(string strRecvID, YouMeIMChatType chatType, string strContent, ref int iRequestID)
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            if (string.IsNullOrEmpty(strRecvID))
            {
                return YouMeIMErrorCode.ParamInvalid;
            }
            iRequestID = ++s_RequestID;
            YouMeTextMessage message = new YouMeTextMessage { MessageType = YouMeIMMessageBodyType.MessageBodyType_TXT, ChatType = chatType, SenderID = m_YouMeID, RecvID = strRecvID, Serial = ++s_Serial, Content = strContent };
            YouMeIMAPI user;
            if (chatType == YouMeIMChatType.ChatType_RoomChat)
            {
                foreach (YouMeIMAPI member in s_Online.Values.Where(u => u != this && u.m_Rooms.Contains(strRecvID)).ToList())
                {
                    member.m_MessageListen.OnRecvMessage(message);
                }
            }
            else if (s_Online.TryGetValue(strRecvID, out user))
            {
                user.m_MessageListen.OnRecvMessage(message);
            }
            else
            {
                Entry(s_Offline, strRecvID).Add(message);
            }
            m_MessageListen.OnSendMessageStatus(iRequestID, YouMeIMErrorCode.Success);
            return YouMeIMErrorCode.Success;
        }

        public YouMeIMErrorCode GetContactList()
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            m_ContactListen.OnGetContactList(YouMeIMErrorCode.Success, new LinkedList<YouMeContactInfo>(Entry(s_Contacts, m_YouMeID).Select(Contact)));
            return YouMeIMErrorCode.Success;
        }

        /// <summary>
        /// Hands over the private messages kept while this user was logged out.
        /// </summary>
        public YouMeIMErrorCode GetContactOfflineMessage()
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            List<YouMeMessageInfoBase> messages = Entry(s_Offline, m_YouMeID);
            s_Offline.Remove(m_YouMeID);
            messages.ForEach(m_MessageListen.OnRecvMessage);
            return YouMeIMErrorCode.Success;
        }

        /// <summary>
        /// Invites strYouMeID to be a contact; a logged-in invitee hears of it at once, another at login.
        /// </summary>
        public YouMeIMErrorCode AddContact(string strYouMeID, string strReason)
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            Entry(s_Invites, strYouMeID)[m_YouMeID] = strReason;
            m_ContactListen.OnAddContactRequest(YouMeIMErrorCode.Success, strYouMeID);
            YouMeIMAPI invitee;
            if (s_Online.TryGetValue(strYouMeID, out invitee))
            {
                invitee.m_ContactListen.OnReceiveContactInvited(Contact(m_YouMeID), strReason);
            }
            return YouMeIMErrorCode.Success;
        }

        public YouMeIMErrorCode AgreeContactInvited(string strYouMeID)
        {
            return Answer(strYouMeID, YouMeIMContactEvent.AddContactEvent_Agree);
        }

        /// <summary>
        /// The asker learns of the refusal; the reason is not passed on.
        /// </summary>
        public YouMeIMErrorCode RefuseContactInvited(string strYouMeID, string strReason)
        {
            return Answer(strYouMeID, YouMeIMContactEvent.AddContactEvent_Refuse);
        }

        /// <summary>
        /// No voice message ever passes through the relay, so there is no audio to download.
        /// </summary>
        public YouMeIMErrorCode DownloadAudioFile(ulong iSerial, string strSavePath)
        {
            m_DownloadListen.OnDownload(++s_RequestID, YouMeIMErrorCode.ParamInvalid, strSavePath);
            return YouMeIMErrorCode.ParamInvalid;
        }

        /// <summary>
        /// Closes the invitation from strYouMeID; on agreement both become each other's contacts. The asker, if
        /// logged in, gets the answer.
        /// </summary>
        private YouMeIMErrorCode Answer(string strYouMeID, YouMeIMContactEvent evt)
        {
            if (m_YouMeID == null)
            {
                return YouMeIMErrorCode.NotLogin;
            }
            if (!Entry(s_Invites, m_YouMeID).Remove(strYouMeID))
            {
                return YouMeIMErrorCode.ParamInvalid;
            }
            if (evt == YouMeIMContactEvent.AddContactEvent_Agree)
            {
                Entry(s_Contacts, m_YouMeID).Add(strYouMeID);
                Entry(s_Contacts, strYouMeID).Add(m_YouMeID);
            }
            YouMeIMAPI asker;
            if (s_Online.TryGetValue(strYouMeID, out asker))
            {
                asker.m_ContactListen.OnAddContactResponse(evt, Contact(m_YouMeID));
            }
            m_ContactListen.OnContactInvitedResponse(YouMeIMErrorCode.Success, evt, strYouMeID);
            return YouMeIMErrorCode.Success;
        }

        private static YouMeContactInfo Contact(string strYouMeID)
        {
            return new YouMeContactInfo { YouMeID = strYouMeID };
        }

        /// <summary>
        /// The entry of map for id, added empty if missing.
        /// </summary>
        private static T Entry<T>(Dictionary<string, T> map, string id) where T : new()
        {
            T entry;
            if (!map.TryGetValue(id, out entry))
            {
                map[id] = entry = new T();
            }
            return entry;
        }
    }
}
