/*
 * Advances the battle tutorial: each poll from the helper checks an optional trigger condition,
 * and NextStep moves the helper to its next step and tells the UI.
 */
using System;

public class BattleTutorialMgr : Singleton<BattleTutorialMgr>
{
	public Func<bool> NextTriggerFunc = null;

    public BattleTutorialHelper Helper { get; set; }

    public void Update()
    {
		// Polled once per frame by the helper, so a condition set here causes at most one advance.
		if (NextTriggerFunc != null && NextTriggerFunc())
		{
            // Cleared before advancing, so a new condition set during NextStep is kept instead of
            // being wiped.
            NextTriggerFunc = null;
			NextStep();
		}
    }

	public void NextStep()
	{
	    if (Helper != null)
	    {
            Helper.NextStep();
	    }
        // The UI is told of the step change even when no helper is registered.
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)Msg.UI_CTRL_NEWBIE_GUIDE_NEXTSTEP, 0, null);
	}
}
