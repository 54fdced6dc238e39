/*
 * Describes one task read from JSON: texts, icon suffix, type codes, goal numbers, skip and next
 * links, level and reward ids. The optional fields taskObjId, taskVal and next come back as -1
 * when unset.
 */
using LitJson;

namespace TKData
{
    /// <summary>
    /// Task config class.
    /// </summary>
    public class TaskCfg
    {
        private string _url;

        public TaskCfg()
        {
        }

        public int id { get; set; }
        public string name { get; set; }
        public string des { get; set; }
        public int taskType { get; set; }
        public int taskModuleType { get; set; }
        public int taskSubType { get; set; }
        public int[] taskNum { get; set; }
        public int taskObjId { get; set; }
        public int taskVal { get; set; }
        public int skip { get; set; }
        public int next { get; set; }
        public int level { get; set; }
        public string url 
        { 
            get 
            {
                // The stored taskurl is only a suffix: "7" becomes "t_ui_Task_IOC96X96_7".
                return "t_ui_Task_IOC96X96_" + _url; 
            } 
        }

        public int[] rewardids { get; set; }

        public void ReadFromJson(JsonData data)
        {
            id = int.Parse(data["taskId"].ToString());
            name = data["name"].ToString();
            des = data["desc"].ToString();
            _url = data["taskurl"].ToString();

            taskType = int.Parse(data["taskType"].ToString());
            taskModuleType = int.Parse(data["taskModuleType"].ToString());
            taskSubType = int.Parse(data["taskSubType"].ToString());

            // taskNum arrives as one string and is handed to the helper with '_' as the separator.
            taskNum = JsonDataAnalyzeHelper.StringToIntArray(data["taskNum"].ToString(), 1, new char[] { '_' });

            JsonData taskObjIdData = data["taskObjId"];
            // A JSON null gives -1; any other value must be integer text.
            taskObjId = taskObjIdData == null ? -1 : int.Parse(data["taskObjId"].ToString());


            JsonData taskValData = data["taskVal"];
            // A value stored as a JSON string fails IsInt, so a quoted "5" gives -1 just like
            // null.
            if (taskValData == null || taskValData.IsInt == false)
            {
                taskVal = -1;
            }
            else
            {
                taskVal = int.Parse(data["taskVal"].ToString());
            }

            skip = int.Parse(data["skip"].ToString());

	        JsonData nextData = data["next"];
	        // Same null-to-minus-one rule as taskObjId.
	        next = nextData == null ? -1 : int.Parse(data["next"].ToString());
    
            level = int.Parse(data["level"].ToString());

            // Unlike taskNum, the reward ids arrive as a JSON array.
            rewardids = JsonDataAnalyzeHelper.JsonArrayIntArray(data["rewardids"]);
        }
    }
}
