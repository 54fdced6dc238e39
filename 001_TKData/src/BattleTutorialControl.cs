/*
 * Runs a step-by-step battle tutorial. Awake collects the child steps under PanelBattleTutorial,
 * hides them, and pairs each step index with an action in m_stepActs. The NextStep message then
 * drives the flow: each call hides the current step, shows the next one and runs its action. An
 * action may wire a game callback (joystick forward, camera rotation, battle result or a target
 * check) back to OnButtonNextClick, so the player's own act advances the tutorial. Steps paired
 * with EmptyFunc wait for some other call to OnButtonNextClick.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class BattleTutorialControl : GameUIControlBase {
	private List<GameObject> m_steps;
	private GameObject m_curStepObj;
	private List<Action> m_stepActs;

	public BattleTutorialControl () {}

	protected override void Awake ()
	{
		Transform stepRoot = QuickTool.FindChildRecursively (base.transform, "PanelBattleTutorial");
		this.m_steps = new List<GameObject> ();
		// Step order follows child order, and m_stepActs[i] belongs to child i. The list therefore
		// needs at least as many entries as there are step children.
		for (int i = 0; i < stepRoot.childCount; i++) {
			GameObject step = stepRoot.GetChild (i).gameObject;
			step.SetActive (false);
			this.m_steps.Add (step);
		}
		this.m_stepActs = new List<Action> ();
		this.m_stepActs.Add (new Action (this.Act_T1));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		this.m_stepActs.Add (new Action (this.Act_T3));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		this.m_stepActs.Add (new Action (this.Act_T5));
		this.m_stepActs.Add (new Action (this.Act_T6));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		this.m_stepActs.Add (new Action (this.Act_T8));
		this.m_stepActs.Add (new Action (this.Act_T9));
		this.m_stepActs.Add (new Action (this.Act_T10));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		this.m_stepActs.Add (new Action (this.Act_T12));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		this.m_stepActs.Add (new Action (this.EmptyFunc));
		// Routes the NextStep UI message to NextStep, which is the only place in this class where
		// the current step changes.
		this.m_msgHandler = new MsgHandler ();
		this.m_msgHandler.RegisterAction ((int)E_MSG_UI_BattleTutorial.NextStep, new Action<object[]> (this.NextStep));
		base.Awake ();
	}

	private void NextStep (object[] objs)
	{
		// The first call, with no current step, starts at step 0. Later calls look up the current
		// step's index and advance it by one.
		if (this.m_curStepObj != null) {
			this.m_curStepObj.SetActive (false);
			int stepIdx = this.m_steps.IndexOf (this.m_curStepObj);
			stepIdx++;
			if (stepIdx < this.m_steps.Count) {
				this.m_steps [stepIdx].SetActive (true);
				this.m_stepActs [stepIdx].Invoke ();
				this.m_curStepObj = this.m_steps [stepIdx];
			} else {
				LogManager.Log ("idx out of range");
			}
		} else {
			this.m_curStepObj = this.m_steps [0];
			this.m_curStepObj.SetActive (true);
			this.m_stepActs [0].Invoke ();
		}
	}

	public void OnButtonNextClick ()
	{
		Singleton<BattleTutorialMgr>.Instance.NextStep ();
	}

	private void EmptyFunc ()
	{
	}

	private void Act_T1 ()
	{
		Singleton<GameUIControlManager>.Instance.ProcessMsg ((int)UIControlName.UI_BattleAtk_RPG, (int)BattleSceneMsg.BattleTutorial_1, null);
		MonoSingleton<InputManagerRPG>.Instance.JoyStickMoveForwardCallback = delegate() {
			this.OnButtonNextClick ();
		};
	}

	private void Act_T3 ()
	{
		GameObject rotTarget = new GameObject ("RotTarget");
		// Places a helper object 20 units to the player's left. For example, a player at the
		// origin with right (1,0,0) gives (-20,0,0). The camera's rotation toward it then calls
		// back to advance.
		rotTarget.transform.position = Singleton<PlayerControlManagerRPG>.Instance.m_player.transform.position - Singleton<PlayerControlManagerRPG>.Instance.m_player.transform.right * 20f;
		MonoSingleton<GameCameraManager>.Instance.TargetToRot = rotTarget;
		MonoSingleton<GameCameraManager>.Instance.RotCallback = delegate() {
			this.OnButtonNextClick ();
		};
	}

	private void Act_T5 ()
	{
		// Registers PlayerFocusTarget as the trigger function, which returns true once the player
		// has a target unit.
		Singleton<BattleTutorialMgr>.Instance.NextTriggerFunc = new Func<bool> (this.PlayerFocusTarget);
	}

	private void Act_T8 ()
	{
		GameObject rotTarget = new GameObject ("RotTarget");
		rotTarget.transform.position = Singleton<PlayerControlManagerRPG>.Instance.m_player.transform.position - Singleton<PlayerControlManagerRPG>.Instance.m_player.transform.right * 20f;
		MonoSingleton<GameCameraManager>.Instance.TargetToRot = rotTarget;
		MonoSingleton<GameCameraManager>.Instance.RotCallback = delegate() {
			this.OnButtonNextClick ();
		};
	}

	private bool PlayerFocusTarget ()
	{
		return !(Singleton<PlayerControlManagerRPG>.Instance.m_player.m_targetUnit == null);
	}

	private void Act_T6 ()
	{
		Singleton<GameUIControlManager>.Instance.ProcessMsg ((int)UIControlName.UI_BattleAtk_RPG, (int)BattleSceneMsg.BattleTutorial_6, new object[] {
			new Action (this.OnButtonNextClick)
		});
	}

	private void Act_T9 ()
	{
		Singleton<GameUIControlManager>.Instance.ProcessMsg ((int)UIControlName.UI_BattleAtk_RPG, (int)BattleSceneMsg.BattleTutorial_9, new object[] {
			new Action (this.OnButtonNextClick)
		});
		MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.BattleResultCallback = delegate() {
			this.OnButtonNextClick ();
		};
	}

	private void Act_T10 ()
	{
		Singleton<GameUIControlManager>.Instance.ProcessMsg ((int)UIControlName.UI_BattleAtk_RPG, (int)BattleSceneMsg.BattleTutorial_10, null);
	}

	private void Act_T12 ()
	{
		MonoSingleton<GameFlowManager>.Instance.ActiveGameFlow.BattleResultCallback = delegate() {
			this.OnButtonNextClick ();
		};
	}
}
