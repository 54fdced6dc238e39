/*
 * Keeps one flag per TaskType, set when that type's task list leads with a finished task. It is
 * rebuilt from the whole list whenever the task list notifies, and then observers are notified.
 */
using System;
using System.Collections.Generic;
using TKBaseValue;

namespace TKData
{
    /// <summary>
    /// 有新的已经完成的任务时，将会通知
    /// 任务值变化，引起的
    /// </summary>
    public class TKDataUpGuidTask : ObserveData<Dictionary<TaskType, bool>>
    {
        public TKDataUpGuidTask(GameDataCenter instance)
        {
            m_pValue = new Dictionary<TaskType, bool>();
            Clear();

            init(instance);
        }

        void init(GameDataCenter instance)
        {
            instance.TaskList.AddObserve(updateTask);
        }
        public void Clear()
        {
            // Sets every TaskType to false, so types with no list still have a key.
            TaskType[] values = (TaskType[])Enum.GetValues(typeof(TaskType));
            foreach (TaskType t in values)
            {
                m_pValue[t] = false;
            }
        }
        /// <summary>
        /// Only the task at index 0 in the list's current order decides the flag. A list led by a
        /// finished task gives true even if others are active. An empty or missing list stays
        /// false.
        /// </summary>
        void updateTask(Dictionary<TaskType, MapArray<int,UserTask>> nValue, Dictionary<TaskType, MapArray<int, UserTask>> oValue)
        { 
            Clear();
            TaskType[] values = (TaskType[])Enum.GetValues(typeof(TaskType));
            foreach (TaskType t in values)
            {
                if (nValue.ContainsKey(t) && nValue[t].Count > 0)
                {
                    UserTask firstTask = nValue[t].ValueIndex(0) as UserTask;
                    m_pValue[t] = (firstTask.TStatus == TaskStatus.finish);
                }
            }
            Notice();
        }
    }
}
