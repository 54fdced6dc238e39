/*
 * Builds the shop list from the lottery configs, keeping only those whose uitype is shop. It opens
 * a confirm dialog when an entry is clicked and sends a buy request of quantity 1 on OK. Each
 * entry, and also the dialog icon, carries an IntHelperBehaviour holding a goods id, which is how
 * the click and confirm handlers pass the chosen goods along. The BuyLottery response is handled
 * only while the panel is enabled. On a response it opens the reward list and calls SetDirty so
 * RefreshUI rebuilds the entries with updated limit counts.
 */
using UnityEngine;
using TKData;
using LitJson;
using static TKMsg.TKMsgHandler;


public class ShopControl : GameUIControlBase
{
	private GameObject m_itemShop;				// 带有属性的 商品UI
	private UIGrid m_grid;
	private GameObject m_ConfirmDlg;

	private UISprite m_BuyItemIcon;
	private UILabel m_Number;
	private UILabel m_DiamondCurrent;
	private UILabel m_DiamondCost;

	protected override void Awake()
	{
		m_itemShop = QuickTool.FindChildRecursively(transform, "Item_Shop").gameObject;
		m_grid = QuickTool.FindChildRecursively(transform, "Grid").GetComponent<UIGrid>();
		m_ConfirmDlg = QuickTool.FindChildRecursively(transform, "Container_Confirm").gameObject;
		m_BuyItemIcon = QuickTool.FindChildRecursively(m_ConfirmDlg.transform, "Sprite_m_BuyItem").GetComponent<UISprite>();
		m_Number = QuickTool.FindChildRecursively(m_ConfirmDlg.transform, "Label_m_Number").GetComponent<UILabel>();
		m_DiamondCurrent = QuickTool.FindChildRecursively(m_ConfirmDlg.transform, "Label_m_DiamondCurrent").GetComponent<UILabel>();
		m_DiamondCost = QuickTool.FindChildRecursively(m_ConfirmDlg.transform, "Label_m_DiamondCost").GetComponent<UILabel>();
		// The dialog icon stores the goods id chosen in OnButtonShopItemClick until
		// OnButtonConfirmOKClick reads it.
		m_BuyItemIcon.gameObject.AddComponent<IntHelperBehaviour>(); 

		// The template stays hidden, and each clone is switched on once it is filled in.
		m_itemShop.SetActive(false);
		m_ConfirmDlg.SetActive(false);

		base.Awake();
	}

	public override void Init ()
	{
		GameUIControlManager.Instance.ProcessMsg ((int)ManuItemType.Shop, 0, "shop");

		base.Init ();
	}
	

	protected override void OnEnable ()
	{
		GameHttpResponseManger.Instance.AddMap(ResponseID.BuyLottery, new GameHttpResponseManger.HttpResponseNofity(OnResponseBuyGoods));
		base.OnEnable ();
	}

	protected override void OnDisable ()
	{
		// A new delegate for the same method and target is equal to the one added in OnEnable.
		GameHttpResponseManger.Instance.RemoveMap(ResponseID.BuyLottery, new GameHttpResponseManger.HttpResponseNofity(OnResponseBuyGoods));
		base.OnDisable ();
	}

	protected override void RefreshUI()
	{
		ShowShop();
		
		base.RefreshUI();
	}
	
