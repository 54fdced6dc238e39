/*
 * Holds one kind of chip the player owns. The JSON key gives both id and chipid, and the value
 * gives the count. chipCfg looks the config up in the data center's ChipCfg on every access.
 * TKDataUpGuidTank reads its type field to count chips per category.
 */
using LitJson;
using TKBaseValue;

namespace TKData
{
    public class UserChip
    {
        public UserChip() { }
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 碎片数量
        /// </summary>
        public int num { get; set; }
        /// <summary>
        /// 碎片id，对应碎片表
        /// </summary>
        public int chipid { get; set; }
        /// <summary>
        /// 对应的chipcfg
        /// </summary>
        public ChipCfg chipCfg
        {
            get
            {
                return Singleton<GameDataCenter>.Instance.ChipCfg[chipid];
            }
        }
        /// <summary>
        /// The key is the chip id and the value a bare count, e.g. key "5" with value 2 gives id 5,
        /// chipid 5, num 2.
        /// </summary>
        public void ReadFromJson(string key, JsonData data)
        {
            this.id = int.Parse(key);
            this.chipid = this.id;
            this.num = int.Parse(data.ToString());
        }

    }
}
