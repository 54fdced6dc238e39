/*
 * Holds one player's last and best kill counts and current and best ranks for the unlimited
 * leaderboard. ReadFromJson fills them from four keys named like the fields, each through ToString
 * and int.Parse, so a JSON number and a numeric string both parse.
 */
using UnityEngine;

namespace TKData
{
    /// <summary>
    /// 不限级排行榜
    /// </summary>
    public class UnlimitRank
    {
        /// <summary>
        /// 本局击杀数
        /// </summary>
        public int lastKill;
        /// <summary>
        /// 历史最大击杀数
        /// </summary>
        public int topKill;
        /// <summary>
        /// 当前排名
        /// </summary>
        public int currRank;
        /// <summary>
        /// 史上最高
        /// </summary>
        public int topRank;

        public UnlimitRank()
        {

        }

        public void ReadFromJson(LitJson.JsonData data)
        {
            lastKill = int.Parse(data["lastKill"].ToString());
            topKill = int.Parse(data["topKill"].ToString());
            currRank = int.Parse(data["currRank"].ToString());
            topRank = int.Parse(data["topRank"].ToString());
        }

    }
}
