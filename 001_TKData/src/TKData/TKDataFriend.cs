/*
 * Keeps the player's friends in a string-keyed MapArray and updates it from three sources: the
 * GetFriendList server response, a new-friend notice string and an accepted-invite notice. Each
 * source builds its Friend with a different constructor, and every change to the map is followed
 * by Notice. A friend from a new-friend notice starts with isnew true until AcceptFriend clears
 * the flag or RefuseFriend removes the entry.
 */
using System;
using System.Collections.Generic;
using LitJson;
using TKMsg;
using UnityEngine;

namespace TKData
{
    public class Friend
    {
        public Friend(){}

        /// <summary>
        /// Expects text in the form uid+reason, e.g. "1001_3+search" gives uid "1001_3" and
        /// addreason "search". Text with no '+' makes the parts[1] read throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Friend(string pInfo)
        {
            string[] parts = pInfo.Split(new char[] { '+' });
            this.uid = parts[0];
            this.addreason = parts[1];
            this.name = string.Empty;
            this.isnew = true;
        }

        public Friend(JsonData pJsonData)
        {
            // The uid joins PUID and serverid with an underscore, e.g. PUID 1001 and serverid 3
            // give "1001_3", the same form as the uid taken from a new-friend notice.
            uid = pJsonData["PUID"] + "_" + pJsonData["serverid"];
            name = pJsonData["nickname"].ToString();
            isnew = false;
        }


        public string uid { get; set; }

        public string name { get; set; }

        public string addreason { get; set; }

        public bool isnew { get; set; }
    }

    public class TkDataFriend : ObserveData<TKBaseValue.MapArray<string, Friend>>
    {
        public TkDataFriend()
        {
            m_pValue = new TKBaseValue.MapArray<string, Friend>();

            // The list response is handled only after an instance has been built, because the
            // handler is registered here.
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetFriendList, OnServerResponse);

        }

        public void GetFriendsInfo(List<string> pFriendIds)
        {
        }

        private void OnServerResponse(JsonData data)
        {
            if (data != null)
            {
                // Each array element becomes one Friend keyed by its combined uid. A null response
                // skips the loop but still reaches Notice.
                for (int i = 0; i < data.Count; i++)
                {
                    Friend friend = new Friend(data[i]);
                    m_pValue.Add(friend.uid, friend);
                }
            }
            Notice();
        }

        public void NewFriendResponse(string pInfo)
        {
            Friend friend = new Friend(pInfo);
            m_pValue.Add(friend.uid, friend);
            Notice();
        }

        public void InviteFriendAcceptResponse(string pInfo)
        {
            Debug.LogWarning("===> 对方接受我的好友请求");
            Friend friend = new Friend();
            friend.uid = pInfo;
            friend.isnew = false;
            m_pValue.Add(friend.uid, friend);
            Notice();
        }

        public void RefuseFriend(string pUid)
        {
            m_pValue.Remove(pUid);
            Notice();
        }

        public void AcceptFriend(string pUid)
        {
            // The GetValue result is used directly, so pUid has to be in the map already.
            m_pValue.GetValue(pUid).isnew = false;
            Notice();
        }
    }
}
