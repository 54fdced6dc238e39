/*
 * A reward given by id, count and item type, with display helpers that look up its frame, icon and
 * name in the game configuration.
 */
namespace TKData
{
    public class UserReward
    {
        public UserReward(int tId, int tNum, ItemType tType)
        {
            id = tId;
            num = tNum;
            type = tType;
        }
        public int id { get; set; }
        public int num { get; set; }
        public ItemType type { get; set; }

        public string QualityURL
        {
            get
            {
                // Only plain items and tank chips have a frame, and their id must exist in the
                // matching config table; any other type gets an empty string.
                switch (type)
                {
                    case ItemType.item:
                        return GameDataCenter.Instance.ItemCfg[id].qualityurl;
                    case ItemType.tankchip:
                        return GameDataCenter.Instance.ChipCfg[id].qualityurl;
                    default:
                        return string.Empty;
                }
            }
        }

        public string IconURL
        {
            // Goes through Common.IconURL, while the config classes use Common.GetIconUrl.
            get { return Common.IconURL(type, id); }
        }

        public string name
        {
            get
            {
                // Same lookup rule as QualityURL: other item types get an empty name.
                switch (type)
                {
                    case ItemType.tankchip:
                        return GameDataCenter.Instance.ChipCfg[id].name;
                    case ItemType.item:
                        return GameDataCenter.Instance.ItemCfg[id].name;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
