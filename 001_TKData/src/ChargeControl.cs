/*
 * Builds the recharge screen from server data. Enabling the control registers handlers for two
 * HTTP responses, and Init sends the active-status request. Its response rebuilds the list of
 * purchasable packs and sets up the first-charge panel. Subscription packs are not listed; their
 * price goes onto the monthly container instead. Every other pack is cloned from a template item
 * and tagged with its product type, which the buy button later hands to the SDK pay event.
 * Claiming the first-charge reward sends a request, and its response opens the reward list UI.
 */
using UnityEngine;
using LitJson;
using System;
using TKData;

public class ChargeControl : GameUIControlBase
{
    UIGrid m_ChargeItemGrid = null;
    GameObject m_ChargeItem = null;

    GameObject m_FirstCharge = null;
    GameObject m_Banner = null;
    GameObject m_FirstChargeNormal = null;
    GameObject m_FirstChargeGet = null;

    GameObject m_Monthly = null;

    /// <summary>
    /// Looks up the grid, its item template and the first-charge, banner and monthly containers by
    /// child name, so these names must match the prefab's children.
    /// </summary>
    protected override void Awake()
    {
        m_ChargeItemGrid = QuickTool.FindChildRecursively(transform, "Grid_ChargeItem").GetComponent<UIGrid>();
        m_ChargeItem = QuickTool.FindChildRecursively(transform, "Item_Charge").gameObject;

        m_FirstCharge = QuickTool.FindChildRecursively(transform, "Container_FirstCharge").gameObject;
        m_Banner = QuickTool.FindChildRecursively(transform, "Container_Banner").gameObject;
        m_FirstChargeNormal = QuickTool.FindChildRecursively(transform, "Container_Normal").gameObject;
        m_FirstChargeGet = QuickTool.FindChildRecursively(transform, "Container_GetFirstCharge").gameObject;

        m_Monthly = QuickTool.FindChildRecursively(transform, "Container_Monthly").gameObject;

        base.Awake();
    }

