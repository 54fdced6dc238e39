/*
 * Holds the ordered waypoints of an enemy path and draws them in the scene view when enabled.
 */
using UnityEngine;

// Draw moving way of enemies.

public class MovingWayHelper : MonoBehaviour
{
    public Transform[] m_movePoints;

    public bool m_drawWay = true;

    public Transform GetNodeByIdx(int idx)
    {
        // Returns null for an index past the last point.
        if (idx > m_movePoints.Length - 1)
        {
            return null;
        }
        return m_movePoints[idx];
    }

    void OnDrawGizmos()
    {
        if (!m_drawWay || m_movePoints == null || m_movePoints.Length == 0)
        {
            return;
        }

        Gizmos.color = Color.blue;
        // The first point is drawn blue, each later point green, and each one is joined to the
        // point before it.
        Gizmos.DrawWireCube(m_movePoints[0].position, Vector3.one);
        Gizmos.color = Color.green;

        for (int i = 1; i < m_movePoints.Length; i++)
        {
            Gizmos.DrawWireCube(m_movePoints[i].position, Vector3.one);
            Gizmos.DrawLine(m_movePoints[i - 1].position, m_movePoints[i].position);
        }
    }


}
