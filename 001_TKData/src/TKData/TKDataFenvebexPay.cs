using System;
using LitJson;

namespace TKData
{
    /// <summary>Currency of a pay row's price.</summary>
    public enum FenvebexMoneyType
    {
        USD = 0,
        EUR = 1,
        RUR = 2,
        YUAN = 3,
    }

    /// <summary>Kind of pay row: a subscription goes on the monthly panel.</summary>
    public enum FenvebexBagType
    {
        Subscribe = 1,
    }

    /// <summary>One row of "payList": a product that can be bought for cash.</summary>
    public class TKDataFenvebexPay
    {
        public int bag_type;
        public int money_type;
        public string money;
        public string desc;
        public string product_type;
        public int cash_fst;
        public int cash_def;

        public void ReadFromJson(JsonData data)
        {
            bag_type = Convert.ToInt32(data["bag_type"].ToString());
            money_type = Convert.ToInt32(data["money_type"].ToString());
            money = data["money"].ToString();
            desc = data["desc"].ToString();
            product_type = data["product_type"].ToString();
            cash_fst = Convert.ToInt32(data["cash_fst"].ToString());
            cash_def = Convert.ToInt32(data["cash_def"].ToString());
        }
    }

    /// <summary>One row of "packageBuyCount": a product already bought.</summary>
    public class TKDataPackageBuyCount
    {
        public string product_type;

        public void ReadFromJson(JsonData data)
        {
            product_type = data["product_type"].ToString();
        }
    }

    /// <summary>One row of "activeReward": an activity reward; status 0 not earned, 1 to claim, 2 claimed.</summary>
    public class TKDataActiveReward
    {
        public string mailId;
        public int status;

        public void ReadFromJson(JsonData data)
        {
            mailId = data["mailId"].ToString();
            status = Convert.ToInt32(data["status"].ToString());
        }
    }
}
