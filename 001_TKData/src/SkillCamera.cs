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
            // and the camera never lands exactly on the target. Euler angles lerp per component,
            // so a jump such as 350 to 10 degrees swings the long way round.
            m_moveObj.transform.position = Vector3.Lerp(m_moveObj.transform.position, m_targetTrans.transform.position, 0.1f);
            m_moveObj.transform.eulerAngles = Vector3.Lerp(m_moveObj.transform.eulerAngles, m_targetTrans.transform.eulerAngles, 0.5f);
        }
    }

    public void SetTarget(Transform trans)
    {
        m_targetTrans = trans;
    }
}
