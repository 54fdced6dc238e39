/*
 * Tech tree data: config rows for unlock costs and conditions, per-level leaf configs, and the
 * player's progress. UserTech stores a leaf ID and a level, and looks up its TechleafCfg in
 * GameDataCenter.TechleafCfglist by those two keys each time leafCfg is read. TKdataUserTechs
 * rebuilds its map from "techProcess" in OnServerResponse_GetTechTree and changes one entry in
 * OnServerResponse_UpgradeTech, calling Notice after each change.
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
    /// 科技升级花费
    /// </summary>
    public class TechCfg
    {
        //科技分支ID
        public int techid;
        //科技类型
        public int techtype;
        //科技等级
        public int techlevel;
        //科技的父节点
        public int techparentid;
        //解锁科技的钢花费
        public int unlocksteelnum;
        //解锁科技的弹花费
        public int unlockshellnum;
        //解锁科技的油花费
        public int unlockgasnum;
        //解锁科技需要的条件
        public List<TechUnlockContition> unlockcondition = new List<TechUnlockContition>();

        public TechCfg()
        {

        }

        /// <summary>
        /// Parses the scalar fields and then rebuilds unlockcondition from the "unlockcondition"
        /// array. The list is cleared first, so reading a row twice does not duplicate its
        /// conditions, and an empty array leaves none.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            this.techid = int.Parse(data["techid"].ToString());
            this.techtype = int.Parse(data["techtype"].ToString());
            this.techlevel = int.Parse(data["techlevel"].ToString());
            this.techparentid = int.Parse(data["techparentid"].ToString());
            this.unlocksteelnum = int.Parse(data["unlocksteelnum"].ToString());
            this.unlockshellnum = int.Parse(data["unlockshellnum"].ToString());
            this.unlockgasnum = int.Parse(data["unlockgasnum"].ToString());
            JsonData ulcondition = data["unlockcondition"];
            this.unlockcondition.Clear();
            for (int i = 0; i < ulcondition.Count; i++)
            {
                TechUnlockContition condition = new TechUnlockContition();
                condition.ReadFromJson(ulcondition[i]);
                this.unlockcondition.Add(condition);
            }
        }
    }

    /// <summary>
    /// 解锁科技的条件
    /// </summary>
    public class TechUnlockContition
    {
        //前置条件itemid
        public int itemid;
        //itemid的数量
        public int itemcount;

        public TechUnlockContition()
        {

        }

        /// <summary>
        /// Both values go through ToString and int.Parse, so they may arrive as JSON numbers or
        /// numeric strings.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            itemid = int.Parse(data["itemid"].ToString());
            itemcount = int.Parse(data["itemcount"].ToString());
        }
    }

    /// <summary>
    /// 科技数据
    /// </summary>
    public class TechleafCfg
    {
        public TechleafCfg() { }
        /// <summary>
        /// 科技分支ID
        /// </summary>
        public int techleafid { get; set; }
        /// <summary>
        /// 科技名称
        /// </summary>
        public string techleafname { get; set; }
        /// <summary>
        /// 科技等级
        /// </summary>
        public int techpoint { get; set; }
        /// <summary>
        /// 科技升级需要的科技经验
        /// </summary>
        public int tech_exp { get; set; }
        /// <summary>
        /// 科技带来的buff类型
        /// </summary>
        public int techbuff { get; set; }
        /// <summary>
        /// 科技带来的buff数值
        /// </summary>
        public int techbuffval { get; set; }
        /// <summary>
        /// 科技带来的buff描述
        /// </summary>
        public string techbuffdesc { get; set; }

        /// <summary>
        /// Numeric fields also go through ToString and int.Parse, so numbers and numeric strings
        /// are both accepted.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            this.techleafid = int.Parse(data["techleafid"].ToString());
            this.techleafname = data["techleafname"].ToString();
            this.techpoint = int.Parse(data["techpoint"].ToString());
            this.tech_exp = int.Parse(data["tech_exp"].ToString());
            this.techbuff = int.Parse(data["techbuff"].ToString());
            this.techbuffval = int.Parse(data["techbuffval"].ToString());
            this.techbuffdesc = data["techbuffdesc"].ToString();
        }
    }

    /// <summary>
    /// 用户科技
    /// </summary>
    public class UserTech
    {
        public UserTech() { }
        /// <summary>
        /// 科技分支ID
        /// </summary>
        public int techleafid { get; set; }
        /// <summary>
        /// 科技等级
        /// </summary>
        public int point { get; set; }
        /// <summary>
        /// 科技数据
        /// </summary>
        public TechleafCfg leafCfg { get { return Singleton<GameDataCenter>.Instance.TechleafCfglist[this.techleafid][this.point]; } }

        /// <summary>
        /// The map key is the leaf ID and its object holds "point", e.g. "301": {"point": 2} gives
        /// techleafid 301 and point 2. Both together pick the leafCfg entry.
        /// </summary>
        public void ReadFromJson(string key, JsonData data)
        {
            this.techleafid = int.Parse(key);
            this.point = int.Parse(data["point"].ToString());
        }
    }

    public class TKdataUserTechs : ObserveData<TKBaseValue.MapArray<int, UserTech>>
    {
        public TKdataUserTechs()
        {
            m_pValue = new TKBaseValue.MapArray<int, UserTech>();
        }

        /// <summary>
        /// 服务器下发数据
        /// </summary>
        /// <param name="data"></param>
        private void OnServerResponse_GetTechTree(JsonData data)
        {
            // data is replaced by its "techProcess" child, so nothing else in the response is
            // read.
            data = data["techProcess"];
            // Clearing first makes the map match the response exactly, dropping leaves that are no
            // longer listed.
            m_pValue.Clear();

            if (data.Count > 0)
            {
                ICollection<string> icKey = data.Keys;

                string[] arrKeys = new string[data.Count];
                icKey.CopyTo(arrKeys, 0);
                for (int i = 0; i < arrKeys.Length; i++)
                {
                    JsonData subData = data[arrKeys[i]];

                    UserTech tech = new UserTech();
                    tech.ReadFromJson(arrKeys[i], subData);
                    m_pValue.Add(tech.techleafid, tech);
                }
            }
            Notice();

        }

        /// <summary>
        /// 服务器下发数据
        /// </summary>
        /// <param name="data"></param>
        private void OnServerResponse_UpgradeTech(JsonData data)
        {
            // A null response is ignored and sends no Notice.
            if (data == null)
            {
                return;
            }
            else
            {
                // Only a response that names "techleafid" changes anything. The ID and
                // "newTechPoint" use int casts, so both must be JSON integers, and MapValue is
                // indexed directly, so the leaf is expected to be in the map already.
                if (data.Keys.Contains("techleafid"))
                {
                    //返回了升级科技的id
                    var tech = m_pValue.MapValue[(int)data["techleafid"]];
                    tech.point = (int)data["newTechPoint"];
                    // tech is the object already stored in the map, so its point has changed
                    // before ChangeValue receives it.
                    m_pValue.ChangeValue(tech.techleafid, tech);
                    Notice();
                }
            }
        }
    }
}
