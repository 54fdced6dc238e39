/*
 * Keeps a registry of live units grouped by unit type, shared through its singleton instance. The
 * constructor creates the Player and Enemy lists up front, so clearing and looking up those two
 * types always finds a list, while AddEntity creates a list for any other type on first use. Lanes
 * add units when they respawn and remove them when they recharge. Target queries scan a list in
 * insertion order and return the first unit that is not in the Slience state.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityManagerRPG : Singleton<EntityManagerRPG> {
    /// <summary>
    /// Lists are handed out by reference from GetEntityListByType, so a caller that reorders or
    /// edits one changes the registry itself; FrontManager does this when it swaps entries.
    /// </summary>
    Dictionary<UnitType, List<EasyUnitRPG>> m_entities = new Dictionary<UnitType, List<EasyUnitRPG>>();

    public EntityManagerRPG() {
        m_entities.Add(UnitType.Player, new List<EasyUnitRPG>());
        m_entities.Add(UnitType.Enemy, new List<EasyUnitRPG>());
    }

    /// <summary>
    /// Empties only the Player and Enemy lists; lists that AddEntity created for other types keep
    /// their units.
    /// </summary>
    public void Clear() {
        m_entities[UnitType.Player].Clear();
        m_entities[UnitType.Enemy].Clear();
    }

    public void Clear(UnitType type) {
        m_entities[type].Clear();
    }

    /// <summary>
    /// Adding the same unit twice stores it twice, and RemoveEntity then drops only the first copy.
    /// </summary>
    public void AddEntity(EasyUnitRPG unit) {
        if (m_entities != null) {
            List<EasyUnitRPG> units = null;
            if (!m_entities.TryGetValue(unit.m_unitType, out units)) {
                units = new List<EasyUnitRPG>();
                m_entities.Add(unit.m_unitType, units);
            }

            units.Add(unit);
        }
    }

    public void RemoveEntity(EasyUnitRPG unit) {
        List<EasyUnitRPG> units = null;
        if (m_entities != null && m_entities.TryGetValue(unit.m_unitType, out units)) {
            units.Remove(unit);
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, or null for a type that was never registered.
    /// </summary>
    public List<EasyUnitRPG> GetEntityListByType(UnitType unitType) {
        List<EasyUnitRPG> units = null;
        if (m_entities != null && m_entities.TryGetValue(unitType, out units)) {
            return units;
        }

        return null;
    }

    /// <summary>
    /// Example: with a list of [A in Slience, B, C], the result is B; an empty list, or one where
    /// every unit is in Slience, gives null.
    /// </summary>
    public EasyUnitRPG GetTarget(UnitType type) {
        List<EasyUnitRPG> units = null;
        if (m_entities != null && m_entities.TryGetValue(type, out units)) {
            if (units.Count > 0) {
                for (int i = 0; i < units.Count; ++i) {
                    if (units[i].AIState != UnitRPGAIState.Slience) {
                        return units[i];
                    }
                }
            }
        }

        return null;
    }

    public EasyUnitRPG GetTargetInSight(EasyUnitRPG origin) {
        List<EasyUnitRPG> units = null;
        // Searches the list for the origin's target type, not its own type, and the unit must also
        // pass origin.IfTargetInSight.
        if (m_entities != null && m_entities.TryGetValue(origin.m_targetUnitType, out units)) {
            if (units.Count > 0) {
                for (int i = 0; i < units.Count; ++i) {
                    if (units[i].AIState != UnitRPGAIState.Slience && origin.IfTargetInSight(units[i])) {
                        return units[i];
                    }
                }
            }
        }

        return null;
    }
}
