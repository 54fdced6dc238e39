/*
 * Tracks the player's current and furthest PVE section, reading section data from the shared
 * UserSectionlist.
 */
namespace TKData
{
    public class CurrentUserSection
    {

        public int currentchapterid { get; set; }
        public int currentsectionid { get; set; }
        public PVESectionDifficulty currentmodeid { get; set; }
        public int maxsectionid {get;set;}
        public int LastBattleSectionId { get; set; }
        public int NextBattleSectionId { get; set; }

        public int MaxSectionId
        {
            get
            {
                int count = GameDataCenter.Instance.UserSectionlist.Count;
                // Takes the section stored last in the list, so it needs a non-empty list whose
                // last value is a UserSection; the as cast yields null for anything else.
                UserSection lastSection = GameDataCenter.Instance.UserSectionlist.ValueIndex(count - 1) as UserSection;
                return lastSection.sectionid;
            }
        }

        public int maxchapterid
        {
            get
            {
                // Uses the settable maxsectionid, not the computed MaxSectionId above, so the two
                // can differ.
                return GameDataCenter.Instance.UserSectionlist.GetValue(maxsectionid).chapterid;
            }
        }
    }
}
