/*
 * Shows queued broadcast strings one at a time. Init and OnMessageFinished each take the first
 * entry of GameDataCenter.BoardcastStrs, restart every child tween and display the string. The
 * control hides itself once the queue is empty.
 */
using TKData;
using UnityEngine;

public class BroadcastControl : GameUIControlBase {
	private UILabel m_content;
	private UITweener[] m_UITweens;

	public BroadcastControl () {}

	protected override void Awake ()
	{
		this.m_content = QuickTool.FindChildRecursively (base.transform, "Label_Boardcast").GetComponent<UILabel> ();
		this.m_UITweens = base.GetComponentsInChildren<UITweener> ();
		base.Awake ();
	}

	public override void Init ()
	{
		this.ShowBoardcast ();
		base.Init ();
	}

	private void ShowBoardcast ()
	{
		var boardcastStrs = Singleton<GameDataCenter>.Instance.BoardcastStrs;
		if (boardcastStrs.Count > 0) {
			for (int i = 0; i < this.m_UITweens.Length; i++) {
				this.m_UITweens [i].ResetToBeginning ();
				this.m_UITweens [i].PlayForward ();
			}
			this.m_content.text = boardcastStrs [0];
			// Removing the entry consumes the shared list, so each string is shown only once. For
			// example, two queued strings need two more calls after Init before the control hides.
			boardcastStrs.RemoveAt (0);
		} else {
			this.UIHideSelf ();
		}
	}

	public void OnMessageFinished ()
	{
		this.ShowBoardcast ();
	}
}
