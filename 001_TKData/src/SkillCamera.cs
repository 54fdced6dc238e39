using UnityEngine;

public class SkillCamera : MonoBehaviour
{
    private Transform m_moveObj;
    private Transform m_targetTrans;


    void Awake()
    {
        // Moves a child named SkillCamera, not this transform; Update throws if that child is
        // missing.
        m_moveObj = QuickTool.FindChildRecursively(transform, "SkillCamera");
    }

    void Update()
    {
        if (m_targetTrans != null)
        {
            // Eases 10% of the remaining distance each frame, so the speed depends on frame rate
            // and the camera never lands exactly on the target. The rotation eases half the way
            // each frame along the shorter turn, so 350 to 10 degrees crosses 0.
            m_moveObj.transform.position = Vector3.Lerp(m_moveObj.transform.position, m_targetTrans.transform.position, 0.1f);
            m_moveObj.transform.rotation = Quaternion.Slerp(m_moveObj.transform.rotation, m_targetTrans.transform.rotation, 0.5f);
        }
    }

    public void SetTarget(Transform trans)
    {
        m_targetTrans = trans;
    }
}
