/*
 * Describes one tank chip read from a JSON row: ids, star rating, type and kind, experience
 * output, build count, texts, icon name, and the chapter/section places where it drops. qualityurl
 * turns the star rating into one of three frame sprite names.
 */
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>
    /// Tank chip cfg. 
    /// Enable Tank concructivity
    /// </summary>
    public class ChipCfg
    {
        public string m_url;
        /// <summary>
        /// ReadFromJson appends to this list, so reading twice into the same object duplicates
        /// every drop entry.
        /// </summary>
        public List<structWhereDrop> wheredrop = new List<structWhereDrop>();

        public int id { get; set; }
        public int star { get; set; }
        public string qualityurl
        {
            get
            {
                // Stars 1, 2 and 3 each have their own frame; any other value, such as 0 or 4,
                // falls back to the star 1 frame.
                switch (star)
                {
                    case 1:
                        return "t_ui_wuping_IOC_kuang_lanse";
                    case 2:
                        return "t_ui_wuping_IOC_kuang_lvse";
                    case 3:
                        return "t_ui_wuping_IOC_kuang_zise";
                    default:
                        return "t_ui_wuping_IOC_kuang_lanse"; //cfg表填写，不该来这里
                }
            }
        }
        public int type  { get; set; }
        public int kind{ get; set; }
        public int targetid { get; set; }
        public int outputexp{ get; set; }
        public int buildNum { get; set; }
        public string name { get; set; }
        public string des { get; set; }
        /// <summary>
        /// Read-only view of the icon name, which only ReadFromJson sets.
        /// </summary>
        public string url { get { return m_url; } }

        public void ReadFromJson(JsonData data)
        {
            id = int.Parse(data["chipid"].ToString());
            star = int.Parse(data["star"].ToString());
            type = int.Parse(data["chiptype"].ToString());
            kind = int.Parse(data["chipkind"].ToString());
            targetid = int.Parse(data["targetid"].ToString());
            outputexp = int.Parse(data["outputexp"].ToString());
            buildNum = int.Parse(data["buildNum"].ToString());
            name = data["chipname"].ToString();
            des = data["desc"].ToString();
            m_url = data["chipurl"].ToString();

            // Each wheredrop element must hold integer text under chapterid and sectionid.
            for (int i = 0; i < data["wheredrop"].Count; i++)
            {
                structWhereDrop item = new structWhereDrop();
                item.chapterid = int.Parse(data["wheredrop"][i]["chapterid"].ToString());
                item.sectionid = int.Parse(data["wheredrop"][i]["sectionid"].ToString());
                if(item != null)
                {
                    wheredrop.Add(item);
                }
            }
        }
       
    }
}
