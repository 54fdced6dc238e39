/*
 * One reward row read from JSON, with a drop probability and a ready UserReward built from the
 * same type, id and count.
 */
using System;
using LitJson;

namespace TKData
{
    public class RewardCfg
    {
        public RewardCfg()
        {
        }

        public int id { get; set; }
		public int type { get; set; }
		public int typeid { get; set; }
		public int num { get; set; }
		public int prob { get; set; }
	    
	    public string url
	    {
	        // Recomputed from type and typeid on every access.
	        get { return Common.GetIconUrl(type, typeid); }
	    }

        public UserReward rewardShow
        {
            get;
            set;
        }

		public void ReadFromJson(JsonData data)
		{
			id = Convert.ToInt32 (data["rewardid"].ToString());
			type = Convert.ToInt32 (data["type"].ToString());
			typeid = Convert.ToInt32 (data["typeid"].ToString());
            num = Convert.ToInt32(data["num"].ToString());
        	prob = Convert.ToInt32 (data["prob"].ToString());

            // type is cast straight to ItemType, so the JSON type numbers must match that enum's
            // values.
            rewardShow = new UserReward(typeid, num, (ItemType)type);
		}
    }
}
