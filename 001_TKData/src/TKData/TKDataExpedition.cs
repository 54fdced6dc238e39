using System;
using LitJson;

namespace TKData
{
    /// <summary>
    /// Values of TKDataExpedition.status. -1: no team; 0: under way; 1: done, reward waiting;
    /// 3: failed, the team recovering until it is collected. 0, 1 and 3 hold the team.
    /// </summary>
    public static class ExpeditionStatus
    {
        public const int Idle = -1;
        public const int Ready = 0;
        public const int Completed = 1;
        public const int WaitRecvReward = Completed;
        public const int Error = 3;
        public const int Recovering = Error;
    }

    /// <summary>One row of "expeditionList": its state, end time and the tanks of its team.</summary>
    public class TKDataExpedition
    {
        public int expeditionid;
        /// <summary>An ExpeditionStatus value.</summary>
        public int status;
        /// <summary>Server time (unix seconds) at which it ends.</summary>
        public int EndTime;
        public int TimeCost;
        public int tankid1;
        public int tankid2;
        public int tankid3;
        public int tankid4;
        public int extra1;
        public int extra2;

        public void ReadFromJson(JsonData data)
        {
            expeditionid = Convert.ToInt32(data["expeditionid"].ToString());
            status = Convert.ToInt32(data["status"].ToString());
            EndTime = Convert.ToInt32(data["EndTime"].ToString());
            TimeCost = Convert.ToInt32(data["TimeCost"].ToString());
            tankid1 = Convert.ToInt32(data["tankid1"].ToString());
            tankid2 = Convert.ToInt32(data["tankid2"].ToString());
            tankid3 = Convert.ToInt32(data["tankid3"].ToString());
            tankid4 = Convert.ToInt32(data["tankid4"].ToString());
            extra1 = Convert.ToInt32(data["extra1"].ToString());
            extra2 = Convert.ToInt32(data["extra2"].ToString());
        }
    }
}
