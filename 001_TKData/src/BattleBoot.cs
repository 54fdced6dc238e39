using UnityEngine;

/// <summary>
/// Added by GameFlowManager to a battle scene: opens the battle's screen and joystick, which
/// SkillManager hides and shows again around its aiming view.
/// </summary>
public class BattleBoot : MonoBehaviour
{
    void Start()
    {
        ShowBattleUI();
    }

    public static void ShowBattleUI()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_BattleAtk_RPG);
        MonoSingleton<InputManagerRPG>.Instance.ShowJoystick(true);
    }

    public static void HideBattleUI()
    {
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_BattleAtk_RPG);
        MonoSingleton<InputManagerRPG>.Instance.ShowJoystick(false);
    }
}
