/*
 * Builds the warehouse lists in one NGUI grid. Each category button clears the grid and adds a
 * cell per user chip or item through ProduceItem, which clones the cell template, sets its id and
 * routes its click to delegateItemChooseCallback, which opens the dialog. Init resets UIType to
 * Default, posts a Play_Aim_Locus message and queues a click on Btn_Chip, so the chip list opens
 * first. WareHouseChipControl is the cell script the chip and item lists fill, and it reports
 * multi-select whenever UIType is not Default.
 */
using UnityEngine;

using TKData;

public class WareHouseChipControl : WareHouseItemBaseControl
{
    [HideInInspector]
    public UISprite m_Sprite_icon;
	
	public UISprite m_Sprite_icon_grade;
    [HideInInspector]
    public UILabel m_Label_name;
    [HideInInspector]
    public UILabel m_Label_des;
    [HideInInspector]
    public UILabel m_Label_num;
	

    public void SetInfo(string icon, string name, string des, int num,string icon_grade)
    {
		m_Label_name.text = name;
        m_Label_des.text = des;
        // The count gets an x prefix: 3 becomes x3.
        m_Label_num.text = "x" + num.ToString();
        m_Sprite_icon.spriteName = icon;
    }
	
	//根据当前ui类型返回
	public override bool IsMutableChoose()
	{
		// Looks up the warehouse through the UI manager, so the answer follows whatever UIType it
		// has at that moment.
		WareHouseControl ctr = Singleton<GameUIControlManager>.Instance.GetControl<WareHouseControl>();
		return ctr.UIType != UIPreType.Default;
	}
}

/// <summary>
/// 仓库界面控制器
/// <para>*封装碎片列表</para>
/// <para>*封装道具列表</para>
/// </summary>
public class WareHouseControl : GameUIControlBase
{
	//------设置属性------
    //其他部分分类界面，宏标题
    public GameObject m_OtherWidgetPrefab;
    [HideInInspector]
    public UIScrollBar m_ScrollBar;
    [HideInInspector]
    public UIGrid m_Grid;
	
	[HideInInspector]
	public UIScrollView m_Scrollview;
	/// <summary>
	/// Default means single choice; any other value makes cells multi-select through
	/// IsMutableChoose.
	/// </summary>
	private UIPreType m_UIType;
	
	//是否显示引导
	[HideInInspector]
	public int m_tipIdx;
	
	public UIPreType UIType{
		get{return m_UIType;}
		set{m_UIType = value;}
	}

    /// <summary>
    /// Cell template found under this UI; every list cell is cloned from it.
    /// </summary>
    private GameObject m_itemPrefab;

    //默认按钮点击
    private GameObject m_defaultBtnToClick;

    /*
     * 模块初始化
     */
    protected override void Awake()
    {
        m_itemPrefab = QuickTool.FindChildRecursively(this.transform, "UI_WareHouse_Cell").gameObject;
        m_defaultBtnToClick = QuickTool.FindChildRecursively(this.transform, "Btn_Chip").gameObject;
		m_Scrollview = QuickTool.FindChildRecursively(this.transform, "Scroll View").GetComponent<UIScrollView>();
        base.Awake();
    }

    /*
     * 界面初始化
     */
    public override void Init()
    {
		
		UIType = UIPreType.Default; 
		
        base.Init();

        //创建所有项目,修改为默认点击按钮响应 默认的是点击芯片按钮
        Singleton<GameUIControlManager>.Instance.ProcessMsg((int)MainUIMsgDef.MsgID.Play_Aim_Locus, 0, "warehouse");
        // Sending OnClick to the chip button runs its bound click handler; it is queued as an
        // action after base.Init.
        Singleton<TKActionManager>.Instance.AddAction(() =>
        {
            m_defaultBtnToClick.SendMessage("OnClick");
        });
    }

	#region 其他模块
			
    /*
     * 显示其他部件
     */
    public void OnButtonOtherClick()
    {
        ResetCenterList(m_OtherWidgetPrefab);
    }
    #endregion

    #region 道具操作响应

