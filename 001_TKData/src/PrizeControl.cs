/*
 * Builds a reward list from the mails held in GameDataCenter, with one cell per mail and an icon
 * and count for each reward id in that mail. RefreshUI rebuilds the whole grid from scratch. Each
 * cell's claim button stores its mail's list index, so OnButtonItemClick can send that mail's id
 * in a claim request. While the panel is enabled it listens for the GetActiveStatus HTTP response,
 * which opens the reward list UI and marks this panel dirty.
 */
using System;
using UnityEngine;
using TKData;
using TKNetwork;
using TKMsg;


public class PrizeControl : GameUIControlBase
{
    private UIGrid m_PrizeGrid;//奖励列表
    /// <summary>
    /// Template cell cloned once for each mail in ShowSprize.
    /// </summary>
    private GameObject m_ItemPrizeCell;

    #region 初始化
    protected override void Awake()
    {
        // Both lookups run before base.Awake and assume these named children exist under this
        // panel.
        m_PrizeGrid = QuickTool.FindChildRecursively(transform, "Grid_Prize").GetComponent<UIGrid>();
        m_ItemPrizeCell = QuickTool.FindChildRecursively(transform, "Item_PrizeCell").gameObject;
        base.Awake();
    }

    public override void Init()
    {
        base.Init();
    }


    protected override void OnEnable()
    {
        // Added on enable and removed with the same delegate on disable, so the handler is mapped
        // only while the panel is active.
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsgHandler.ResponseID.GetActiveStatus, OnResponseGetActiveStatus);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsgHandler.ResponseID.GetActiveStatus, OnResponseGetActiveStatus);
        base.OnDisable();
    }

    protected override void RefreshUI()
    {
        ShowSprize();
        
        base.RefreshUI();
    }
#endregion

#region 显示
    /// <summary>
    /// 显示奖励列表
    /// </summary>
    private void ShowSprize()
    {
        UIGrid grid = m_PrizeGrid.GetComponent<UIGrid>();

        //清空grid
        while (m_PrizeGrid.transform.childCount > 0)
        {
            // DestroyImmediate is needed here: a deferred Destroy would leave childCount
            // unchanged, and this loop would never end.
            UnityEngine.Object.DestroyImmediate(m_PrizeGrid.GetChild(0).gameObject);
        }

        // Cells follow MailList order; an empty list leaves the grid empty.
        for (int i = 0; i < Singleton<GameDataCenter>.Instance.MailList.Count; i++)
        {
            TKDataMail _mail = Singleton<GameDataCenter>.Instance.MailList[i];//邮件内容
            //快捷方式
            GameObject goCell = NGUITools.AddChild(m_PrizeGrid.gameObject, m_ItemPrizeCell);
            GameObject goGetBtn = QuickTool.FindChildRecursively(goCell.transform, "Btn_GetPrize").gameObject;//礼包领取按钮
            // OnButtonItemClick uses this stored index to find the mail again, so MailList must
            // keep its order between this rebuild and a click.
            IntHelperBehaviour intHelperBehaviour = goGetBtn.AddComponent<IntHelperBehaviour>();
            intHelperBehaviour.m_intValue = i; //第i个奖励领取按钮
            UILabel lbl_m_PrizeDes = QuickTool.FindChildRecursively(goCell.transform, "Label_m_PrizeDes").GetComponent<UILabel>();//文本
            lbl_m_PrizeDes.text = _mail.Content;//设置邮件内容
            //遍历奖励包中的物品
            GameObject goContainerItem = QuickTool.FindChildRecursively(goCell.transform, "Container_Prize").gameObject;
            // The container acts as a template: it is hidden here, and each clone added below is
            // activated on its own.
            goContainerItem.SetActive(false);
            UIGrid contianerGrid = QuickTool.FindChildRecursively(goCell.transform, "Grid").GetComponent<UIGrid>();
            for (int j = 0; j < _mail.Rewardids.Count; j++)
            {
                //礼包内物品快捷方式
                GameObject goItem = NGUITools.AddChild(contianerGrid.gameObject, goContainerItem);
                UISprite spr_PrizeIcon = QuickTool.FindChildRecursively(goItem.transform, "Label_m_PrizeName").GetComponent<UISprite>();
                UILabel lbl_PrizeNumber = QuickTool.FindChildRecursively(goItem.transform, "Label_m_PrizeNumber").GetComponent<UILabel>();
                // Every reward id must be a key in RewardCfg, which supplies the icon type, type
                // id and count.
                RewardCfg rewardCfg = Singleton<GameDataCenter>.Instance.RewardCfg[_mail.Rewardids[j]];
                spr_PrizeIcon.spriteName = Common.IconURL((ItemType)rewardCfg.type, rewardCfg.typeid);
                lbl_PrizeNumber.text = rewardCfg.num.ToString();
                goItem.SetActive(true);
            }

            //激活奖励项
            goCell.SetActive(true);
        }
        // Layout is recomputed once, after all cells are added.
        m_PrizeGrid.Reposition();
    }


 #endregion

#region 事件
    /// <summary>
    /// 领取单个奖励
    /// </summary>
    /// <param name="buttonTrans"></param>
    public void OnButtonItemClick(Transform buttonTrans)
    {
        // Expects the IntHelperBehaviour added in ShowSprize; a button holding index 2 sends
        // MailList[2].MailId.
        IntHelperBehaviour intHelperBehaviour = buttonTrans.GetComponent<IntHelperBehaviour>();
        //发送领取奖励请求
        TKMsgManager.MsgHandler.ClientReq_GetPrizeReward(Singleton<GameDataCenter>.Instance.MailList[intHelperBehaviour.m_intValue].MailId);
    }

    public void OnButtonAllClick()
    {
        // The claim-all button sends 0 in place of a mail id.
        TKMsgManager.MsgHandler.ClientReq_GetPrizeReward(0);
    }



    private void OnResponseGetActiveStatus(LitJson.JsonData data)
    {
        // Opens the reward list UI, then flags this panel dirty through the base class.
        Singleton<GameUIControlManager>.Instance.ShowUI( UIControlName.UI_RewardList );
        SetDirty();
    }

    //退出
    public void ExitSelf()
    {
        this.UIHideSelf();
    }
 #endregion
}
