using UnityEngine;
using TKData;

/// <summary>
/// Added by GameFlowManager to the battle scene. Once the flow has set up its first round, it opens
/// the battle's screens: the battle HUD, and the tutorial's panels in the battle tutorial.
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

    /// <summary>
    /// Brings the battle HUD back, e.g. after a skill's aiming view.
    /// </summary>
    public static void ShowBattleUI()
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_BattleAtk_RPG);
    }

    public static void HideBattleUI()
    {
        Singleton<GameUIControlManager>.Instance.HideUI(UIControlName.UI_BattleAtk_RPG);
    }
}
