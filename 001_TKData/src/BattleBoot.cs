using UnityEngine;
using TKData;

/// <summary>
/// Added by GameFlowManager to the battle scene. Once the flow has set up its first round, it opens
/// the battle's screens and joystick: the battle HUD, and the tutorial's panels in the battle
/// tutorial. SkillManager hides and shows them around its aiming view.
/// </summary>
public class BattleBoot : MonoBehaviour
{
    void Start()
    {
        ShowBattleUI();
        if (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial)
        {
            Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_BattleTutorial);
            Singleton<BattleTutorialMgr>.Instance.NextStep();
        }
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
