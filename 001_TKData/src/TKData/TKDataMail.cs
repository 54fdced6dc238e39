using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>One mail of "mailList"; a reward mail carries the reward ids it grants.</summary>
    public class TKDataMail
    {
        public const int Type_Reward = 1;

        public int MailId;
        public string Title;
        public string Content;
        public string Sender;
        /// <summary>DateTime ticks (UTC), read from unix seconds.</summary>
        public long SendTime;
        public int Type;
        public List<int> Rewardids = new List<int>();

        public void ReadFromJson(JsonData data)
        {
            MailId = Convert.ToInt32(data["mailid"].ToString());
            Title = data["title"].ToString();
            Content = data["content"].ToString();
            Sender = data["sender"].ToString();
            SendTime = new DateTime(1970, 1, 1).AddSeconds(Convert.ToInt64(data["sendtime"].ToString())).Ticks;
            Type = Convert.ToInt32(data["type"].ToString());
            Rewardids.Clear();
            Rewardids.AddRange(JsonDataAnalyzeHelper.JsonArrayIntArray(data["rewardids"]));
        }
    }
}
