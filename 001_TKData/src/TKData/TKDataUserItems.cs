/*
 * Tracks the player's items by item id and reports changes to observers. A house-list or login
 * reply replaces the whole collection and registers each id with TkDataTempBuy. A general reply
 * with a "_dataItem" object is merged into the existing items by a delegate that updates counts in
 * place. Each item's id equals its item id, so the key, id and itemid always match.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Collections;
using TKBaseValue;

namespace TKData
{
    public class UserItem
    {
        public UserItem() { }
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 道具数量
        /// </summary>
        public int num { get; set; }
        /// <summary>
        /// 道具id，对应道具表
        /// </summary>
        public int itemid { get; set; }

        /// <summary>
        /// Looks the config up in the data center on every access; nothing is cached.
        /// </summary>
        public ItemCfg itemcfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.ItemCfg[itemid];
            }
        }
        /// <summary>
        /// The key is the item id and the value is a bare count, e.g. key "12" with value 3 gives
        /// id 12, itemid 12, num 3.
        /// </summary>
        public void ReadFromJson(string key, JsonData data)
        {
            this.id = int.Parse(key);
            this.itemid = this.id;
            this.num = int.Parse(data.ToString());
        }
    }
    public class TKDataUserItems : ObserveData<MapArray<int, UserItem>>
    {
        private static NetResponseAnalyze<MapArray<int, UserItem>> eh = null;
        /// <summary>
        /// Applies a partial item diff to the given collection in place and returns null on every
        /// path.
        /// </summary>
        private NetResponseAnalyze<MapArray<int, UserItem>> m_DelegateRewardDataAnalyze = new NetResponseAnalyze<MapArray<int, UserItem>>((data, items) => {
            // Items missing from the diff keep their counts; a count below 1 removes a held item,
            // and counts below 1 for new keys are still added.
            if (data.Count == 0)
            {
                return null;
            }
            ICollection<string> keys = data.Keys;
            string[] keyArr = new string[data.Count];
            keys.CopyTo(keyArr, 0);
            for (var i = 0; i < keyArr.Length; i++)
            {
                int itemId = Convert.ToInt32(keyArr[i]);
                int count = Convert.ToInt32(data[keyArr[i]].ToString());
                if (items.MapValue.ContainsKey(itemId))
                {
                    UserItem item = items.GetValue(itemId);
                    item.num = count;
                    if (item.num < 1)
                        items.Remove(itemId);
                }
                else
                {
                    UserItem item = new UserItem();
                    item.id = itemId;
                    item.itemid = itemId;
                    item.num = count;
                    // A new key is added even with a count of 0 or less, as the note above says.
                    items.Add(itemId, item);
                }
            }
            return null;
        });
        public TKDataUserItems()
        {
            m_pValue = new MapArray<int, UserItem>();
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetHouseList, OnServerResponse_GetHouseList);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SppLogin, OnServerResponse_GetHouseList);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.Every, OnServerResponse_Every);
        }

        /// <summary>
        /// Handles both the house-list and the login reply. It clears first, so items missing from
        /// the reply are dropped. Observers are notified even when the list is empty.
        /// </summary>
        void OnServerResponse_GetHouseList(JsonData data)
        {
            data = data["itemList"];
            m_pValue.Clear();
            if (data.Count > 0)
            {
                ICollection<string> keys = data.Keys;
                string[] keyArr = new string[data.Count];
                keys.CopyTo(keyArr, 0);
                for (var i = 0; i < keyArr.Length; i++)
                {
                    JsonData itemData = data[keyArr[i]];
                    UserItem item = new UserItem();
                    item.ReadFromJson(keyArr[i], itemData);
                    m_pValue.Add(item.id, item);
                    Singleton<GameDataCenter>.Instance.TkDataTempBuy.Add(item.id);
                }
            }
            Notice();
        }
        void OnServerResponse_Every(JsonData data)
        {
            // Replies without "_dataItem" leave items untouched and notify nobody.
            if (data != null && data.Keys.Contains("_dataItem"))
            {
                m_DelegateRewardDataAnalyze(data["_dataItem"], m_pValue);
                Notice();
            }
        }
    }
}
