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
}
