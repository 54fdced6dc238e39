namespace AnimationOrTween
{
	/// <summary>
	/// Condition used to check to see if animations should be disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Same signs as Direction: -1 reverse, 1 forward, 0 neither.
		/// </summary>
		DisableAfterReverse = -1, // Disable if the 'reverse' animation was just played.
		DoNotDisable = 0,	// Do not disable this tween.
		DisableAfterForward = 1, // Disable if the 'forward' animation was just played.
	}

	/// <summary>
	/// Animation media event handling.
	/// </summary>

	public enum Trigger
	{
		OnClick = 0, // Play on OnClick
		OnHover = 1, // Play on OnHover
		OnPress = 2, // Play on OnPress
		OnHoverTrue = 3, // OnHover true
		OnHoverFalse = 4, // OnHover false
		OnPressTrue = 5, // OnPress true
		OnPressFalse = 6, // OnPress false
		OnActivate = 7, // toggle , show forward , hide reverse
		OnActivateTrue = 8, // toggle
		OnActivateFalse = 9, // toggle
		OnDoubleClick = 10, // Play on OnDoubleClick
		OnSelect = 11, // Play on OnSelect
		OnSelectTrue = 12, // OnSelect true
		OnSelectFalse = 13, // OnSelect false
	}

	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Specify the behavior when trying to paly/pause animations when gameObject is disabled
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		/// <summary>
		/// Takes the implicit value 1 and IgnoreDisabledState takes 2; inserting a member shifts
		/// both.
		/// </summary>
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
