/*
 * One tip entry read from JSON: id, type, texts, icon name, a go-to flag and target, priority, a
 * value and two time strings. Each integer field must hold integer text or int.Parse throws.
 */
using LitJson;

namespace TKData
{
    public class TipListCfg
    {

        public int tiplistid;
        public int tiptype;
        public string tipname;
        public string tipdesc;
        public string tipurl;
        public int isgoto;
        public int gotourl;
        public int priority;
        public int val;
        public string time0;
        public string time1;

        public void ReadFromJson(JsonData data)
        {

            tiplistid = int.Parse(data["tiplistid"].ToString());
            tiptype = int.Parse(data["tiptype"].ToString());
            tipname = data["tipname"].ToString();
            tipdesc = data["tipdesc"].ToString();
            tipurl = data["tipurl"].ToString();
            isgoto = int.Parse(data["isgoto"].ToString());
            gotourl = int.Parse(data["gotourl"].ToString());
            priority = int.Parse(data["priority"].ToString());
            val = int.Parse(data["val"].ToString());
            // Both times are kept as raw text; nothing here parses them.
            time0 = data["time0"].ToString();
            time1 = data["time1"].ToString();

        }
    }
}
