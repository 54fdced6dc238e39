/*
 * Stores the list index and chip id for one chip entry; InitUIComponent does nothing.
 */
using UnityEngine;
using TKData;

public class EquipChipItem : GameMonoBehaviour
{
    public int m_idx;
    public int m_chipid;

    public void InitUIComponent()
    {
      
    }

    public void UpdateInfo(string chipNum,  int idx)
    {
        m_idx = idx;
    }
    public void setChipId(int chipid)
    {
        m_chipid = chipid;
    }
}
