/*
 * Plain data records for chip costs, per-player PVP battle statistics and item configuration rows,
 * each filled from a LitJson object. PVPBattleStatistics.ReadFromJson walks the "statics" array
 * and has a new PlayerBattleDetailPVP parse each element, replacing the earlier list contents.
 * Numbers are turned into text with ToString and then parsed with Convert.ToInt32 or int.Parse, so
 * a JSON number and a numeric string both work, but any other text throws FormatException part-way
 * through a read.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>
    /// 消耗碎片信息
    /// </summary>
    public class ChipCostInfo
    {
        public ChipCostInfo(int _id, int _num)
        {
            chipid = _id;
            chipnum = _num;
        }

        /// <summary>
        //消耗碎片ID
        /// </summary>
        public int chipid { get; set; }
        /// <summary>
        //消耗碎片数量
        /// </summary>
        public int chipnum { get; set; }
    }

    public class PVPBattleStatistics
    {
        /// <summary>
        /// Created once in the constructor and then only cleared and refilled, so a reference to
        /// this list held elsewhere sees each new read.
        /// </summary>
        public List<PlayerBattleDetailPVP> DetailList;

        public PVPBattleStatistics()
        {
            DetailList = new List<PlayerBattleDetailPVP>();
        }



        public void ReadFromJson(JsonData data)
        {
            // "statics" is indexed by position, so it has to be a JSON array, and its Count sets
            // how many rows are built.
            JsonData subData = data["statics"];
            // Clearing first makes a second read replace the earlier rows instead of appending to
            // them.
            DetailList.Clear();
            for (int i = 0; i < subData.Count; i++)
            {
                PlayerBattleDetailPVP detail = new PlayerBattleDetailPVP();
                detail.ReadFromJson(subData[i]);
                DetailList.Add(detail);
            }
        }
    }

    public class PlayerBattleDetailPVP
    {
        public PlayerBattleDetailPVP() { }
        public int uid { get; set; }

        public int staticsout { get; set; }

        public int staticsin { get; set; }

        public int kill { get; set; }

        public int death { get; set; }

        /// <summary>
        /// 未成型
        /// </summary>
        public int status { get; set; }

        public string nickname { get; set; }

        public int hitProb { get; set; }

        public string tankname { get; set; }

        public int winflag { get; set; }

        public void ReadFromJson(JsonData data)
        {
            // JSON keys do not all match property names: "out" fills staticsout, "in" fills
            // staticsin and "mywin" fills winflag, so renaming either side breaks the mapping.
            uid = Convert.ToInt32(data["uid"].ToString());
            staticsout = Convert.ToInt32(data["out"].ToString());
            staticsin = Convert.ToInt32(data["in"].ToString());
            kill = Convert.ToInt32(data["kill"].ToString());
            death = Convert.ToInt32(data["death"].ToString());
            status = Convert.ToInt32(data["status"].ToString());
            nickname = data["nickname"].ToString();
            hitProb = Convert.ToInt32(data["hitProb"].ToString());
            tankname = data["tankname"].ToString();
            winflag = Convert.ToInt32(data["mywin"].ToString());
        }
    }
    /// <summary>
    /// 道具配置表
    /// </summary>
    public class ItemCfg
    {
        public ItemCfg() { }
        //编号
        public int id { get; set; }
        // 道具类型 
        public int type { get; set; }
        //道具品质
        public int item_quality { get; set; }
        /// <summary>
        /// Maps item_quality to a frame sprite name. 1, 2 and 3 each pick their own name, and any
        /// other value, including 0 before ReadFromJson has run, falls back to the same name as 1.
        /// </summary>
        public string qualityurl
        { 
            get {
                switch (item_quality) 
                { 
                    case 1:
                        return "t_ui_wuping_IOC_kuang_lanse";
                    case 2:
                        return "t_ui_wuping_IOC_kuang_lvse";
                    case 3:
                        return "t_ui_wuping_IOC_kuang_zise";
                    default:
                        return "t_ui_wuping_IOC_kuang_lanse";
                } 
            } 
        }

        //cd减少buff
        public int cdbuff { get; set; }
        //最大可携带道具数
        public int maxcarry { get; set; }
        //配置效应参数
        public int effectvalue1 { get; set; }
        public int effectvalue2 { get; set; }
        //名称
        public string name { get; set; }

        /// <summary>
        /// Public backing field for url; ReadFromJson fills it from "itemurl".
        /// </summary>
        public string m_url;

        public string url
        {
            get { return m_url; }
        }

        public string reward { get; set; }

        public string des { get; set; }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="data"></param>
        public void ReadFromJson(JsonData data)
        {
            // The item ID comes from "itemid" and the type from "itemtype", and further down the
            // name, description and URL come from "itemname", "itemdesc" and "itemurl", so
            // property names differ from JSON keys.
            id = int.Parse(data["itemid"].ToString());
            type = int.Parse(data["itemtype"].ToString());
            cdbuff = int.Parse(data["cdbuff"].ToString());
            maxcarry = int.Parse(data["maxcarry"].ToString());

            id = int.Parse(data["itemid"].ToString());
            item_quality = int.Parse(data["item_quality"].ToString());
            name = data["itemname"].ToString();
            des = data["itemdesc"].ToString();
            m_url = data["itemurl"].ToString();
        }

    }
}
