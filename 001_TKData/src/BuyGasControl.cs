/*
 * Resource panel showing the player's shell, steel, gas and cash counts from the user account. On
 * Buy it requests the shop from the server and hides itself. Awake caches the four labels by child
 * name, and RefreshUI fills them.
 */
using TKData;
using TKMsg;
using UnityEngine;

public class BuyGasControl : GameUIControlBase {
	private UILabel m_ShellNum;
	private UILabel m_SteelNum;
	private UILabel m_GasNum;
	private UILabel m_CashNum;

	public BuyGasControl () {}

	protected override void Awake ()
	{
		this.m_ShellNum = QuickTool.FindChildRecursively (base.transform, "Label_m_ShellNum").gameObject.GetComponent<UILabel> ();
		this.m_SteelNum = QuickTool.FindChildRecursively (base.transform, "Label_m_SteelNum").gameObject.GetComponent<UILabel> ();
		this.m_GasNum = QuickTool.FindChildRecursively (base.transform, "Label_m_GasNum").gameObject.GetComponent<UILabel> ();
		this.m_CashNum = QuickTool.FindChildRecursively (base.transform, "Label_m_CashNum").gameObject.GetComponent<UILabel> ();
		base.Awake ();
	}

	public override void Init ()
	{
		base.Init ();
	}

	protected override void RefreshUI ()
	{
		// The account is read anew on each refresh, so the labels show whatever GameDataCenter
		// holds at that moment.
		UserAccount dataHandler = Singleton<GameDataCenter>.Instance.UserAccountInfo.DataHandler;
		this.m_ShellNum.text = dataHandler.shell.ToString ();
		this.m_SteelNum.text = dataHandler.steel.ToString ();
		this.m_GasNum.text = dataHandler.gas.ToString ();
		this.m_CashNum.text = dataHandler.cash.ToString ();
		base.RefreshUI ();
	}

	public void OnButtonBuyClick ()
	{
		// The shop request goes out first, then the panel hides.
		TKMsgManager.MsgHandler.ClientReq_GetShop ();
		this.UIHideSelf ();
	}
}
