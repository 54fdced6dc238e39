/*
 * Cell that shows only a name and an icon sprite, with the base class's click handling.
 */
using UnityEngine;


/// <summary>
///  人物界面控制器
/// </summary>
public class WareHousePersonControl : WareHouseItemBaseControl
{
    [HideInInspector]
    public UISprite m_SpriteIcon;
    [HideInInspector]
    public UILabel m_Label_Nname;
    public void SetInfo(string icon, string name)
    {
		m_Label_Nname.text = name;
		
		m_SpriteIcon.spriteName = icon;
    }
}
