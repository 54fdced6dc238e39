/*
 * Tank cell showing the tank name and an icon sprite named by a fixed prefix plus the config's
 * tank url.
 */
using UnityEngine;


public class WareHouseTankControl :  WareHouseItemBaseControl
{
	[HideInInspector]
	public UILabel m_LabelName;
	[HideInInspector]
	public UISprite m_SpriteIcon;
	
	//icon 为config中的tank.tankurl字段
	public void SetInfo(string icon,string name)
	{
		m_LabelName.text = name; 
		//修改图片格式
		m_SpriteIcon.spriteName = "t_ui_cheku_tanke_ioc_"+icon; 
	}
	
}
