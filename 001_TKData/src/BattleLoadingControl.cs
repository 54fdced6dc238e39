/*
 * Empty UI control type for the battle loading screen, adding nothing to its base class.
 */
using UnityEngine;

public class BattleLoadingControl : GameUIControlBase {
	public BattleLoadingControl () {}
}
