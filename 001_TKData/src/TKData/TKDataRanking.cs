using System;
using LitJson;

namespace TKData
{
    /// <summary>One row of a top-rank list: the player and his place.</summary>
    public class TKDataRanking
    {
        public int Uid;
        public int Rank;
        public string NickName;
        public int Level;

        public virtual void ReadFromJson(JsonData data)
        {
            Uid = Convert.ToInt32(data["uid"].ToString());
            Rank = Convert.ToInt32(data["rank"].ToString());
            NickName = data["nickname"].ToString();
            Level = Convert.ToInt32(data["level"].ToString());
        }
    }

    /// <summary>A row of "levelRank".</summary>
    public class TKDataLevelRanking : TKDataRanking
    {
        public int HonorLevel;

        public override void ReadFromJson(JsonData data)
        {
            base.ReadFromJson(data);
            HonorLevel = Convert.ToInt32(data["honorlevel"].ToString());
        }
    }

    /// <summary>A row of "fightRank": the player's strongest tank.</summary>
    public class TKDataFightRanking : TKDataRanking
    {
        public UserTank tankInfo;

        public override void ReadFromJson(JsonData data)
        {
            base.ReadFromJson(data);
            tankInfo = new UserTank();
            tankInfo.ReadFromJson(data["tankInfo"]);
        }
    }

    /// <summary>A row of "collectRank".</summary>
    public class TKDataCollectRanking : TKDataRanking
    {
        public int rateoftankcollection;
        public int maxtechlevel;

        public override void ReadFromJson(JsonData data)
        {
            base.ReadFromJson(data);
            rateoftankcollection = Convert.ToInt32(data["rateoftankcollection"].ToString());
            maxtechlevel = Convert.ToInt32(data["maxtechlevel"].ToString());
        }
    }
}
