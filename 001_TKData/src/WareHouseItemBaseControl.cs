/*
 * Base for warehouse cells. It holds the data type, id and click callback, and BtnClick turns a
 * click into a callback that carries a running choose count. In multi-select mode a click marks
 * the cell selected unless mutableChooseIsFull refuses. A selected cell ignores clicks until
 * UnSelected, and OnEnable clears selection, count and callback.
 */
using UnityEngine;

public class WareHouseItemBaseControl : GameMonoBehaviour 
{	
	//UI 按钮点击
	public ItemType m_DataType;
	
	//代表数据ID（根据item->道具id,tank->唯一id,chip->碎片id）
	//根据其他物体选中不同，更改id对应相应的内容
	public int m_Id;
	
	public delegateBtnClickCallBack m_BtnClickDelegate;
	
	public UIButton m_Btn_bg;
	
	//代表选中
	private bool m_isSelected;

	private int m_chooseNum;
	
    public virtual void OnEnable()
    {
        m_isSelected = false;
		m_BtnClickDelegate = null;
		m_chooseNum = 0;

    }

    
    public bool IsSelected
    {
		get{return m_isSelected;}
    }
   
    public virtual void Selected()
    {
		m_isSelected = true;
		
		m_Btn_bg.SetState(UIButtonColor.State.Pressed, true);	
    }
	
	public virtual void UnSelected()
	{
		m_isSelected = false;
		m_Btn_bg.SetState(UIButtonColor.State.Normal, true);
	}

	
	//数量相关
	//用于多项选择的一些碎片赋值显示
	//根据ui的内容是不是等于preui
	public virtual bool IsMutableChoose()
	{
		return false;
	}
		
	//增加数值的时候的判定 -进行更新据需要选择菜单
	protected virtual bool mutableChooseIsFull()
	{
		return false;
	}
	protected virtual void updateNums()
	{
	}

	//响应自身按钮点击按钮
	public void BtnClick()
	{
		if(m_isSelected)
			return;
		
		
		// The count rises before the full check, so a click refused as full still adds one.
		m_chooseNum += 1;
		updateNums();
				
		//判定是不是多项选择框:当前的ui如果不是default界面那么就是多项选择框
		if(IsMutableChoose())
		{
			//多项判定
			if(mutableChooseIsFull()) { return; }			
			//选中效果
			Selected();
		}
		if(m_BtnClickDelegate != null)
		{
			m_BtnClickDelegate(this,m_Id,m_chooseNum,m_DataType);
		}
	}

	public delegate void delegateBtnClickCallBack(WareHouseItemBaseControl ctr,int id,int num,ItemType type);


}
