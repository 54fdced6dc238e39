/*
 * Result panel. ShowBattleResult activates the panel plus the win or lose label, and the back
 * button asks GameFlowManager to leave the battle.
 */
using UnityEngine;

public class BattleStatisticsControl : GameUIControlBase {
	public GameObject m_labelWin;
	public GameObject m_labelLose;

	public BattleStatisticsControl () {}

	public void ShowBattleResult (E_BattleResult battleResult)
	{
		base.gameObject.SetActive (true);
		// A result other than Win or Lose shows the panel with neither label.
		if (battleResult == E_BattleResult.Win) {
			this.m_labelWin.SetActive (true);
		} else if (battleResult == E_BattleResult.Lose) {
			this.m_labelLose.SetActive (true);
		}
	}

	public void OnButtonBackClick ()
	{
		MonoSingleton<GameFlowManager>.Instance.LeaveBattle ();
	}
}
