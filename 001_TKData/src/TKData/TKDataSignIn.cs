using System;
using System.Collections.Generic;
using LitJson;
using TKBaseValue;

namespace TKData
{
    /// <summary>Sign-in state of one day: not yet reachable, can be claimed, claimed.</summary>
    public enum DayStatus
    {
        none = 0,
        canTodo = 1,
        hasDone = 2,
    }

    /// <summary>One day of the seven-day sign-in: its DayStatus and the reward id it gives.</summary>
    public class OneDayReward
    {
        public int status;
        public int rewardid;

        public void ReadFromJson(JsonData data)
        {
            status = Convert.ToInt32(data["status"].ToString());
            rewardid = Convert.ToInt32(data["rewardid"].ToString());
        }
    }

    /// <summary>The seven sign-in days keyed 1..7.</summary>
    public class TKDataSignIn : ObserveData<MapArray<int, OneDayReward>>
    {
        public TKDataSignIn()
        {
            m_pValue = new MapArray<int, OneDayReward>();
        }

        /// <summary>Reads {"1":{status, rewardid}, ...}, replacing every day.</summary>
        public void ReadFromJson(JsonData data)
        {
            m_pValue.Clear();
            foreach (string key in data.Keys)
            {
                OneDayReward day = new OneDayReward();
                day.ReadFromJson(data[key]);
                m_pValue.Add(int.Parse(key), day);
            }
            Notice();
        }
    }
}
