/*
 * Item cell showing a name, a description and a plain count; it is multi-select whenever the
 * warehouse UIType is not Default.
 */
using UnityEngine;


/// <summary>
/// 道具Cell控制器
/// <para>*包含数目</para>
/// </summary>
public class WareHouseItemControl : WareHouseItemBaseControl 
{
    [HideInInspector]
    public UISprite m_Sprite_icon;
    [HideInInspector]
    public UILabel m_Label_Nname;
    [HideInInspector]
    public UILabel m_Label_des;
    [HideInInspector]
    public UILabel m_Label_num;
    public void SetInfo(string icon, string name, string des, int num)
    {
		m_Label_Nname.text = name;
		m_Label_des.text = des;
		m_Label_num.text = num.ToString();
        //图片拼装
		m_Sprite_icon.spriteName = string.Format("t_ui_wuping_IOC96X96_{0}",icon);

    }
	//根据当前ui类型返回
	public override bool IsMutableChoose()
	{
		WareHouseControl ctr = Singleton<GameUIControlManager>.Instance.GetControl<WareHouseControl>();
		return ctr.UIType != UIPreType.Default;
	}
	
}
