/*
 * Toggles two retractable side panels. Each click plays that panel's position tween forward or in
 * reverse, turns its button to 180 or back to 0 degrees about z, and flips the matching flag.
 */
using UnityEngine;

/// <summary>
/// Each side keeps its own flag: isRotate for the right panel, isLeftRotate for the left.
/// </summary>
public class BtnRetractControl : GameMonoBehaviour {
	public bool isRotate;
	public bool isLeftRotate;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public TweenPosition leftTweenPos;
	public TweenPosition rightTweenPos;

	public BtnRetractControl () {}

	public void OnButtonRightRetractClick ()
	{
		// With the flag false, the tween plays forward and the button turns to 180. The next click
		// reverses both, so clicks alternate.
		if (!this.isRotate) {
			this.rightTweenPos.PlayForward ();
			this.rightBtn.transform.localEulerAngles = new Vector3 (0f, 0f, 180f);
			this.isRotate = true;
		} else {
			this.rightTweenPos.PlayReverse ();
			this.rightBtn.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			this.isRotate = false;
		}
	}

	public void OnButtonLeftRetractClick ()
	{
		if (!this.isLeftRotate) {
			this.leftTweenPos.PlayForward ();
			this.leftBtn.transform.localEulerAngles = new Vector3 (0f, 0f, 180f);
			this.isLeftRotate = true;
		} else {
			this.leftTweenPos.PlayReverse ();
			this.leftBtn.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			this.isLeftRotate = false;
		}
	}
}
