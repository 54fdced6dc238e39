/*
 * Implements a capture zone that is taken by units of the side opposite its owner. A repeating
 * timer counts eligible units inside the sphere and raises a 0–100 capture value, or drops it to
 * zero when none are there. GameRoundConfig activates the zone and reads OccupiedType to decide
 * the round.
 */
using UnityEngine;
using System.Collections.Generic;

using TKData;

public class OccupiedArea : MonoBehaviour
{
    public UnitType m_ownType;

    /// <summary>
    /// Side that wins the zone when the capture completes; Awake sets it to the opposite of the
    /// owner.
    /// </summary>
    public UnitType m_currentOccupiedType;

    public float m_occupiedPoint;

    TKTimer m_updateTimer;

    SphereCollider m_sphereCollider;

    void Awake()
    {
        // The area starts inactive and waits for ActiveOccupiedArea.
        gameObject.layer = GameContants.LayerMask_Trigger;
        gameObject.SetActive(false);
        m_sphereCollider = GetComponent<SphereCollider>();
        m_sphereCollider.isTrigger = true;

        if (m_ownType == UnitType.Enemy)
        {
            m_currentOccupiedType = UnitType.Player;
        }
        else if (m_ownType == UnitType.Player)
        {
            m_currentOccupiedType = UnitType.Enemy;
        }
        m_updateTimer = new TKTimer(true, 1.0f, UpdateOccupyPoint);
    }
    
    public void ActiveOccupiedArea()
    {
        this.gameObject.SetActive(true);
        Reset();
        m_updateTimer.Start();
    }

    public void DeactiveOccupiedArea()
    {
        Reset();
        this.gameObject.SetActive(false);
        m_updateTimer.Stop();
        Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetDirty();
    }

    public UnitType OccupiedType()
    {
        // Only a capture close to 100 counts; anything less returns UnitType.All.
        if (m_occupiedPoint > 99.99f)
        {
            return m_currentOccupiedType;
        }
        return UnitType.All;
    }

    public void Reset()
    {
        m_occupiedPoint = 0f;
    }

    void UpdateOccupyPoint()
    {
        List<EasyUnitRPG> capturers = null;
        // 目标到点
        if (m_ownType == UnitType.Enemy)
        {
            capturers = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Player);
        }
        else if (m_ownType == UnitType.Player)
        {
            capturers = Singleton<EntityManagerRPG>.Instance.GetEntityListByType(UnitType.Enemy);
        }

        int uniteNum = 0;
        if (capturers != null)
        {
            for (int i = 0; i < capturers.Count; i++)
            {
                // Silenced units do not count, and squared distances are compared so no square
                // root is needed.
                if ((capturers[i].AIState != UnitRPGAIState.Slience) && (Vector3.SqrMagnitude(transform.position - capturers[i].transform.position) < m_sphereCollider.radius * m_sphereCollider.radius))
                {
                    uniteNum++;
                }
            }
        }

        // A single update with no capturer drops progress to zero, so a capture must be held
        // without a gap.
        if (uniteNum == 0)
        {
            m_occupiedPoint = 0.0f;
        }
        else
        {
            // For example, two units in a normal battle add 4 per update, so going from 0 to 100
            // takes 25 updates; one unit in the tutorial adds 5 and takes 20.
            m_occupiedPoint += (Singleton<GameDataCenter>.Instance.UIInternalCache.GameMode == GameMode.BattleTutorial ? 5 : 2) * uniteNum;
        }

        m_occupiedPoint = MathHelper.InRange(m_occupiedPoint, 0, 100f);
        Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetDirty();
    }
}
