using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>What the last request granted, from "_dataReward": [{type, id, num}].</summary>
    public class Reward
    {
        public List<UserReward> RewardList = new List<UserReward>();

        /// <summary>Replaces the list with the rows of <paramref name="rows"/>.</summary>
        public void ReadFromJson(JsonData rows)
        {
            RewardList.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                JsonData row = rows[i];
                RewardList.Add(new UserReward(Convert.ToInt32(row["id"].ToString()), Convert.ToInt32(row["num"].ToString()), (ItemType)Convert.ToInt32(row["type"].ToString())));
            }
        }

        /// <summary>The first reward of that type, or null.</summary>
        public UserReward GetRewardByType(ItemType type)
        {
            return RewardList.Find(r => r.type == type);
        }
    }

    /// <summary>An entry of GameDataCenter.RankList, which no answer fills.</summary>
    public class RankDetail
    {
    }
}
