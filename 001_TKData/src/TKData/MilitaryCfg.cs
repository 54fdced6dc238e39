using System;
using LitJson;

namespace TKData
{
    /// <summary>A row of "militaryCfg": the honour needed for a military rank and its name.</summary>
    public class MilitaryCfg
    {
        public int level;
        public int honorpoint;
        public string militaryName;

        public void ReadFromJson(JsonData data)
        {
            level = Convert.ToInt32(data["level"].ToString());
            honorpoint = Convert.ToInt32(data["honorpoint"].ToString());
            militaryName = data["militaryName"].ToString();
        }
    }

    /// <summary>
    /// A row of "userexpCfg": the experience of a player level and its resource cap; gas, shell
    /// and steel share the one cap maxgas.
    /// </summary>
    public class UserexpCfg
    {
        public int level;
        public int exp;
        public int maxgas;

        public int maxshell
        {
            get { return maxgas; }
        }

        public int maxsteel
        {
            get { return maxgas; }
        }

        public void ReadFromJson(JsonData data)
        {
            level = Convert.ToInt32(data["level"].ToString());
            exp = Convert.ToInt32(data["exp"].ToString());
            maxgas = Convert.ToInt32(data["maxgas"].ToString());
        }
    }
}
