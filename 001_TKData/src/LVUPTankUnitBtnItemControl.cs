using UnityEngine;

#pragma warning disable
/// <summary>
/// One slot button in the tank level-up list. An m_Idx of -1 together with m_IsAdded set to false
/// marks the slot as empty.
/// </summary>
public class LVUPTankUnitBtnItemControl : GameMonoBehaviour
{
	public UISprite m_Spr_Icon;
	public UISprite m_Spr_Select;
	public UILabel m_Label_Num;
	public UISprite m_Spr_Quality;
	public UIButton m_Btn;
	public int m_Idx;
	public bool m_IsAdded;
	
	void Start()
	{
		Reset();
	}
	
	public void Reset()
	{
		m_Spr_Icon.gameObject.SetActive(false);
		m_Spr_Select.gameObject.SetActive(false);
		m_Label_Num.gameObject.SetActive(false);
		m_Spr_Quality.gameObject.SetActive(false);
		m_Idx = -1;
		m_IsAdded = false;
	}
	
	/// <summary>
	/// The itemName argument is never shown on screen; only the icon, the quality sprite and the count
	/// are set.
	/// </summary>
	public void ItemAdded(int idx, string icon, string itemName, string quality, int num)
	{
		m_IsAdded = true;
		m_Idx = idx;
		m_Spr_Icon.gameObject.SetActive(true);
		m_Spr_Select.gameObject.SetActive(true);
		m_Label_Num.gameObject.SetActive(true);
		m_Spr_Quality.gameObject.SetActive(true);
		
		m_Label_Num.text = num.ToString();
		m_Spr_Icon.spriteName = icon;
		m_Spr_Quality.spriteName = quality;
	}
}
