/*
 * Moves a camera along a capsule shape: a straight segment of m_cylinderHeight along local x, with
 * round ends of radius m_sphereRadius. Horizontal mouse drags slide the move node along the
 * segment. Once the node is past either end, further drags change m_rotYValue instead, which
 * swings the camera around that end. OnHVValueChange clamps all the values and rebuilds the node's
 * position and rotation, keeping the camera m_sphereRadius behind the node. The editor gizmos draw
 * the same shape.
 */
using UnityEngine;

public class CapsuleCamera : MonoBehaviour
{
    public float m_cylinderHeight=10; //底座高度
    public float m_sphereRadius=10; //相机距离中心半径

    public Transform m_camera; //摄像机
    public Transform m_moveNode; //移动节点

    public float m_horizontalMoveValue;
    public float m_rotXValue;
    public float m_rotYValue;
    Vector3 m_lastPos;

    public void Reset()
    {
        m_horizontalMoveValue = m_rotXValue = m_rotYValue = 0;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            Vector3 deltaPos = Input.mousePosition - m_lastPos;
            float halfCylinderHeight=m_cylinderHeight/2;
            // Deltas of 40 pixels or more move nothing. This includes a jump from a stale
            // m_lastPos on the first frame of a new press.
            if(deltaPos.sqrMagnitude<40*40)
            {
                // Past the positive end, the drag turns the camera around the end cap. Once
                // m_rotYValue rises above zero, the position snaps back to the end, and later
                // drags slide along the segment again.
                if (m_horizontalMoveValue > halfCylinderHeight)
                {
                    m_rotYValue += deltaPos.x * 0.2f;
                    if (m_rotYValue > 0)
                        m_horizontalMoveValue = halfCylinderHeight;
                }
                else if (m_horizontalMoveValue < -halfCylinderHeight)
                {
                    if (m_rotYValue < 0)
                        m_horizontalMoveValue = -halfCylinderHeight;
                    m_rotYValue += deltaPos.x * 0.2f;
                }
                else
                {
                    // On the straight part the node moves against the drag at 0.2 units per pixel.
                    // A 10 pixel drag to the right lowers the value by 2.
                    m_horizontalMoveValue -= deltaPos.x * 0.2f;
                }
            }

            m_lastPos = Input.mousePosition;

            OnHVValueChange();
        }

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            OnHVValueChange();
        }
    }

    public void OnHVValueChange()
    {
        m_camera.localPosition = new Vector3(0,0,-m_sphereRadius);

        m_moveNode.localRotation = Quaternion.identity;

        float halfCylinderHeight = m_cylinderHeight / 2; //cylinderCollider底部减去0.00001误差
        // The tiny margin lets the value sit just past either end, and that is the condition that
        // switches to turning around the cap.
        m_horizontalMoveValue = Mathf.Min(Mathf.Max(-halfCylinderHeight - 0.00001f, m_horizontalMoveValue), halfCylinderHeight + 0.00001f);
        m_rotXValue = Mathf.Min(Mathf.Max(-90f, m_rotXValue), 90f);
        m_rotYValue = Mathf.Min(Mathf.Max(-90f, m_rotYValue), 90f);

        m_moveNode.localPosition = new Vector3(m_horizontalMoveValue, 0, 0);

        if (Mathf.Abs(m_horizontalMoveValue) > halfCylinderHeight)
            m_moveNode.Rotate(new Vector3(m_rotXValue, m_rotYValue, 0));
        else
            m_moveNode.Rotate(new Vector3(m_rotXValue, 0, 0));

    }

    void OnDrawGizmosSelected()
    {
        float halfCylinderHeight = m_cylinderHeight / 2;
        Gizmos.color = Color.green;
        Vector3 lineStart = transform.position + new Vector3(-halfCylinderHeight, 0, -m_sphereRadius);
        Gizmos.DrawLine(lineStart, lineStart + new Vector3(m_cylinderHeight, 0, 0));
        lineStart = transform.position + new Vector3(-halfCylinderHeight, m_sphereRadius, 0);
        Gizmos.DrawLine(lineStart, lineStart + new Vector3(m_cylinderHeight, 0, 0));
        lineStart = transform.position + new Vector3(-halfCylinderHeight,-m_sphereRadius, 0);
        Gizmos.DrawLine(lineStart, lineStart + new Vector3(m_cylinderHeight, 0, 0));
        Gizmos.DrawWireSphere(transform.position + new Vector3(-halfCylinderHeight, 0, 0), m_sphereRadius);
        Gizmos.DrawWireSphere(transform.position + new Vector3(halfCylinderHeight, 0, 0), m_sphereRadius);
    }
}
