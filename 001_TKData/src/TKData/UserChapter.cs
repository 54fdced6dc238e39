/*
 * Describes one PVE chapter: display fields read from JSON, the ids of its sections, and derived
 * values for its total stars, the following chapter and its background sprite. Star totals are
 * read from the shared UserSectionlist on each access, so they follow the sections' current
 * counts.
 */
using System;
using LitJson;

namespace TKData
{
	public class UserChapter
	{
		public int chapterid { get; set; }
		public int mapid { get; set; }
		public string chaptername { get; set; }
		public int count { get; set; }
		public int unlockstar { get; set; }
		public string chapterrewards { get; set; }
		public int maxstar { get; set; }
		public string subhead { get; set; }
		public string subtitle { get; set; }
		/// <summary>
		/// ReadFromJson does not set this; TotalStar needs it assigned first.
		/// </summary>
		public int[] usersectionids{ get; set; }

	    public int TotalStar
	    {
	        get
	        {
	            int allStarCount = 0;
                // Adds each listed section's star count: sections with 3, 2 and 0 stars give 5.
                for (int i = 0; i < usersectionids.Length; i++)
	            {
                    allStarCount += GameDataCenter.Instance.UserSectionlist.GetValue(usersectionids[i]).star;
	            }
	            return allStarCount;
	        }
	    }
	    public int nextchapterid 
		{
            // Assumes consecutive chapter ids: chapter 3 leads to 4.
            get { return chapterid + 1; }
		}

        public string bgurl
        {
            get
            {
                // Chapters 0 to 10 share five backgrounds, two or three chapters each; any other
                // id logs an error and gets the chapter 0 background.
                switch (chapterid)
                {
                    case 0: return "t_ui_tuitu_bolan";
                    case 1: return "t_ui_tuitu_bolan";
                    case 2: return "t_ui_tuitu_bolan";
                    case 3: return "t_ui_tuitu_xio";
                    case 4: return "t_ui_tuitu_xio";
                    case 5: return "t_ui_tuitu_beifei";
                    case 6: return "t_ui_tuitu_beifei";
                    case 7: return "t_ui_tuitu_sude";
                    case 8: return "t_ui_tuitu_sude";
                    case 9: return "t_ui_tuitu_taipingyang";
                    case 10: return "t_ui_tuitu_taipingyang";
                    default: LogManager.LogError("not map case chapterid:" + chapterid);
                        return "t_ui_tuitu_bolan";
                }
            }
        }

        public void ReadFromJson(JsonData data)
        {
            // chapterid and mapid are not set here, unlike the other fields.
            chaptername = data["chaptername"].ToString();
            count = Convert.ToInt32(data["count"].ToString());
            unlockstar = Convert.ToInt32(data["unlockstar"].ToString());
            chapterrewards = data["chapterrewards"].ToString();
            maxstar = Convert.ToInt32(data["maxstar"].ToString());
            subhead = data["subhead"].ToString();
            subtitle = data["subtitle"].ToString();
        }
	}
}
