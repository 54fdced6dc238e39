/*
 * Tracks how many copies of each part the player owns and builds the ID lists the UI asks for.
 * TKdataUserEquips fills its map from five server responses, through "equipList" or "_dataEquip".
 * Refresh first compares the new counts with the old map to record newly gained parts in
 * GameDataCenter.NewParts, and only then rebuilds the map. UserEquip looks up its TankequipCfg in
 * GameDataCenter on every access. The query methods use that config to filter by equipment type
 * and by matching tank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using TKMsg;

namespace TKData
{
    /// <summary>
    /// 用户零件数据
    /// </summary>
    public class UserEquip
    {
        public UserEquip() { }

        public int id
        {
            get;
            set;
        }

        public int num
        {
            get;
            set;
        }

        public int equipid
        {
            get;
            set;
        }

        public TankequipCfg EquipCfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.TankequipCfglist.GetValue(this.equipid);
            }
        }

        public void ReadFromJson(string key, JsonData data)
        {
            // The JSON key is the equipment ID and its value is the bare count, so id and equipid
            // are equal. E.g. "5012": 3 gives id 5012, equipid 5012 and num 3.
            this.id = int.Parse(key);
            this.equipid = id;
            this.num = int.Parse(data.ToString());
        }

        /// <summary>
        /// Checks whether the config's matchtankids contains the given ID. GetEquipsForUserTank
        /// passes the tank's inittankid.
        /// </summary>
        public bool CanInstallOnTank(int pTankId)
        {
            return this.EquipCfg.matchtankids.Contains(pTankId);
        }
    }

    public class TKdataUserEquips : ObserveData<TKBaseValue.MapArray<int, UserEquip>>
    {
        public TKdataUserEquips()
        {
            m_pValue = new TKBaseValue.MapArray<int, UserEquip>();

            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SppLogin, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.TankEquipChange, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.BuyLottery, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.ChipCompose, OnServerResponse);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.EquipDecompose, OnServerResponse);
        }

        /// <summary>
        /// Returns one entry per owned copy, so 3 copies of 5012 add 5012 three times. The part
        /// currently fitted in that slot is appended once when no copy of it is owned, so it still
        /// shows in the list.
        /// </summary>
        public List<int> GetEquipsForUserTank(UserTank pUserTank, int pEquipType)
        {
            // Matching uses inittankid, so tanks that share an initial ID accept the same parts.
            int tankId = pUserTank.tankcfg.inittankid;
            int currentEquipId = pUserTank.GetTankEquipCfg(pEquipType).tankequipid;
            List<int> eqIds = new List<int>();
            foreach (KeyValuePair<int, UserEquip> kvp in this.m_pValue.MapValue)
            {
                if (kvp.Value.EquipCfg.equiptype != pEquipType)
                    continue;
                if (kvp.Value.CanInstallOnTank(tankId))
                {
                    for (int i = 0; i < kvp.Value.num; i++)
                    {
                        eqIds.Add(kvp.Key);
                    }   
                }
            }
            if (!eqIds.Contains(currentEquipId))
            {
                eqIds.Add(currentEquipId);
            }
            // Sorts by descending ID, e.g. 5012, 5030, 5012 becomes 5030, 5012, 5012.
            eqIds.Sort((a, b) => { return a > b ? -1 : 1; });
            return eqIds;
        }


        /// <summary>
        /// Lists each owned ID once whatever its count, skips entries with num below 1, and returns
        /// them in descending order.
        /// </summary>
        public List<int> GetEquipsForDecompose()
        {
            List<int> eqIds = new List<int>();
            foreach (var kvp in this.m_pValue.MapValue)
            {
                if (kvp.Value.num < 1)
                {
                    continue;
                }
                eqIds.Add(kvp.Value.equipid);
            }
            eqIds.Sort((a, b) => { return a > b ? -1 : 1; });
            return eqIds;
        }

        /// <summary>
        /// Same as the overload above, but keeps only parts whose config equiptype equals
        /// pEquipType.
        /// </summary>
        public List<int> GetEquipsForDecompose(int pEquipType)
        {
            List<int> eqIds = new List<int>();
            foreach (var kvp in this.m_pValue.MapValue)
            {
                if (kvp.Value.EquipCfg.equiptype != pEquipType || kvp.Value.num < 1)
                {
                    continue;
                }
                eqIds.Add(kvp.Value.equipid);
            }
            eqIds.Sort((a, b) => { return a > b ? -1 : 1; });
            return eqIds;
        }

        /// <summary>
        /// Passes straight through to the map's GetValue. Unlike TKdataUserChips.GetUserChip, there
        /// is no fallback object here.
        /// </summary>
        public UserEquip GetValue(int pEquipId)
        {
            return m_pValue.GetValue(pEquipId);
        }

        /// <summary>
        /// 服务器下发数据
        /// </summary>
        /// <param name="data"></param>
        private void OnServerResponse(JsonData data)
        {
            if (data.Keys.Contains("equipList"))
            {
                Refresh(data["equipList"]);
            }
            else if (data.Keys.Contains("_dataEquip"))
            {
                Refresh(data["_dataEquip"]);
            }
        }

        private void Refresh(JsonData data)
        {
            // A null payload is logged and the current map is kept, with no Notice.
            if (data == null)
            {
                LogManager.LogError("===> Data of TKdataUserEquips is Null");
                return;
            }
            if (data.Count > 0)
            {
                bool haveNewEquip = false;
                ICollection<string> icKey = data.Keys;

                string[] arrKeys = new string[data.Count];
                icKey.CopyTo(arrKeys, 0);
                for (int i = 0; i < arrKeys.Length; i++)
                {
                    JsonData subData = data[arrKeys[i]];

                    UserEquip equip = new UserEquip();
                    equip.ReadFromJson(arrKeys[i], subData);
                    UserEquip lastEquip = new UserEquip();

                    // The first pass only measures gains and leaves the map untouched. Only IDs
                    // already in the old map are compared, so an ID arriving for the first time
                    // adds nothing to NewParts.
                    if (this.m_pValue.MapValue.TryGetValue(equip.id, out lastEquip))
                    {
                        int incrNum = equip.num - lastEquip.num;
                        // When ChangeEquipId matches, one copy is not counted as new and the
                        // marker is reset to -1, so it affects only one refresh. E.g. old 2, new
                        // 4, marked: incrNum is 1 and one NewParts entry is added.
                        if (Singleton<GameDataCenter>.Instance.ChangeEquipId == equip.id)
                        {
                            incrNum--;
                            Singleton<GameDataCenter>.Instance.ChangeEquipId = -1;
                        }
                        if (incrNum > 0)
                        {
                            for (int j = 0; j < incrNum; j++)
                            {
                                Singleton<GameDataCenter>.Instance.NewParts.Add(equip.id);
                            }
                            haveNewEquip = true;
                        }
                    }
                    
                    
                }
                if (haveNewEquip)
                {
                    // Sent at most once per refresh, after every ID has been checked, and only
                    // when some part was new.
                    TKMsgManager.MsgHandler.ClientReq_SetUserClientData();
                }
            }

            // The rebuild runs even when data is empty, leaving an empty map, and Notice runs in
            // either case.
            m_pValue.Clear();

            if (data.Count > 0)
            {
                ICollection<string> icKey = data.Keys;

                string[] arrKeys = new string[data.Count];
                icKey.CopyTo(arrKeys, 0);
                for (int i = 0; i < arrKeys.Length; i++)
                {
                    JsonData subData = data[arrKeys[i]];

                    UserEquip equip = new UserEquip();
                    equip.ReadFromJson(arrKeys[i], subData);
                    
                    m_pValue.Add(equip.id, equip);
                    
                }
            }
            Notice();

        }
    }
}
