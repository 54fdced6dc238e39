/*
 * One task reward row read from JSON, with its icon name and a ready UserReward built from the
 * same values.
 */
using System;
using LitJson;

namespace TKData
{
    public class TaskRewardCfg
    {
        public TaskRewardCfg()
        {
        }

        public int id { get; set; }
        public int type { get; set; }
        public int typeid { get; set; }
        public int num { get; set; }

	    
	    public string url
	    {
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

            // Built like RewardCfg's but without a probability; type must match an ItemType value.
            rewardShow = new UserReward(typeid, num, (ItemType)type);
		}
    }
}
