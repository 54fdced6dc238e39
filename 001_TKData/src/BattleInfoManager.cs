/*
 * Keeps one integer tally per FightRecordType for the current battle, starting every tally at
 * zero.
 */
using System;
using System.Collections.Generic;

// 战局信息管理器
public class BattleInfoManager : Singleton<BattleInfoManager>
{
    private Dictionary<FightRecordType, int> m_Records = new Dictionary<FightRecordType, int>();

    public BattleInfoManager()
    {
        m_Records.Clear();
        Clear();
    }

    public Dictionary<FightRecordType, int> Records { get { return m_Records; } }

    /// <summary>
    /// Writes a zero for every enum value, which also creates any missing keys. This is what lets
    /// AddRecord use += without a lookup failure.
    /// </summary>
    public void Clear()
    {
        Array enumTypes = Enum.GetValues(typeof(FightRecordType));
        foreach (FightRecordType recordType in enumTypes)
        {
            m_Records[recordType] = 0;
        }
    }

    /// <summary>
    /// Adds to the existing tally; calling AddRecord(x, 3) twice leaves 6.
    /// </summary>
    public void AddRecord(FightRecordType id, int value) { m_Records[id] += value; }

    public void SetRecord(FightRecordType id, int value) { m_Records[id] = value; }
}
