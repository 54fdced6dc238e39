/*
 * Base for shop entries that hold a ShopCfg and send buy requests for it. The buy-one button
 * requests m_buyNums[0] and the buy-ten button requests m_buyNums[1]. Setting ShopGood marks the
 * control dirty.
 */
using UnityEngine;

using TKData;
public class ShopItemBuyBase : GameUIControlBase {

	 
	public ShopCfg m_shopGood;

	public ShopCfg ShopGood{
		get{
			return m_shopGood;
		}
		set{
			m_shopGood = value;
			SetDirty();
		}
	}
	
	protected UISprite m_show_icon;
	
	//商品编号 （相当于listView的index） 用于 移除列表中的某项 “已购买条目”
	public int m_Idx;
	/// <summary>
	/// 购买 次数选择
	/// </summary>
	
	public int[] m_buyNums = new int[]{};
	
	protected override void Awake ()
	{
		// Awake replaces the empty array, so the buy-one button sends 1 and the buy-ten button
		// sends 10.
		m_buyNums = new int[]{1,10};
		
		
		// Find only looks along the direct child path, and m_show_icon is left null when no
		// Sprite_icon exists there.
		Transform t = transform.Find("Sprite_icon");
		
		if(t)
		{
			m_show_icon = t.GetComponent<UISprite>();
		}
		else
		{
			m_show_icon = null;
		}
	}
	
	public void BtnBuyOneClick()
	{
		Buy(0);
	}

	public void BtnBuyTenClick()
	{
		Buy(1);
	}

	private void Buy(int idx)
	{
		int count = m_buyNums[idx];
		TKMsg.TKMsgManager.MsgHandler.ClientReq_BuyGoods(m_shopGood.goodsid, ShopBuyPriceType.none, count);
	}

	private void ShowItenDetailInfo()
	{
		LogManager.LogError("must overwrite ShowItenDetailInfo");
	}
	
	protected virtual ShopBuyPriceType getFreeValue(int num)
	{
		LogManager.LogError("must overwrite freevalue");
		return ShopBuyPriceType.none;
	}
	
	protected override void RefreshUI ()
	{
		base.RefreshUI ();
	}
}
