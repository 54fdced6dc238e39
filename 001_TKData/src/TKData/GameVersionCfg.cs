using System;
using LitJson;
using TKMsg;

namespace TKData
{
    /// <summary>
    /// The client's own build, shown on the login screen before any answer arrives: the channel
    /// is the game name and the version is TKMsgConstant.AppVersion.
    /// </summary>
    public class GameVersionCfg
    {
        public string channel = TKMsgConstant.GameName;
        public string ver = TKMsgConstant.AppVersion;
    }

    /// <summary>The GetVersion answer: the version of the static tables on the server.</summary>
    public class AppVersionCfg
    {
        public string static_version;

        public void ReadFromJson(JsonData data)
        {
            static_version = data["static_version"].ToString();
        }
    }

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
