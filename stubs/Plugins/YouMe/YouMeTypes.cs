// Stands in for the YouMe IM SDK's data types, codes and listener interfaces.
using System.Collections.Generic;

namespace YouMe
{
    /// <summary>Result of a call.</summary>
    public enum YouMeIMErrorCode
    {
        Success,
        NotLogin,
        ParamInvalid,
    }

    public enum YouMeIMChatType
    {
        ChatType_PrivateChat,
        ChatType_RoomChat,
    }

    public enum YouMeIMContactEvent
    {
        AddContactEvent_Agree,
        AddContactEvent_Refuse,
    }

    public enum YouMeIMGroupEvent
    {
        GroupEvent_Join,
    }

    public enum YouMeIMMessageBodyType
    {
        MessageBodyType_TXT,
        MessageBodyType_CustomMesssage,
        MessageBodyType_Voice,
    }

    /// <summary>A user of the chat service.</summary>
    public class YouMeContactInfo
    {
        public string YouMeID { get; set; }
    }

    /// <summary>A chat room.</summary>
    public class YouMeGroupInfo
    {
        public string GroupID { get; set; }
        public string GroupName { get; set; }
        public int GroupType { get; set; }
    }

    /// <summary>A received message: who sent it to whom, in which chat.</summary>
    public class YouMeMessageInfoBase
    {
        public YouMeIMMessageBodyType MessageType { get; set; }
        public YouMeIMChatType ChatType { get; set; }
        public string SenderID { get; set; }
        public string RecvID { get; set; }
        public ulong Serial { get; set; }
    }

    public class YouMeTextMessage : YouMeMessageInfoBase
    {
        public string Content { get; set; }
    }

    /// <summary>Only named by the game; this stand-in never sends one.</summary>
    public class YouMeCustomMessage : YouMeMessageInfoBase
    {
        public byte[] Content { get; set; }
    }

    /// <summary>Only named by the game; this stand-in never sends one.</summary>
    public class YouMeVoiceMessage : YouMeMessageInfoBase
    {
        public string Text { get; set; }
    }

    public interface YouMeLoginListen
    {
        void OnLogin(YouMeIMErrorCode errorcode, YouMeContactInfo contactinfo);
        void OnLogout();
    }

    public interface YouMeIMContactListen
    {
        void OnGetContactList(YouMeIMErrorCode errorcode, LinkedList<YouMeContactInfo> contactinfo);
        void OnAddContactRequest(YouMeIMErrorCode errorcode, string strYouMeID);
        void OnAddContactResponse(YouMeIMContactEvent evtType, YouMeContactInfo contactinfo);
        void OnReceiveContactInvited(YouMeContactInfo contactinfo, string strReason);
        void OnContactInvitedResponse(YouMeIMErrorCode errorcode, YouMeIMContactEvent evtType, string strYouMeID);
        void OnContactBeDeleted(string strYouMeID);
        void OnDeleteContactResponse(YouMeIMErrorCode errorcode, string strYouMeID);
        void OnContactLogin(string strYouMeID);
        void OnContactLogout(string strYouMeID);
    }

    public interface YouMeIMMessageListen
    {
        void OnSendMessageStatus(int iRequestID, YouMeIMErrorCode errorcode);
        void OnRecvMessage(YouMeMessageInfoBase message);
        void OnSendAudioMessageStatus(int iRequestID, YouMeIMErrorCode errorcode, string strText, string strAudioPath);
    }

    public interface YouMeIMGroupListen
    {
        void OnJoinGroupRequest(YouMeIMErrorCode errorcode, string strGroupID);
        void OnJoinGroupResponse(YouMeIMErrorCode errorcode, YouMeIMGroupEvent evt, YouMeGroupInfo groupInfo);
    }

    public interface YouMeIMDownloadListen
    {
        void OnDownload(int iRequestID, YouMeIMErrorCode errorcode, string strSavePath);
    }
}