    /// <summary>
    /// Registration lives in OnEnable and removal in OnDisable, so both handlers are added and
    /// removed as a matched pair while the screen is active.
    /// </summary>
    protected override void OnEnable()
    {
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetActiveStatus, GetActiveStatusResponse);
        Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetReward, OnResponseGetReward);
    }

    protected override void OnDisable()
    {
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.GetActiveStatus, GetActiveStatusResponse);
        Singleton<GameHttpResponseManger>.Instance.RemoveMap(TKMsg.TKMsgHandler.ResponseID.GetReward, OnResponseGetReward);
    }

    /// <summary>
    /// Rebuilds the view from GameDataCenter's pay list and active reward list; the response JSON
    /// itself is not read.
    /// </summary>
    void GetActiveStatusResponse(JsonData data)
    {
        var grid = m_ChargeItemGrid.GetComponent<UIGrid>();
        // DestroyImmediate removes each child at once, so childCount drops and the loop ends;
        // Unity's deferred Destroy would leave childCount unchanged and never end the loop.
        while(m_ChargeItemGrid.transform.childCount > 0)
        {
            DestroyImmediate(m_ChargeItemGrid.GetChild(0).gameObject);
        }

        var payLst = Singleton<GameDataCenter>.Instance.FenvebexPayList;
        for(int i = 0; i < payLst.Count; i ++)
        {
            // Subscribe packs only relabel the monthly price; every other bag type gets its own
            // grid item.
            if(payLst[i].bag_type == (int)FenvebexBagType.Subscribe)
            {
                var t = QuickTool.FindChildRecursively(m_Monthly.transform, "Label_m_Money").GetComponent<UILabel>();
                t.text = payLst[i].money.ToString();
                // Appends a currency code to the amount, e.g. money 4.99 with USD shows "4.99
                // USD". RUR shows as RUB and YUAN as RMB, and any other money type leaves the bare
                // number.
                switch((FenvebexMoneyType)payLst[i].money_type)
                {
                    case FenvebexMoneyType.USD:
                        {
                            t.text = t.text + " USD";
                        }
                        break;
                    case FenvebexMoneyType.EUR:
                        {
                            t.text = t.text + " EUR";
                        }
                        break;
                    case FenvebexMoneyType.RUR:
                        {
                            t.text = t.text + " RUB";
                        }
                        break;
                    case FenvebexMoneyType.YUAN:
                        {
                            t.text = t.text + " RMB";
                        }
                        break;
                }
            }
            else
            {
                TKData.TKDataFenvebexPay pay = payLst[i];

                // NGUITools.AddChild instantiates the template under the grid; the copy is
                // activated only after its labels and tag are filled in.
                var go = NGUITools.AddChild(m_ChargeItemGrid.gameObject, m_ChargeItem);

                var money = QuickTool.FindChildRecursively(go.transform, "Label_m_Money").GetComponent<UILabel>();
                money.text = payLst[i].money.ToString();
                switch((FenvebexMoneyType)payLst[i].money_type)
                {
                    case FenvebexMoneyType.USD:
                        {
                            money.text = money.text + " USD";
                        }
                        break;
                    case FenvebexMoneyType.EUR:
                        {
                            money.text = money.text + " EUR";
                        }
                        break;
                    case FenvebexMoneyType.RUR:
                        {
                            money.text = money.text + " RUB";
                        }
                        break;
                    case FenvebexMoneyType.YUAN:
                        {
                            money.text = money.text + " RMB";
                        }
                        break;
                }

                var desc = QuickTool.FindChildRecursively(go.transform, "Label_m_Desc").GetComponent<UILabel>();
                desc.text = payLst[i].desc;

                var first = QuickTool.FindChildRecursively(go.transform, "Label_m_Double").GetComponent<UILabel>();
                // cash_fst is shown with a leading plus, e.g. 100 becomes "+100", beside the
                // cash_def amount.
                first.text = "+" + payLst[i].cash_fst.ToString();

                var def = QuickTool.FindChildRecursively(go.transform, "Label_m_Diamond").GetComponent<UILabel>();
                def.text = payLst[i].cash_def.ToString();

                var doubleSp = QuickTool.FindChildRecursively(go.transform, "Sprite_Double").gameObject;

                // The lambda runs inside Find, so it sees the current i. The double badge shows
                // only while no purchase record exists for this product type.
                var record = Singleton<GameDataCenter>.Instance.PackageBuyCountList.Find(a=>
                    {
                        return a.product_type == payLst[i].product_type;
                    });
                if(record == null)
                {
                    doubleSp.SetActive(true);
                }
                else
                {
                    doubleSp.SetActive(false);
                }

                // Stores the product type on the item so OnButtonBuyClick can read it back from
                // the clicked transform.
                var sh = go.AddComponent<StringHelperBehaviour>();
                sh.m_StringValue = pay.product_type;

                go.SetActive(true);
            }
        }
        m_ChargeItemGrid.Reposition();

        // The reward with mailId "FirstChargeID" drives the panel. Status 0 shows the normal view
        // and 1 shows the claim view; a missing record or any other status hides the whole panel
        // and shows the banner.
        var activeRewardNydias = Singleton<GameDataCenter>.Instance.ActiveRewardList.Find(a =>
                {
                    return a.mailId == "FirstChargeID";
                });
        if(activeRewardNydias != null && activeRewardNydias.status == 0)
        {
            m_FirstCharge.SetActive(true);
            m_FirstChargeNormal.SetActive(true);
            m_FirstChargeGet.SetActive(false);
            m_Banner.SetActive(false);
        }
        else if(activeRewardNydias != null && activeRewardNydias.status == 1)
        {
            m_FirstCharge.SetActive(true);
            m_FirstChargeNormal.SetActive(false);
            m_FirstChargeGet.SetActive(true);
            m_Banner.SetActive(false);
        }
        else
        {
            m_FirstCharge.SetActive(false);
            m_Banner.SetActive(true);
        }
    }

    /// <summary>
    /// Only sends the request; the list is filled when GetActiveStatusResponse runs on the reply.
    /// </summary>
    public override void Init()
    {
        TKMsg.TKMsgManager.MsgHandler.ClientReq_GetActiveStatus();
        base.Init();
    }

    /// <summary>
    /// Expects the clicked transform to carry the StringHelperBehaviour added when the item was
    /// built.
    /// </summary>
    public void OnButtonBuyClick(Transform buttonTrans)
    {
        var sh = buttonTrans.GetComponent<StringHelperBehaviour>();
        Singleton<SDKMgr>.Instance.ProcessMsg((int)SDKEventId.Pay, sh.m_StringValue);
    }

    /// <summary>
    /// Uses the first Subscribe entry in the pay list; if there is none, the click does nothing.
    /// </summary>
    public void OnButtonBuyMonthlyClick()
    {
        var pay = Singleton<GameDataCenter>.Instance.FenvebexPayList.Find(a =>
        {
            return a.bag_type == (int)FenvebexBagType.Subscribe;
        });
        if(pay != null)
        {
            Singleton<SDKMgr>.Instance.ProcessMsg((int)SDKEventId.Pay, pay.product_type);
        }
    }

    public void OnButtonFirstRewardClick()
    {
        TKMsg.TKMsgManager.MsgHandler.ClientReq_GetReward();
    }

    /// <summary>
    /// Opens the reward list whenever a GetReward reply arrives; the data is not inspected.
    /// </summary>
    void OnResponseGetReward(JsonData data)
    {
        Singleton<GameUIControlManager>.Instance.ShowUI(UIControlName.UI_RewardList);
    }
}
