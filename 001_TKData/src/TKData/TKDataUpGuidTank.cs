/*
 * Counts the chips held in each equipment category so observers can show hints. Counts start at
 * zero for seven fixed categories. They are rebuilt from scratch, and observers notified, whenever
 * the chip collection reports a change.
 */
using System.Collections.Generic;
using TKBaseValue;

namespace TKData
{
    /// <summary>
    /// 有新的碎片时候，将会通知到位
    /// </summary>
    public class TKDataUpGuidTank : ObserveData<Dictionary<TankEquipType, int>>
    {
        public TKDataUpGuidTank(GameDataCenter instance)
        {
            m_pValue = new Dictionary<TankEquipType, int>();
            // Seeding all seven keys here matters, because updateChips only counts types already
            // present as keys.
            Clear();

            init(instance);
        }

        void init(GameDataCenter instance)
        {
            instance.UserChips.AddObserve(updateChips);
        }

        public void Clear()
        {
            m_pValue[TankEquipType.tank] = 0;
            m_pValue[TankEquipType.cannon] = 0;
            m_pValue[TankEquipType.turret] = 0;
            m_pValue[TankEquipType.armor] = 0;
            m_pValue[TankEquipType.track] = 0;
            m_pValue[TankEquipType.engine] = 0;
            m_pValue[TankEquipType.loader] = 0;
        }
        /// <summary>
        /// Each chip entry adds one to its category whatever its num is. For example, two cannon
        /// chips and one engine chip give cannon 2 and engine 1. A chip whose config type is not
        /// one of the seven keys is skipped.
        /// </summary>
        void updateChips(MapArray<int, UserChip> nValue, MapArray<int, UserChip> oValue)
        {
            Clear();

            if(nValue.Count > 0)//有碎片过来
            {
                for (int i = 0, imax = nValue.Count; i < imax; i++)
                {
                    UserChip chip = nValue.ValueIndex(i) as UserChip;

                    TankEquipType type = (TankEquipType)chip.chipCfg.type;
                    if (m_pValue.ContainsKey(type))
                    {
                        m_pValue[type] ++;
                    }
                }
            }
            Notice();
        }
    }
}
