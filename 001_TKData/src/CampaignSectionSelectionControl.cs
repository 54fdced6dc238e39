/*
 * Per-cell section helper. SetInfo enables or disables the cached button with the matching visual
 * state, and lights stars by threshold. For example, starNum 2 shows the first two of three stars.
 */
using UnityEngine;

public class CampaignSectionSelectionControl : MonoBehaviour {
	private UIButton m_ButtonSection;
	public UISprite m_Sprite_Havestar1;
	public UISprite m_Sprite_Havestar2;
	public UISprite m_Sprite_Havestar3;

	public CampaignSectionSelectionControl () {}

	private void Awake ()
	{
		// The button is cached here, so SetInfo needs Awake to have run first.
		this.m_ButtonSection = base.GetComponent<UIButton> ();
	}

	public void SetInfo (bool enable, int starNum)
	{
		this.m_ButtonSection.enabled = enable;
		if (enable) {
			this.m_ButtonSection.SetState (UIButtonColor.State.Normal, true);
		} else {
			this.m_ButtonSection.SetState (UIButtonColor.State.Disabled, true);
		}
		this.m_Sprite_Havestar1.gameObject.SetActive (starNum > 0);
		this.m_Sprite_Havestar2.gameObject.SetActive (starNum > 1);
		this.m_Sprite_Havestar3.gameObject.SetActive (starNum > 2);
	}
}
