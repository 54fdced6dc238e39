/*
 * One key–value limit read from JSON; the value must be integer text or int.Parse throws.
 */
using LitJson;

namespace TKData
{
    public class AttrLimitCfg
    {
        public string attrkey;
        public int attrval;

        public void ReadFromJson(JsonData data)
        {

            attrkey = data["attrkey"].ToString();
            attrval = int.Parse(data["attrval"].ToString());

        }
    }
}
