/*
 * Manages one lane of the battlefield: its start, station and waypoint points, and the single unit
 * it owns. PrepareBattle either spawns a tank through SpawnPointRPG, using the configured tank
 * url, or adopts an existing object, then sets the respawn budget from the game mode. StartBattle
 * enables the unit and sends it marching. Each Recharge call spends one point, unregisters the
 * unit and removes its HUD icon, then schedules DoRespawn after the delay while the budget lasts.
 * A counter of -1 marks the lane as exhausted, and FrontManager reads that value. Awake, and
 * selecting the lane in the editor, snap the points onto the terrain.
 */
using UnityEngine;
using TKData;

public class FrontlineRPG : MonoBehaviour {
    public Transform m_start;

    public Transform m_station;

    public Transform[] m_positions;

    public GameObject m_tankObj;

    public EasyUnitRPG m_unit;

    /// <summary>
    /// m_rechargePoint is the respawn budget set per game mode; m_curRechargePoint counts down from
    /// it, and -1 means the lane is exhausted.
    /// </summary>
    public int m_rechargePoint;
    public int m_curRechargePoint;

    public bool m_drawLine = true;



    public float m_lastRechargeTime = -1;

    void Awake() {
        if (m_station == null) {
            Debug.LogWarning("station missing");
        }
        if (m_start == null) {
            Debug.LogWarning("start missing");
        }
        FixAllPoint();
    }

