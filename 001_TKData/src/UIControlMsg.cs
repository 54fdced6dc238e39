// Message ids of the older UI API. GameUIControlManager.ProcessMsg sends each message to the screen
// that its first number names, so each id below is the UIControlName value of the screen that
// handles it; the second number is the message within that screen.

/// <summary>
/// Messages to the loading, battle, cut-scene and tutorial screens.
/// </summary>
public enum UIControlMsg
{
    SET_LOADING_PROGRESS = UIControlName.UI_Loading,
    START_COUNTDOWN = UIControlName.UI_BattleAtk_RPG,
    SHOW_CUTSCENE_MSG = UIControlName.UI_CutScene,
    SET_TUTORIAL_TARGET = UIControlName.UI_Tutorial,
}

/// <summary>
/// Loading progress for the PVP loading screen, which shows the two teams.
/// </summary>
public enum UIControlMsg2
{
    SET_PERCENT = UIControlName.UI_PVPTeamView,
}

/// <summary>
/// A tank chosen in the tank list goes to the garage.
/// </summary>
public enum UIControlMsgID
{
    SelectTank = UIControlName.UI_Garage,
}

public enum UIControlID
{
    UI_TankMod = UIControlName.UI_TankMod,
    UI_PartsDevelop = UIControlName.UI_PartsDevelop,
}

/// <summary>
/// Windows of the platform SDK. They are not game screens, so no screen handles a message to them.
/// </summary>
public enum GameUIWindows
{
    SDKLoginPanel = UIControlName.None,
}

/// <summary>
/// The battle screen's list of unit icons.
/// </summary>
public enum GameUIMessageType
{
    TabMenu = UIControlName.UI_BattleAtk_RPG,
}

public class TabMenu
{
    /// <summary>
    /// AddIcon binds a unit's HUD and RemoveIcon frees the HUD slot of the given index.
    /// </summary>
    public enum CacheingOp
    {
        AddIcon = 1,
        RemoveIcon = 2,
    }
}

/// <summary>
/// Messages to the top bar.
/// </summary>
public class GameUIMessage
{
    public static class Message
    {
        /// <summary>
        /// Message 0 sets the title, from the localization key in objs[0].
        /// </summary>
        public const int PushTopNaviName = (int)UIControlName.UI_Top;

        public const int ResetTopNaviAddOn = (int)UIControlName.UI_Top;

        /// <summary>
        /// The top bar has no add-ons to reset, so it handles none of these.
        /// </summary>
        public enum TopNaviAddOn
        {
            None = -1,
        }
    }
}