    //一个cell控制器点击事件响应
	//type参数表示了这个仓库的类型
	//id为选中的cell对象的id
	//num为选中的cell对象的个数
    public void delegateItemChooseCallback(WareHouseItemBaseControl ctr,int id,int num,ItemType type)
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Dialog);

        DialogControl diag = Singleton<GameUIControlManager>.Instance.GetControl<DialogControl>();

        diag.UpdateDataInfo(ctr,id,num,type); 
		LogManager.Log( "id is "+id);
    }
    //显示车库
    public void dialogBtnClick(GameObject btn)
    {
		Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_Garage);
    }
    #endregion

    #region 内部函数
    //清空列表
    private void ScrollViewClear()
    {
        // DestroyImmediate removes the child at once, so childCount drops on each pass. A deferred
        // Destroy would leave the count unchanged and the loop would not end.
        while (m_Grid.transform.childCount > 0)
        {
            DestroyImmediate(m_Grid.transform.GetChild(0).gameObject);
        }
        m_Grid.Reposition();
    }
	
	//初始化中心列表
    private void ResetCenterList(GameObject prefab)
    {
        // Only clears the grid.
        ScrollViewClear();
    }
    #endregion
  
    public void OnButtonChipClick()
    {
		//清空grid
		QuickTool.RemoveChildren(m_Grid.transform); 
        //记载所有的碎片数据
        TKdataUserChips userchips = Singleton<GameDataCenter>.Instance.UserChips;
		TKBaseValue.MapArray<int,UserChip> datas = userchips.DataHandler;
		// Walks the map by position through ValueIndex.
		for(int i=0;i<datas.Count;i++){
			UserChip data = (UserChip)datas.ValueIndex(i);
			GameObject cell = ProduceItem(data.chipid);
			ChipCfg chipdata = Singleton<GameDataCenter>.Instance.ChipCfg[data.chipid];
			WareHouseChipControl chipControl = cell.GetComponent<WareHouseChipControl>();
			chipControl.SetInfo(chipdata.url,chipdata.name,chipdata.des,data.num,chipdata.qualityurl);
			chipControl.m_DataType = ItemType.tankchip;
		}
	  	
		m_Grid.Reposition();
		m_Scrollview.ResetPosition();
    }
	public void OnButtonShellClick()
	{
		//清空grid
		QuickTool.RemoveChildren(m_Grid.transform);
		TKBaseValue.MapArray<int,UserItem> datas = Singleton<GameDataCenter>.Instance.UserItems.DataHandler;
		for(int i=0;i<datas.Count;i++){
			UserItem data = (UserItem)datas.ValueIndex(i);
			// Integer ids 2, 3 and 4 go to this list. OnButtonItemClick takes every other id, so
			// the two lists split the items between them.
			if(data.itemcfg.id > 1 && data.itemcfg.id <= 4){
				GameObject cell = ProduceItem(data.itemid);
				ItemCfg itemCfg = data.itemcfg;				
				WareHouseChipControl chipControl = cell.GetComponent<WareHouseChipControl>();
				chipControl.m_DataType = ItemType.item;
				chipControl.SetInfo(itemCfg.url,itemCfg.name,itemCfg.des,data.num,itemCfg.qualityurl);
			}
		}
		m_Grid.Reposition();
		m_Scrollview.ResetPosition();
	}
    public void OnButtonItemClick()
    {
		QuickTool.RemoveChildren(m_Grid.transform);
		TKBaseValue.MapArray<int,UserItem> datas = Singleton<GameDataCenter>.Instance.UserItems.DataHandler;
		for(int i=0;i<datas.Count;i++){
			UserItem data = (UserItem)datas.ValueIndex(i);
			if((data.itemcfg.id >=2 && data.itemcfg.id <= 4) == false){
				GameObject cell = ProduceItem(data.itemid);
				ItemCfg itemCfg = data.itemcfg;
				WareHouseChipControl chipControl = cell.GetComponent<WareHouseChipControl>();
				chipControl.m_DataType = ItemType.item;
				chipControl.SetInfo(itemCfg.url,itemCfg.name,itemCfg.des,data.num,itemCfg.qualityurl);
			}
		}
		m_Grid.Reposition();
		m_Scrollview.ResetPosition();
    }


    private void addCellListTank()
    {
		TKBaseValue.MapArray<int,UserTank> datas = Singleton<GameDataCenter>.Instance.UserTanks.DataHandler;
        for(int i=0;i<datas.Count;i++)
        {
			UserTank data = (UserTank)datas.ValueIndex(i);
			
        	// Tank cells carry the unique tank id, not the config id.
        	GameObject cell = ProduceItem(data.uniqueTankID);
			TankCfg tank = Singleton<GameDataCenter>.Instance.TankCfglist.GetValue(data.tankid);
			WareHouseTankControl tankControl = cell.GetComponent<WareHouseTankControl>();
			tankControl.m_DataType = ItemType.tank;
            tankControl.SetInfo(tank.tankurl, tank.tankname);
        }
    }
	

    //生成列表数据
    private GameObject ProduceItem(int id)
    {
        GameObject itemobj = NGUITools.AddChild(m_Grid.gameObject, m_itemPrefab);
        // Any OnEnable of the clone has run by this point, and OnEnable clears m_BtnClickDelegate,
        // so the callback must be assigned after this line.
        itemobj.SetActive(true);
		
        WareHouseItemBaseControl ctr = itemobj.GetComponent<WareHouseItemBaseControl>();
        // A clone without a WareHouseItemBaseControl is returned with no id or callback.
        if (ctr)
        {
            ctr.m_Id = id;
			ctr.m_BtnClickDelegate = delegateItemChooseCallback;
        }
		
        return itemobj;
    }
}
