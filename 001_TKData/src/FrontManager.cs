/*
 * Sets up and tracks one side's lanes for a battle round. PrepareBattle takes server data for that
 * side: the attacker list for Player, or the defender group for the current round for Enemy. For
 * Player it reuses units already registered with EntityManagerRPG. It fills lanes in order,
 * records each lane's unit in m_unitList, and disables the scripts of registered units.
 * StartBattle later re-enables those scripts through each lane. The end-of-battle checks read each
 * lane's recharge counter, where -1 means the lane is out. ClearBattle hides the units and the
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using TKData;


[System.Serializable]
public class FrontManager : MonoBehaviour {
    /// <summary>
    /// Lanes are used in array order; lane 0 receives the controlled player unit, and PlayerDead
    /// checks that lane.
    /// </summary>
    public FrontlineRPG[] m_fronlines;

    public List<EasyUnitRPG> m_unitList = new List<EasyUnitRPG>();

    public List<FrontlineRPG> m_actFnt;
    public int m_curRound;
    /// <summary>
    /// Starts hidden, with gizmo lines turned off, until a battle is prepared.
    /// </summary>
    void Awake() {
        m_actFnt = new List<FrontlineRPG>();
        gameObject.SetActive(false);

        DrawLine(false);
    }

    void DrawLine(bool isDraw) {
        for (int j = 0; j < m_fronlines.Length; ++j) {
            m_fronlines[j].m_drawLine = isDraw;
        }
    }

    public FrontlineRPG GetFrontLine(int idx) {
        return m_fronlines[idx];
    }

    public int GetFrontLineCount() {
        return m_fronlines.Length;
    }

    public void PrepareBattle(UnitType type,int round) {
        m_actFnt.Clear();
        gameObject.SetActive(true);
        DrawLine(true);

        // The round is used as an index into m_defencerGroup, so the caller must pass a round that
        // exists in that list.
        m_curRound = round; //0~2

        m_unitList.Clear();
        gameObject.SetActive(true);

        List<SCBattleTank> dataList = null;
        // Any type other than Player or Enemy leaves dataList null, which takes the branch without
        // data below.
        if (type == UnitType.Player) {
            dataList = GameDataCenter.Instance.ServerDataBattle.m_attackerList;
        } else if (type == UnitType.Enemy) {
            if (GameDataCenter.Instance.ServerDataBattle.m_defencerGroup.Count > 0) {
                dataList = GameDataCenter.Instance.ServerDataBattle.m_defencerGroup[m_curRound];
            }
        }
        List<EasyUnitRPG> unitlist = null;
        // Only the Player side reuses units that are already registered rather than spawning new
        // ones.
        if (type == UnitType.Player) {
            List<EasyUnitRPG> registeredUnits = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(type);
          
            if (registeredUnits.Count > 0) {

                unitlist = registeredUnits;
            
                // Swaps the first controlled unit into slot 0 of the registry list itself so that
                // lane 0 gets it. Example: [A, B (controlled), C] becomes [B, A, C].
                if (registeredUnits.Count > 1) {
                    for (int i = 1; i < registeredUnits.Count; ++i) {
                        if (registeredUnits[i].UnderControl) {
                            EasyUnitRPG temp = registeredUnits[0];
                            registeredUnits[0] = registeredUnits[i];
                            registeredUnits[i] = temp;
                            break;
                        }
                    }
                }
                
            }
        }

        if (dataList != null && dataList.Count > 0) {
            // One lane per data entry, or per reused unit when there are fewer, as far as there
            // are lanes; reused units past that take no lane.
            int count = Mathf.Min(Mathf.Min(m_fronlines.Length, dataList.Count), unitlist == null ? dataList.Count : unitlist.Count);
            // Example: with 4 lanes, 5 data entries and 2 reused units, count is 2, so lanes 0 and
            // 1 get data entries 0 and 1 and units 0 and 1.
            for (int j = 0; j < count; ++j) {
                m_actFnt.Add(m_fronlines[j]);
                if (unitlist != null) {
                    m_actFnt[j].PrepareBattle(dataList[j], unitlist[j].gameObject);
                } else {
                    m_actFnt[j].PrepareBattle(dataList[j], null);
                }
                m_unitList.Add(m_actFnt[j].m_unit);
            }


        } else {
            // Without data, lanes are still filled: one per reused unit up to the number of lanes,
            // or every lane when no units are reused, each spawning with no tank data.
            int count = unitlist != null ? Mathf.Min(m_fronlines.Length, unitlist.Count) : m_fronlines.Length;
            for (int j = 0; j < count; ++j) {
                m_actFnt.Add(m_fronlines[j]);
              
                if (unitlist != null) {
                    m_actFnt[j].PrepareBattle(null, unitlist[j].gameObject);
                } else {
                    m_actFnt[j].PrepareBattle(null, null);
                }
               
                m_unitList.Add(m_actFnt[j].m_unit);
            }
        }
        // This includes units just spawned, because the lane registers them on respawn. Their
        // scripts stay off until StartBattle turns them on through each lane.
        List<EasyUnitRPG> FindList = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(type);

        for (int i = 0; i < FindList.Count; ++i) {
            FindList[i].enabled = false;
        }
    }

    public void StartBattle() {
        for (int j = 0; j < m_actFnt.Count; ++j) {
            m_actFnt[j].StartBattle();
        }
    }

    public void ClearBattle() {
        // m_unitList is not emptied here; the next PrepareBattle clears it.
        for (int i = 0; i < m_unitList.Count; ++i) {
            m_unitList[i].ClearUnit();
            m_unitList[i].gameObject.SetActive(false);
        }
        DrawLine(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true when every active lane's counter is at -1, and also when there are no active
    /// lanes.
    /// </summary>
    public bool AllDestroyed() {
        for (int i = 0; i < m_actFnt.Count; ++i) {
            if (m_actFnt[i].m_curRechargePoint > -1) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns false as soon as a boss lane still has points left. It returns true only if at least
    /// one boss exists and every boss lane is out, so a battle with no boss gives false.
    /// </summary>
    public bool AllBossDestroyed() {
        bool IsBossExist = false;
        for (int i = 0; i < m_actFnt.Count; ++i) {
            if (m_actFnt[i].m_unit.m_tankParameters.isboss == 1)
            {
                if (m_actFnt[i].m_curRechargePoint > -1)
                {
                    return false;
                }
                IsBossExist = true;
            }
        }
        return IsBossExist;
    }

    public bool PlayerDead() {
        // Judges only lane 0, where PrepareBattle places the controlled unit.
        if (m_actFnt[0].m_curRechargePoint > -1) {
            return false;
        } else {
            return true;
        }
    }

    public List<EasyUnitRPG> UnitList {
        get {
            return m_unitList;
        }
    }
}
