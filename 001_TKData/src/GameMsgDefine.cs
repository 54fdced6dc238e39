/// <summary>
/// Message ids the controls send under names of their own, each equal to the id its receiver
/// registers (DefinedConfig.cs) or to the UIControlName of the control it goes to.
/// </summary>
public enum eMsgOperate
{
    /// <summary>The top bar, whose message 0 sets the title.</summary>
    eMsgUI_ChageTitle = (int)UIControlName.UI_Top,
}

public enum ManuItemType
{
    /// <summary>The top bar, whose message 0 sets the title.</summary>
    Shop = (int)UIControlName.UI_Top,
}

public enum Msg
{
    UI_CTRL_NEWBIE_GUIDE_NEXTSTEP = (int)UIControlName.UI_BattleTutorial,
    UI_CTRL_SHOW_MSGBOX = (int)UIControlName.UI_MessageBox,
}

public enum PartsDevelopmentEvent
{
    PartLottery = (int)MsgDefines.PartsDevelopMsg.MSGREG_SETDETAIL_LOTTERY,
    PartCombine = (int)MsgDefines.PartsDevelopMsg.MSGREG_SETDETAIL_COMPOSE,
}

public enum TankModELEvent
{
    /// <summary>Selects the part of the given equip type.</summary>
    RefreshWithEquipType = (int)TankModMsgType.BUTTON_PART_CLICK,
}

/// <summary>The tutorial step's status: 1 is under way, when its hint shows.</summary>
public enum TargetStatus
{
    NONE = 0,
    WAS_DONE = 2,
}

public enum SDKEventId
{
    Pay = (int)SDK_MSG_Id.Pay,
}

public enum EnumSDKMsg
{
    USER_REPORT = (int)SDK_MSG_Id.Report,
}

public enum Command
{
    /// <summary>The contact-us conversation, sent with fromFacebook false.</summary>
    OPENCONTACTUS = (int)SDK_MSG_Id.ShowConversation,
}
