/*
 * Keeps each task's time window from the server and uses server-time ticks to move task statuses
 * in the task list. TaskTimecfg places a time before, inside, after, or more than
 * TimeValues.oneDay after its window. TKDataTaskTime fills a dictionary keyed by task id from the
 * "cfgTaskTime" object, notifies observers, then unlocks the timer. While it is unlocked, each
 * tick passes the dictionary to the task list's UpdateTimerTask. A true result locks the timer
 * again and requests a fresh task list, whose reply refills the windows and unlocks it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    public class TaskTimecfg
    {
        public int beginTime
        {
            get;
            set;
        }
        public int endTime
        {
            get;
            set;
        }
        public int taskid
        {
            get;
            set;
        }
        public int taskType
        {
            get;
            set;
        }
        /// <summary>
        /// Returns Daily whatever taskType holds, so UpdateTimerTask looks every window up in the
        /// daily list.
        /// </summary>
        public TaskType Type
        {
            get
            {
                return TaskType.Daily;
            }
        }
        /// <summary>
        /// The window includes beginTime and excludes endTime. With beginTime 100 and endTime 200:
        /// time 50 gives before, 150 gives current, and 200 gives behind. Only a time more than
        /// TimeValues.oneDay past 200 gives outday.
        /// </summary>
        public TaskTimeCheckType CheckTimer(int timer)
        {
            if (timer < beginTime)
            {
                return TaskTimeCheckType.before;
            }
            else if (timer >= beginTime && timer < endTime)
            {
                return TaskTimeCheckType.current;
            }
            else if (timer - endTime > (int)TimeValues.oneDay)
            {
                return TaskTimeCheckType.outday;
            }
            return TaskTimeCheckType.behind;
        }
        /// <summary>
        /// Reads only the two times; taskid is set by the caller from the JSON key, and taskType is
        /// not read.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            beginTime = int.Parse(data["beginTime"].ToString());
            endTime = int.Parse(data["endTime"].ToString());
        }
    }
    public class TKDataTaskTime : ObserveData<Dictionary<int, TaskTimecfg>>
    {
        /// <summary>
        /// Starts locked so ticks are ignored until the first window table arrives.
        /// </summary>
        bool m_pTimerLock = true;
        public TKDataTaskTime(GameDataCenter instance)
        {
            m_pValue = new Dictionary<int, TaskTimecfg>();
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SppLogin, OnServerResponse_SppLogin);
            // The task-list reply goes to the same handler, so it too must hold a cfgTaskTime
            // object.
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTaskList, OnServerResponse_SppLogin);
            instance.ServerTime.AddHandler(serverTimeUpdate);
        }
        void serverTimeUpdate(int serverTime)
        {
            if(m_pTimerLock == true)
            {
                return;
            }
            // UpdateTimerTask returns true once any window is a day out of date, which keeps ticks
            // blocked until new windows arrive.
            m_pTimerLock = Singleton<GameDataCenter>.Instance.TaskList.UpdateTimerTask(serverTime, m_pValue);
            if(m_pTimerLock == true)
            {
                // The reply reaches OnServerResponse_SppLogin, which reloads the windows and sets
                // the lock back to false.
                TKMsg.TKMsgManager.MsgHandler.ClientReq_GetTaskList();
            }
        }
        void OnServerResponse_SppLogin(JsonData data)
        {
            // Keys are task ids as strings; entries with the same id are overwritten, and ids
            // absent from this reply keep their old window.
            data = data["cfgTaskTime"];
            ICollection<string> keys = data.Keys;
            string[] keyArr = new string[data.Count];
            keys.CopyTo(keyArr, 0);
            for (var i = 0; i < keyArr.Length; i++)
            {
                TaskTimecfg taskTime = new TaskTimecfg();
                taskTime.taskid = int.Parse(keyArr[i]);
                taskTime.ReadFromJson(data[keyArr[i]]);
                m_pValue[taskTime.taskid] = taskTime;
            }
            Notice();
            m_pTimerLock = false;
        }
    }
}
