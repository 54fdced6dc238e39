using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>
    /// The server clock in unix seconds: set from each answer's "_currTime" and counted on once a
    /// second between answers, calling every handler on each tick. Each sync restarts the ticking,
    /// which also brings it back after TKTimerManager.ClearAllTimer (on leaving a battle).
    /// </summary>
    public class TKDataServerTime
    {
        public delegate void ServerTimeHandler(int serverTime);

        public int m_currentTimer;
        private List<ServerTimeHandler> m_handlers = new List<ServerTimeHandler>();
        private TKTimer m_timer;

        public TKDataServerTime()
        {
            m_timer = new TKTimer(true, 1.0f, Tick);
        }

        public void AddHandler(ServerTimeHandler handler)
        {
            m_handlers.Add(handler);
        }

        void Tick()
        {
            m_currentTimer++;
            for (int i = 0; i < m_handlers.Count; i++)
                m_handlers[i](m_currentTimer);
        }

        /// <summary>Reads "_currTime", a JSON int.</summary>
        public void ReadFromJson(JsonData data)
        {
            m_currentTimer = (int)data["_currTime"];
            m_timer.Restart();
        }

        /// <summary>
        /// Time left until <paramref name="endTime"/> as hh:mm:ss, for example 3725 seconds gives
        /// 01:02:05; a time already past gives 00:00:00.
        /// </summary>
        public string GetCountDown(int endTime)
        {
            TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, endTime - m_currentTimer));
            return ((int)left.TotalHours).ToString("00") + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00");
        }
    }
}
