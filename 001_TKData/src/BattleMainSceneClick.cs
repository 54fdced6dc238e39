/*
 * Button handler that hides its own UI, switches off the scene object named tankM26, then shows
 * the UI named by m_buttonEnterGameTo.
 */
using UnityEngine;

public class BattleMainSceneClick : GameUIControlBase {
	public string m_buttonEnterGameTo;

	public BattleMainSceneClick () {
		this.m_buttonEnterGameTo = string.Empty;
	}

	public void OnButttonEnterUI_BattleSelectClick ()
	{
		this.UIHideSelf ();
		GameObject.Find ("tankM26").SetActive (false);
		Singleton<GameUIControlManager>.Instance.ShowUI (this.m_buttonEnterGameTo);
	}
}
