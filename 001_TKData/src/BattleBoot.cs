using UnityEngine;
using TKData;

/// <summary>
/// Added by GameFlowManager to the battle scene. Once the flow has set up its first round, it opens
/// the battle's screens and joystick: the battle HUD, and the tutorial's panels in the battle
/// tutorial, and the captain's head dialog. SkillManager hides and shows them around its aiming view.
/// </summary>
public class BattleBoot : MonoBehaviour
{
    /// <summary>
    /// A battle is entered: before the flow sets up its first round, the units of an earlier battle
    /// leave the registry.
    /// </summary>
    void Awake()
    {
        Singleton<EntityManagerRPG>.Instance.Clear();
    }

    void Start()
    {
        ShowBattleUI();
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_HeadDialog);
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