    /// <summary>
    /// Example: with a budget of 2, the first two calls leave 1 and then 0 and both respawn the
    /// unit; the third call goes below zero, is pinned to -1 and stops. The unit is always
    /// unregistered and its icon removed first, even when no respawn follows.
    /// </summary>
    public void Recharge(float delay) {
        m_curRechargePoint -= 1;
        Singleton<EntityManagerRPG>.Instance.RemoveEntity(m_unit);
        Singleton<GameUIControlManager>.Instance.ProcessMsg(GameUIMessageType.TabMenu,TabMenu.CacheingOp.RemoveIcon, m_unit.m_HUDIdx);
        if (m_curRechargePoint < 0) {
            m_curRechargePoint = -1;
            return;
        } else {
            if (Singleton<TKData.GameDataCenter>.Instance.UIInternalCache.GameMode != GameMode.PVP) {
                // Outside PVP, a Player unit that is not under control never respawns; its lane is
                // marked exhausted at once.
                if(m_unit.m_unitType == UnitType.Player && !m_unit.m_underControl)
                {
                    m_curRechargePoint = -1;
                    return;
                }
            }
        }
        if (m_unit != null) {
            if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.EndlessMode) {
                // Endless mode sends an Hp message of (10 - counter) * 5, so a counter of 9 gives
                // 5 and a counter of 0 gives 50.
                m_unit.ProcessMsg(EntityMessageType.Hp, (10 - m_curRechargePoint) * 5);
            }
            Singleton<TKActionManager>.Instance.AddAction(DoRespawn, delay);
        }

    }

	public void S2C_Recharge()
	{
		// Setting the counter to 1 makes Recharge's decrement land on 0, so the unit respawns
		// immediately whatever budget was left, unless the rule for uncontrolled Player units
		// outside PVP applies.
		m_curRechargePoint = 1;
		Recharge(0f);
	}

    /// <summary>
    /// Runs from the action manager after the delay: it registers and shows the unit again, then
    /// sends it marching.
    /// </summary>
    void DoRespawn() {
        RespawnUnit();
        m_unit.AutoMarch();
    }

    /// <summary>
    /// An adopted unit is not spawned or respawned here, and SetFrontLine receives false for it. A
    /// spawned tank with no data is requested with a null url.
    /// </summary>
    public void PrepareBattle(SCBattleTank tankData = null, GameObject alreagyExistUnit = null) {
        m_tankObj = alreagyExistUnit;
        if (m_tankObj == null) {
            string tankUrl = null;
            if (tankData != null) {
                tankUrl = Singleton<GameDataCenter>.Instance.TankCfglist.GetValue(tankData.tankid).tankurl;
            }

            m_tankObj = this.GetComponent<SpawnPointRPG>().SpawnTank(tankUrl);
            m_unit = m_tankObj.GetComponent<EasyUnitRPG>();
            if (tankData != null) {
                m_unit.ParseTankData(tankData);
            } else {
                LogManager.LogWarning("TankData missing!");
            }
            
            m_unit.Init();
        } else {
            m_unit = m_tankObj.GetComponent<EasyUnitRPG>();
        }

        m_unit.SetFrontLine(this, alreagyExistUnit == null);
        if (alreagyExistUnit == null) {
            RespawnUnit();
        }

        if (Singleton<TKData.GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP) {
            m_unit.InitNetworkObj();
        }

        // Example budgets: TimeTrial gives a Player lane 2 and an Enemy lane 99, and EndlessMode
        // gives 0 and 10. A mode not listed keeps the previous m_rechargePoint.
        if (Singleton<TKData.GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.PVP) {
            m_rechargePoint = 0;
        } else if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.NoviceMode ||
            GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.KingSlayer ||
            GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial) {

            if (m_unit.m_unitType == UnitType.Player) {
                m_rechargePoint = 2;
            } else {
                m_rechargePoint = 0;
            }
        } else if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.TimeTrial) {
            if (m_unit.m_unitType == UnitType.Player) {
                m_rechargePoint = 2;
            } else {
                m_rechargePoint = 99;
            }
        } else if (GameDataCenter.Instance.UIInternalCache.GameMode == GameMode.EndlessMode) {
            if (m_unit.m_unitType == UnitType.Player) {
                m_rechargePoint = 0;
            } else {
                m_rechargePoint = 10;
            }
        }

        // The counter starts full at the budget chosen above.
        m_curRechargePoint = m_rechargePoint;
    }

    /// <summary>
    /// Registers the unit and adds its HUD icon before activating the object and calling Respawn.
    /// </summary>
    void RespawnUnit() {
        Singleton<EntityManagerRPG>.Instance.AddEntity(m_unit);
        Singleton<GameUIControlManager>.Instance.ProcessMsg(GameUIMessageType.TabMenu, TabMenu.CacheingOp.AddIcon, m_unit);
        
        m_tankObj.SetActive(true);

        m_unit.Respawn();
    }
    void MoveToTrigger(){
        m_unit.transform.Translate(new Vector3(0, 0.001f, 0));
    }

    /// <summary>
    /// A lane without a unit counts as exhausted straight away.
    /// </summary>
    public void StartBattle() {
        if (m_unit != null) {
            m_unit.enabled = true;
            m_unit.AutoMarch();
        } else {
            m_curRechargePoint = -1;
        }
    }

    public Transform GetStartPositon() {
        return m_start;
    }

    public Transform GetStationPositon() {
        return m_station;
    }

    /// <summary>
    /// Finds currentPos in m_positions and steps by dir, clamped to both ends. Example: with 4
    /// points and the current point at index 3, dir 1 stays at index 3. A current point that is not
    /// in the list gives the first point for dir 1 or -1.
    /// </summary>
    public Transform GetPosition(Transform currentPos, int dir) {
        int index = -1;
        for (int i=0; i< m_positions.Length; ++i) {
            if (currentPos == m_positions[i]) {
                index = i;
                break;
            }
        }

        if (dir == 1) {
            index = Mathf.Min(index += 1, m_positions.Length - 1);
        } else if (dir == -1) {
            index = Mathf.Max(index -= 1, 0);
        }

        return m_positions[index];
    }

    /// <summary>
    /// Draws the start point in cyan, the station in blue, the line between them in white, and the
    /// waypoints as a green chain.
    /// </summary>
    void OnDrawGizmos() {
        if (!m_drawLine) {
            return;
        }
        if (m_start != null && m_station != null) {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(m_start.position, Vector3.one);
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(m_station.position, Vector3.one);
            Gizmos.color = Color.white;
            Gizmos.DrawLine(m_start.position, m_station.position);
        }
        if (m_positions != null && m_positions.Length > 0) {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(m_positions[0].position, 1f);
            for (int i = 1; i < m_positions.Length; ++i) {
                Gizmos.DrawWireSphere(m_positions[i].position, 1f);
                Gizmos.DrawLine(m_positions[i - 1].position, m_positions[i].position);
            }
        }
    }

    void OnDrawGizmosSelected() {
        // While the lane is selected in the editor, the points are re-snapped on every gizmo draw.
        FixAllPoint();
    }

    /// <summary>
    /// Snaps only the waypoints and the start point; the station is left where it is.
    /// </summary>
    void FixAllPoint() {
        for (int i = 0; i < m_positions.Length; ++i) {
            FixPoint(m_positions[i]);
        }
        FixPoint(m_start);
    }

    void FixPoint(Transform inPoint) {
        if (inPoint == null) {
            return;
        }
        RaycastHit hit;

        // Casts down from 5 units above against the terrain layer only, up to 50 units; no hit
        // leaves the point where it was.
        if (Physics.Raycast(inPoint.position + new Vector3(0, 5, 0), Vector3.down, out hit, 50, GameContants.RaycastLayerMaskTerrain)) {
            if (hit.transform == null)
            {
                LogManager.LogError("missing bottom");
                return;
            }
            // The point is placed half a unit above the terrain hit.
            inPoint.position = hit.point + new Vector3(0, 0.5f, 0);
        }
    }
}