	private void ShowShop()
	{
		GameObject gridObject = (m_grid).GetComponent<UIGrid>().gameObject;
		
		// DestroyImmediate removes the child at once, so childCount falls on each pass. Unity's
		// deferred Destroy would leave the child in place until the end of the frame, and the loop
		// would never end.
		while(m_grid.transform.childCount > 0)
		{
			DestroyImmediate(gridObject.transform.GetChild(0).gameObject);
		}
		
		for(int i = 0 ; i < GameDataCenter.Instance.LotteryList.DataHandler.Count; i ++)
		{
			ShopCfg goods = GameDataCenter.Instance.LotteryList.DataHandler.ValueIndex(i) as ShopCfg;
			
			if(goods.uitype != (int)GoodsUIType.shop)
			{
				continue;
			}
			
			GameObject shopItem = NGUITools.AddChild(m_grid.gameObject, m_itemShop);
			IntHelperBehaviour ib = shopItem.AddComponent<IntHelperBehaviour>();
			ib.m_intValue = goods.goodsid;
			//购买按钮绑定好道具的id值 供购买时使用

			UILabel shopName = QuickTool.FindChildRecursively(shopItem.transform, "Label_m_ShopName").GetComponent<UILabel>();
			shopName.text = goods.name;
			UILabel shopDescription = QuickTool.FindChildRecursively(shopItem.transform, "Label_m_ShopDescription").GetComponent<UILabel>();
			shopDescription.text = goods.desc;

			UILabel shopNumber = QuickTool.FindChildRecursively(shopItem.transform, "Label_m_Number").GetComponent<UILabel>();
			shopNumber.text = goods.goodsNum.ToString();
			UILabel shopPrize = QuickTool.FindChildRecursively(shopItem.transform, "Label_m_Prize").GetComponent<UILabel>();
			shopPrize.text = goods.cashNum.ToString();

			UISprite partIcon = QuickTool.FindChildRecursively(shopItem.transform, "Sprite_PartsIcon").GetComponent<UISprite>();
			partIcon.spriteName = goods.goodsurl;


			UILabel labelLimit = QuickTool.FindChildRecursively(shopItem.transform, "Label_m_Limit").GetComponent<UILabel>();
			GameObject goLimit = QuickTool.FindChildRecursively(shopItem.transform, "Label_m_Limit").gameObject;
			// Both limits zero hides the label. Account limit only shows what is left, e.g. limit
			// 5 with 2 bought shows 3; day limit only works the same way. With both limits the
			// smaller of the two counts left shows.
			if(goods.account_limit == 0 && goods.day_limit == 0)
			{
				labelLimit.gameObject.SetActive(false);
				goLimit.SetActive(false);

			}
			else if(goods.account_limit > 0 && goods.day_limit == 0)
			{
				labelLimit.gameObject.SetActive(true);
				goLimit.SetActive(true);
				labelLimit.text = (goods.account_limit - goods.account_buycount).ToString();
			}
			else if(goods.account_limit == 0 && goods.day_limit > 0)
			{
				labelLimit.gameObject.SetActive(true);
				goLimit.SetActive(true);
				labelLimit.text = (goods.day_limit - goods.day_buycount).ToString();
			}
			else
			{
				labelLimit.gameObject.SetActive(true);
				goLimit.SetActive(true);
				// For example, an account limit of 10 with 4 bought leaves 6, and a day limit of 3
				// with 1 bought leaves 2, so the label shows 2.
				labelLimit.text = Mathf.Min(goods.account_limit - goods.account_buycount, goods.day_limit - goods.day_buycount).ToString();
			}
			
			shopItem.SetActive(true);
		}
		
		m_grid.Reposition();
	}

	public void OnButtonShopItemClick(Transform buttonTrans)
	{
		IntHelperBehaviour ib = buttonTrans.GetComponent<IntHelperBehaviour>();
		// The id stored on the clicked entry is the key into the goods map.
		ShopCfg goods = GameDataCenter.Instance.LotteryList.DataHandler.MapValue[ib.m_intValue];
		if(goods != null)
		{
			m_BuyItemIcon.spriteName = Common.GetIconUrl(goods.icon_type);
			m_Number.text = goods.goodsNum.ToString();
			// The current balance shown is cash plus freecash; for example, 100 and 20 show 120.
			m_DiamondCurrent.text = (GameDataCenter.Instance.UserAccountInfo.DataHandler.cash + GameDataCenter.Instance.UserAccountInfo.DataHandler.freecash).ToString();
			m_DiamondCost.text = goods.cashNum.ToString();
			IntHelperBehaviour ibGoods = m_BuyItemIcon.gameObject.GetComponent<IntHelperBehaviour>();
			// The id is copied to the dialog icon so the OK button buys this goods.
			ibGoods.m_intValue = ib.m_intValue;
			m_ConfirmDlg.SetActive(true);
		}
	}

	void OnResponseBuyGoods(JsonData data)
	{
		GameUIControlManager.Instance.ShowUI(UIControlName.UI_RewardList);
		// Marking the panel dirty leads to RefreshUI, which rebuilds the entries.
		SetDirty();
	}

	public void OnButtonConfirmOKClick()
	{
		IntHelperBehaviour ib = m_BuyItemIcon.gameObject.GetComponent<IntHelperBehaviour>();
		TKMsg.TKMsgManager.MsgHandler.ClientReq_BuyGoods(ib.m_intValue, 1);
		m_ConfirmDlg.SetActive(false);
	}

	public void OnButtonConfirmCancelClick()
	{
		m_ConfirmDlg.SetActive(false);
	}

}
