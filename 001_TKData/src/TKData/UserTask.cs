/*
 * Holds one task's progress as read from JSON and orders tasks by status. UserTask keeps raw
 * integers and exposes typed views, and its cfg looks up TaskCfgs, which the static data parser
 * fills. SortTask compares two UserTask objects by TStatus, highest first.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    public class UserTask
    {
        public UserTask()
        {
        }
        public int TaskID
        {
            get;
            set;
        }
        public int TaskType
        {
            get;
            set;
        }
        public int FinishNum
        {
            get;
            set;
        }
        public int Status
        {
            get;
            set;
        }
        public TaskCfg cfg
        {
            get
            {
                // Requires the task's config to have been loaded under TaskID.
                return GameDataCenter.Instance.TaskCfgs[TaskID];
            }
        }
        public global::TaskType Type
        {
            get
            {
                return (global::TaskType)TaskType;
            }
        }
        public global::TaskStatus TStatus
        {
            get
            {
                // Raw status 3 becomes -1, and any other value casts unchanged, so 2 stays 2.
                return (global::TaskStatus)(Status==3?-1:Status);
            }
        }
        public void ReadFromJson(JsonData data)
        {
            // Each field is parsed from its string form, so all four keys must be present.
            TaskID = int.Parse(data["taskId"].ToString());
            TaskType = int.Parse(data["taskType"].ToString());
            FinishNum = int.Parse(data["finishNum"].ToString());
            Status = int.Parse(data["status"].ToString());
        }
    }


    public class SortTask : System.Collections.IComparer
    {
        public SortTask()
        {
        }

        public int Compare(object x, object y)
        {

            UserTask p1 = (UserTask)x;
            UserTask p2 = (UserTask)y;
            // Descending order: for statuses 1 and 2 this returns 1, placing the 2 first; status
            // 3, mapped to -1, sorts after status 0.
            return (int)p2.TStatus - (int)p1.TStatus;
        }
    }
}
