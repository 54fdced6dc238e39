/*
 * One expedition read from JSON: id, name, star rating, number of tanks, time cost, a base reward
 * and two extra rewards, each extra reward with its own description.
 */
using LitJson;

namespace TKData
{
    /// <summary>
    /// 远征配置类
    /// </summary>
    public class expeditionCfg
    {

        public int expeditionid { get; set; }
        public string name { get; set; }
        public int star { get; set; }
        public int tankcount { get; set; }
        public int timecost { get; set; }
        public int[] reward { get; set; }
        public int[] extrareward1 { get; set; }
        public string extrarewarddesc1 { get; set; }
        public int[] extrareward2 { get; set; }
        public string extrarewarddesc2 { get; set; }

        public void ReadFromJson(JsonData data)
        {

            // Each integer field must hold integer text or int.Parse throws.
            expeditionid = int.Parse(data["expeditionid"].ToString());
            name = data["name"].ToString();
            star = int.Parse(data["star"].ToString());
            tankcount = int.Parse(data["tankcount"].ToString());
            timecost = int.Parse(data["timecost"].ToString());

            // The three reward fields are JSON arrays of integers converted by the helper; the
            // descriptions stay plain strings.
            reward = JsonDataAnalyzeHelper.JsonArrayIntArray(data["reward"]);
            extrareward1 = JsonDataAnalyzeHelper.JsonArrayIntArray(data["extrareward1"]);
            extrarewarddesc1 = data["extrarewarddesc1"].ToString();
            extrareward2 = JsonDataAnalyzeHelper.JsonArrayIntArray(data["extrareward2"]);
            extrarewarddesc2 = data["extrarewarddesc2"].ToString();
        }
    }
}
