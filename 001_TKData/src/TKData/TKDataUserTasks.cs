/*
 * Keeps the player's tasks split into Daily and Main lists, each sorted by a SortTask comparer.
 * Login and task-list replies clear both lists and rebuild them from a JSON array. A reward reply
 * removes the claimed task. UpdateTimerTask, driven by TKDataTaskTime's server-time ticks,
 * rewrites statuses from each task's time window and reports when the windows are out of date.
 * Tasks whose type has no list are dropped on load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TKBaseValue;

namespace TKData
{
    /// <summary>
    /// 会保证任务列表的数据，不存在已经领取的奖励
    /// </summary>
    public class TKDataUserTasks : ObserveData<Dictionary<TaskType, MapArray<int,UserTask>>>
    {
        static NetResponseAnalyze<Dictionary<TaskType, MapArray<int, UserTask>>> ef = null;
        /// <summary>
        /// Merges a JSON object of tasks keyed by task id. A task whose type has no list is
        /// dropped. A known id is re-read from data[i] by position and then replaced in its list by
        /// the newly parsed task through ChangeValue. It returns null on every path.
        /// </summary>
        private NetResponseAnalyze<Dictionary<TaskType, MapArray<int, UserTask>>> m_DelegateTaskDataAnalyze = new NetResponseAnalyze<Dictionary<TaskType, MapArray<int, UserTask>>>((data, taskLists) => {
            ICollection<string> keys = data.Keys;
            string[] keyArr = new string[data.Count];
            keys.CopyTo(keyArr, 0);
            for (var i = 0; i < keyArr.Length; i++)
            {
                UserTask task = new UserTask();
                task.ReadFromJson(data[keyArr[i]]);
                TaskType type = task.Type;
                task.TaskID = int.Parse(keyArr[i]);
                if (taskLists.ContainsKey(type))
                {
                    if (taskLists[type].MapValue.ContainsKey(task.TaskID))
                    {
                        taskLists[type].GetValue(task.TaskID).ReadFromJson(data[i]);
                        taskLists[type].ChangeValue(task.TaskID, task);
                    }
                    else
                    {
                        taskLists[type].Add(task.TaskID, task);
                    }
                }
            }
            return null;
        });

        /// <summary>
        /// Only Daily and Main get lists; a parsed task of any other type is discarded by the
        /// handlers.
        /// </summary>
        public TKDataUserTasks()
        {
            m_pValue = new Dictionary<TaskType, MapArray<int, UserTask>>();
            m_pValue[TaskType.Daily] = new MapArray<int, UserTask>();
            m_pValue[TaskType.Main] = new MapArray<int, UserTask>();
            m_pValue[TaskType.Daily].m_pCompareDelaget = new SortTask();
            m_pValue[TaskType.Main].m_pCompareDelaget = new SortTask();

            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTaskList, OnServerResponse_GetTaskList);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.SppLogin, OnServerResponse_GetTaskList);
            Singleton<GameHttpResponseManger>.Instance.AddMap(TKMsg.TKMsgHandler.ResponseID.GetTaskReward, OnServerResponse_GetTaskReward);
        }
        /// <summary>
        /// Searches each list in dictionary order and returns the first task with this id, or null
        /// if none has it.
        /// </summary>
        public UserTask Task(int id)
        {
            foreach (KeyValuePair<TaskType, MapArray<int, UserTask>> pair in m_pValue)
            {
                if (pair.Value.MapValue.ContainsKey(id))
                {
                    return pair.Value.MapValue[id];
                }
            }
            return null;
        }
        /// <summary>
        ///  需要下个循环才会生效
        /// </summary>
        /// <returns>true：刷新时间，所有数据过时</returns>
        public bool UpdateTimerTask(int serverTime, Dictionary<int, TaskTimecfg> cfgs)
        {
            bool bRet = false;
            bool bNotice = false;
            foreach (KeyValuePair<int, TaskTimecfg> pair in cfgs)
            {
                TaskTimecfg cfg = pair.Value;
                TaskType taskType = cfg.Type;
                int taskid = cfg.taskid;
                TaskTimeCheckType timeCheck = cfg.CheckTimer(serverTime);
                // Stops at the first outdated window, so later windows are not processed. Changes
                // already made are still announced below.
                if (timeCheck == TaskTimeCheckType.outday)//刷新了时间
                {
                    bRet = true;
                    break;
                }
                // Type is always Daily, so only the daily list is searched here.
                if (m_pValue[taskType].MapValue.ContainsKey(taskid))
                {
                    UserTask task = m_pValue[taskType].GetValue(taskid);
                    if (task.TStatus == TaskStatus.reward)
                    {
                        continue;
                    }
                    if (timeCheck == TaskTimeCheckType.current)
                    {
                        task.Status = 2;
                        m_pValue[taskType].ChangeValue(taskid, task);
                        bNotice = true;
                    }
                    else if (task.TStatus == TaskStatus.finish || task.TStatus == TaskStatus.active)
                    {
                        task.Status = 0;
                        m_pValue[taskType].ChangeValue(taskid, task);
                        bNotice = true;
                    }
                    else
                    {
                    }
                }
            }
            if (bNotice)
            {
                Notice();
            }
            return bRet;
        }
        void Clear()
        {
            foreach (KeyValuePair<TaskType, MapArray<int, UserTask>> pair in m_pValue)
            {
                pair.Value.Clear();
            }
        }
        /// <summary>
        /// Serves both login and task-list replies. Both lists are emptied first, so tasks missing
        /// from the reply disappear. Task ids here come from each array entry's own JSON. Observers
        /// are notified even when nothing is loaded.
        /// </summary>
        void OnServerResponse_GetTaskList(JsonData data)
        {
            Clear();
            if (data != null && data.Keys.Contains("taskList") && data["taskList"].Count > 0)
            {
                data = data["taskList"];
                for (var i = 0; i < data.Count; i++)
                {
                    UserTask task = new UserTask();
                    task.ReadFromJson(data[i]);
                    TaskType type = task.Type;
                    if (m_pValue.ContainsKey(type))
                    {
                        if (m_pValue[type].MapValue.ContainsKey(task.TaskID))
                        {
                            m_pValue[type].GetValue(task.TaskID).ReadFromJson(data[i]);
                        }
                        else
                        {
                            m_pValue[type].Add(task.TaskID, task);
                        }
                    }
                }
            }
            Notice();
        }
        /// <summary>
        /// Merges "_dataTask" through the delegate and notifies; replies without that key change
        /// nothing.
        /// </summary>
        void OnServerResponse_Every(JsonData data)
        {
            if (data.Keys.Contains("_dataTask"))
            {
                m_DelegateTaskDataAnalyze(data["_dataTask"], m_pValue);
                Notice();
            }
        }
        /// <summary>
        /// Removing the claimed task keeps the rule that no rewarded task stays in the lists. An id
        /// not found in any list is ignored without notifying. A missing or non-integer "taskId"
        /// makes int.Parse throw.
        /// </summary>
        void OnServerResponse_GetTaskReward(JsonData data)
        {
            int taskId = int.Parse(data["taskId"].ToString());
            UserTask task = this.Task(taskId);
            if (task != null)
            {
                this.DataHandler[task.Type].Remove(task.TaskID);
                Notice();
            }
        }
    }
}
