/*
 * Describes one PVE section: chapter and section ids, texts, star counts, group, map and icon
 * names, and a table of UserSectionMode entries keyed by difficulty. A UserSectionMode holds one
 * difficulty's energy, star, reward ids, npcids and mode number.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    public class UserSectionMode
    {
        public int energy { get; set; }
        public int star { get; set; }
        public int[] rewards { get; set; }
        public int[] npcids { get; set; }
        public int mode { get; set; }

        public void ReadFromJson(JsonData data)
        {
      
        }
    }
    public class UserSection
    {
        /// <summary>
        /// Plain field, read from the "sectiontype" key.
        /// </summary>
        public int sectiontype;
		public int chapterid { get; set;}
		public int sectionid { get; set;}
		public string sectionname { get; set;}
		public string sectiondesc { get; set;}
		public int maxstar { get; set;}
        public int star { get; set; }
		public int groupid { get; set;}
		public string mapname { get; set;}
		public string iconurl { get; set;}
        public Dictionary<PVESectionDifficulty, UserSectionMode> sectionmode { get; set;} = new Dictionary<PVESectionDifficulty, UserSectionMode>();
        /// <summary>
        /// Assumes consecutive section ids: 1005 leads to 1006, whether or not that section exists.
        /// </summary>
        public int nextsectionid { get { return sectionid + 1; } }
        /// <summary>
        /// sectionmode and the UserSectionMode data are never filled here, so sectionmode stays
        /// empty after this call.
        /// </summary>
        public void ReadFromJson(JsonData data) 
        {
			chapterid 		= Convert.ToInt32 (data["chapterid"].ToString());
			sectionid 		= Convert.ToInt32 (data["sectionid"].ToString());
            sectionname = data["sectionname"].ToString();
            sectiondesc = data["sectiondesc"].ToString();
			maxstar 		= Convert.ToInt32 (data["maxstar"].ToString());
			groupid 		= Convert.ToInt32 (data["groupid"].ToString());
            star = Convert.ToInt32(data["star"].ToString());
            mapname = data["mapname"].ToString();
            // The icon name comes from the "sectionurl" key.
            iconurl = data["sectionurl"].ToString();
            sectiontype = int.Parse(data["sectiontype"].ToString());
        }
    }
}
