using System;
using LitJson;
using TKBaseValue;

namespace TKData
{
    /// <summary>Where a goods row is drawn: shop rows go on the shop screen, other values are draws.</summary>
    public enum GoodsUIType
    {
        shop = 1,
    }

    /// <summary>One goods row of the shop or of the lottery list.</summary>
    public class ShopCfg
    {
        public int goodsid;
        public int uitype;
        public string name;
        public string desc;
        public int goodsNum;
        public int cashNum;
        public int gasNum;
        public int shellNum;
        public int steelNum;
        public float disCount;
        public string goodsurl;
        public int icon_type;
        public int account_limit;
        public int account_buycount;
        public int day_limit;
        public int day_buycount;
        /// <summary>Server time (unix seconds) at which the free draw is back.</summary>
        public int cdEndTime;

        /// <summary>Every key is required; numbers may come as JSON numbers or numeric strings.</summary>
        public void ReadFromJson(JsonData data)
        {
            goodsid = Convert.ToInt32(data["goodsid"].ToString());
            uitype = Convert.ToInt32(data["uitype"].ToString());
            name = data["name"].ToString();
            desc = data["desc"].ToString();
            goodsNum = Convert.ToInt32(data["goodsNum"].ToString());
            cashNum = Convert.ToInt32(data["cashNum"].ToString());
            gasNum = Convert.ToInt32(data["gasNum"].ToString());
            shellNum = Convert.ToInt32(data["shellNum"].ToString());
            steelNum = Convert.ToInt32(data["steelNum"].ToString());
            disCount = Convert.ToSingle(data["disCount"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            goodsurl = data["goodsurl"].ToString();
            icon_type = Convert.ToInt32(data["icon_type"].ToString());
            account_limit = Convert.ToInt32(data["account_limit"].ToString());
            account_buycount = Convert.ToInt32(data["account_buycount"].ToString());
            day_limit = Convert.ToInt32(data["day_limit"].ToString());
            day_buycount = Convert.ToInt32(data["day_buycount"].ToString());
            cdEndTime = Convert.ToInt32(data["cdEndTime"].ToString());
        }
    }

    /// <summary>The shop's goods keyed by goodsid, in the order the server lists them.</summary>
    public class TKDataShop : ObserveData<MapArray<int, ShopCfg>>
    {
        public TKDataShop()
        {
            m_pValue = new MapArray<int, ShopCfg>();
        }

        /// <summary>A list replaces all rows, then listeners are told.</summary>
        public void ReadFromJson(JsonData rows)
        {
            m_pValue.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                ShopCfg cfg = new ShopCfg();
                cfg.ReadFromJson(rows[i]);
                m_pValue.Add(cfg.goodsid, cfg);
            }
            Notice();
        }
    }

    /// <summary>The lottery draws: index 0 the resource draw, index 1 the cash draw.</summary>
    public class TkDataLotteryList : TKDataShop
    {
    }
}
