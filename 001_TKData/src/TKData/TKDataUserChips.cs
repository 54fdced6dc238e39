/*
 * Stores the player's chips in an int-keyed MapArray and rebuilds it from any of nine server
 * responses that may carry chip data. Each response is checked for "chipList" first and
 * "_dataChip" second. Whichever is found replaces the whole map, and a response with neither key
 * leaves the map as it is. Callers can then list the chips that can be composed or look one chip
 * up by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using TKMsg;

namespace TKData
{
    /// <summary>
    /// 装配零件 数据
    /// </summary>
    public class TKdataUserChips : ObserveData<TKBaseValue.MapArray<int, UserChip>>
    {
        public TKdataUserChips()
        {
            m_pValue = new TKBaseValue.MapArray<int, UserChip>();

            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SppLogin, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetHouseList, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.PVEFightExit, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.Enhance, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.EnhanceTank, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTechTank, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTaskReward, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.BuyLottery, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.ChipCompose, OnServerResponse);
        }

        /// <summary>
        /// Collects the keys of chips whose config has buildNum above zero, in the map's
        /// enumeration order.
        /// </summary>
        public List<int> GetChipsForCompose()
        {
            List<int> chipIds = new List<int>();
            foreach (KeyValuePair<int, UserChip> kvp in this.m_pValue.MapValue)
            {
                if (kvp.Value.chipCfg.buildNum > 0)
                {
                    chipIds.Add(kvp.Key);
                }
            }
            return chipIds;
        }

        /// <summary>
        /// 服务器下发数据
        /// </summary>
        /// <param name="data"></param>
        private void OnServerResponse(JsonData data)
        {
            // "chipList" takes priority; "_dataChip" is read only when "chipList" is absent.
            if (data.Keys.Contains("chipList"))
            {
                Refresh(data["chipList"]);
            }
            else if (data.Keys.Contains("_dataChip"))
            {
                Refresh(data["_dataChip"]);
            }
        }

        private void Refresh(JsonData data)
        {
            // The map is cleared before the read, so chips missing from the new data disappear.
            // Notice still runs when the object is empty.
            m_pValue.Clear();

            if (data.Count > 0)
            {
                ICollection<string> icKey = data.Keys;

                // The keys are copied into an array of data.Count entries, and each value is then
                // fetched by its key; the key string and value go to UserChip.ReadFromJson.
                string[] arrKeys = new string[data.Count];
                icKey.CopyTo(arrKeys, 0);
                for (int i = 0; i < arrKeys.Length; i++)
                {
                    JsonData subData = data[arrKeys[i]];

                    UserChip chip = new UserChip();
                    chip.ReadFromJson(arrKeys[i], subData);
                    // Entries are stored under chip.id as UserChip.ReadFromJson sets it, not under
                    // the raw key string.
                    m_pValue.Add(chip.id, chip);
                }
            }
            Notice();

        }

        public UserChip GetUserChip(int id)
        {
            if (m_pValue.MapValue.ContainsKey(id))
            {
                return m_pValue.GetValue(id);
            }
            else
            {
                // An unknown ID returns a fresh UserChip that is not added to the map, so callers
                // always get an object back but changes to it are not stored.
                return new UserChip(); 
            }
        }
    }
}
