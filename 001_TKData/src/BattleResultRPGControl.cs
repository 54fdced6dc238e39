/*
 * Empty UI control type for the RPG battle result screen, with no added behaviour.
 */
using UnityEngine;

public class BattleResultRPGControl : GameUIControlBase {
	public BattleResultRPGControl () {}
}
