using UnityEngine;

/// <summary>
/// Moves the garage camera for the tank modification screen: Switch(true) turns it onto the whole
/// tank, PlayFocus(part) closes in on one part (a TankEquipType index), Switch(false) gives the view
/// back at the orbit camera's default pose.
/// </summary>
public class TankModCameraCtl : MonoSingleton<TankModCameraCtl>
{
    /// <summary>
    /// Poses as (horizontal angle, vertical angle, distance): index 0 the whole tank, 1..5 the parts
    /// cannon, turret, armor, track and engine.
    /// </summary>
    public Vector3[] m_Poses =
    {
        new Vector3(30, 15, -8), new Vector3(0, 10, -5), new Vector3(60, 30, -5),
        new Vector3(90, 10, -5), new Vector3(120, 5, -5), new Vector3(180, 20, -5),
    };

    /// <summary>
    /// The share of the way to the pose covered each second.
    /// </summary>
    public float m_Speed = 5;

    Vector3 m_Target;
    bool m_Moving;

    public void Switch(bool pOn)
    {
        CameraLookAtControl look = MonoSingleton<GarageSceneControl>.Instance.m_cameraLookAtControl;
        MoveTo(pOn ? m_Poses[0] : new Vector3(look.m_defaultHRot, look.m_defaultVRot, look.m_defaultZDis));
    }

    public void PlayFocus(int pPartIdx)
    {
        MoveTo(m_Poses[pPartIdx]);
    }

    void MoveTo(Vector3 pPose)
    {
        m_Target = pPose;
        m_Moving = true;
    }

    void Update()
    {
        if (!m_Moving)
            return;
        CameraLookAtControl look = MonoSingleton<GarageSceneControl>.Instance.m_cameraLookAtControl;
        Vector3 now = new Vector3(look.m_horizontalRoot.localEulerAngles.y, look.m_verticalRoot.localEulerAngles.x, look.transform.localPosition.z);
        now = Vector3.Lerp(now, m_Target, Mathf.Min(1, m_Speed * Time.deltaTime));
        // Close enough ends the move on the pose itself.
        if ((now - m_Target).magnitude < 0.01f)
        {
            now = m_Target;
            m_Moving = false;
        }
        look.m_horizontalRoot.localEulerAngles = new Vector3(0, now.x, 0);
        look.m_verticalRoot.localEulerAngles = new Vector3(now.y, 0, 0);
        look.transform.localPosition = new Vector3(0, 0, now.z);
    }
}
