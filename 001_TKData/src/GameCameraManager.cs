/*
 * Drives a third-person tank camera built from a chain of transforms: a holder that follows a
 * bound object, a horizontal root for yaw, a vertical root for pitch, and an attach root that sets
 * the follow distance. Once bound, each Update eases the field of view, optionally steers a
 * TurretSystemBhv at a nearby enemy, casts a ray from the camera's parent to find the aim point
 * and highlighted unit, then pulls the attach root in when static scenery blocks the view. Mode
 * changes go through SetCameraMode, which calls ResetCamera. A timer callback hides see-through
 * objects in front of the lens. Awake caches the geometry that later calls depend on.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCameraManager : MonoSingleton<GameCameraManager>
{
    /// <summary>
    /// Both offsets are zero, so every angle derived from them in ResetAimmingParameter is zero and
    /// ZoomIn aims through the screen centre, the same as FollowOut.
    /// </summary>
    private const float m_normalizedViewOffsetY = 0;
    private const float m_viewportOffsetY = 0;

    public Transform m_camHolder;
    public Transform m_rotateVRoot;
    public Transform m_rotateHRoot;
    public Transform m_attachRoot;
    public Transform m_camAniRoot;
    public Camera m_playerCam;
    private Transform m_camRaycastTrans;

    public Transform m_bindObj;
    public Transform m_marchPoint;
    public Transform m_fpsDummy;

    public float m_rotHSpeed;
    public float m_rotVSpeed;
    public float m_pitchMax;
    public float m_pitchMin;
    public float m_pitchMaxZoom;
    public float m_scopeFov;
    /// <summary>
    /// Holds either m_pitchMax or m_pitchMaxZoom, chosen by ResetCamera for the current mode;
    /// PitchViewFix clamps downward pitch against it.
    /// </summary>
    private float m_curPitchMaxThreshold;

    public bool m_enableFixView;

    public bool m_isFreeCamera = false;

    public bool m_needFixCameraToTurretDir;

    private TurretSystemBhv m_turretBhv;
    private GameObject m_turFocus;

    public bool m_enableCarMove;

    public GameObject m_raycastPointDummy;
    public bool EnableAssistAimming { get; set; }

    private float m_viewportRayY;
    /// <summary>
    /// Starts at 500 and is replaced by the player's view range in SetBindObj; auto lock-on ignores
    /// enemies farther than this from the player.
    /// </summary>
    private float m_raycastDistance = 500;
    private float m_pitchOffsetAngle;
    private float m_viewOffsetYMoment;

    private Transform m_cameraTestHelper;
    private float m_attachRootDefaultZ;
    private float m_attachDistanceToTest;
    private float m_newZFactor;
    private float m_VRootLocalY;

    private Transform m_cameraDefaultTrans;

    public Vector3 RaycastPoint { get; set; }
    public bool AccurateAimming
    {
        get
        {
            return m_isFreeCamera;
        }
        set
        {
            m_isFreeCamera = value;
        }
    }
    public EasyUnitRPG m_raycastHitTarget;

    private float m_seeThroughTestDistance;
    /// <summary>
    /// Records each object hidden by the see-through test; the key set is exactly the set of
    /// renderers currently switched off.
    /// </summary>
    private Dictionary<GameObject, Shader> m_dicSeeThroughObjOriginShader;
    private List<GameObject> m_seeThroughtObjList;
    private List<GameObject> m_removeSeeThroughtObjList;
    private TKTimer m_seeThroughTest;

    private PlayerCameraMode m_curMode;
    private float m_targetFov;
    public Transform m_formation;

    public System.Action RotCallback;
    public GameObject TargetToRot;

    public Transform MarchPointOnCamera
    {
        get
        {
            return m_marchPoint;
        }
    }
    public Transform FocusRoot
    {
        get
        {
            return m_rotateHRoot;
        }
    }
    public Camera PlayerCamera
    {
        get
        {
            return m_playerCam;
        }
    }

    public bool m_enableAutoLockon = true;

    void Awake()
    {
        // The camera stays off until SetBindObj turns it on.
        m_playerCam.enabled = false;
        m_camRaycastTrans = m_playerCam.transform.parent;
        m_dicSeeThroughObjOriginShader = new Dictionary<GameObject, Shader>();
        m_seeThroughtObjList = new List<GameObject>();
        m_removeSeeThroughtObjList = new List<GameObject>();
        // The see-through test runs from this timer callback rather than every frame, and the
        // timer is started in Start.
        m_seeThroughTest = new TKTimer(true, 0.1f, UpdateSeeThroughDetection);

        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;

        if (m_enableCarMove)
        {
            QuickTool.AttachParent(m_marchPoint, m_camHolder);
        }

        m_isFreeCamera = false;
        m_needFixCameraToTurretDir = false;

        m_turretBhv = GetComponent<TurretSystemBhv>();
        // The turret behaviour yaws the horizontal root and pitches the vertical root toward a
        // target. It starts disabled and is enabled only while assist aiming has a target.
        m_turretBhv.Init(m_rotateHRoot, m_rotateVRoot, m_rotateVRoot, 5f, 3f, m_pitchMax, m_pitchMin);
        m_turretBhv.enabled = false;

        m_turFocus = new GameObject("CamFocus");
        QuickTool.AttachParent(m_turFocus.transform, transform);

        m_cameraTestHelper = QuickTool.FindChildRecursively(transform, "CameraTestHelper");
        // A marker under the vertical root that ResetAimmingParameter places at the attach root's
        // resting position, so it turns with the pitch and gives the unobstructed camera spot for
        // the occlusion ray.
        m_cameraDefaultTrans = new GameObject("CameraDefaultTrans").transform;
        QuickTool.AttachParent(m_cameraDefaultTrans, m_rotateVRoot);

        m_formation = QuickTool.FindChildRecursively(transform, "Formation");

        m_VRootLocalY = m_rotateVRoot.localPosition.y;

        // This must run after the test helper and default marker exist, because it aims one at the
        // attach root and moves the other.
        ResetAimmingParameter();
    }

    void Start()
    {
        m_seeThroughTest.Start();
    }

    void Update()
    {
        // With no bound object, for example after DetachCamera, the camera rig neither follows nor
        // aims.
        if (m_bindObj != null)
        {
            m_camHolder.position = m_bindObj.position;

            // Lerping by 5 * deltaTime each frame closes that share of the remaining gap, so the
            // FOV eases toward m_targetFov and never jumps.
            m_playerCam.fieldOfView = Mathf.Lerp(m_playerCam.fieldOfView, m_targetFov, 5f * Time.deltaTime);
            if (EnableAssistAimming)
            {
                UpdateAssistAimming();
            }
            else
            {
                m_turretBhv.enabled = false;
            }
            
            UpdateRaycastPoint();
            UpdateCameraFinalPos();
        }
    }
    /// <summary>
    /// The unit under the crosshair wins when it is of the player's target type and in the player's
    /// sight. Otherwise, with auto lock-on, the closest enemy to the view direction is chosen. If
    /// neither gives a target, the turret behaviour is switched off.
    /// </summary>
    private void UpdateAssistAimming()
    {
        EasyUnitRPG cur_player = PlayerControlManagerRPG.Instance.m_player;
        if (cur_player == null)
        {
            m_turretBhv.enabled = false;
            return;
        }
        if (m_raycastHitTarget != null && m_raycastHitTarget.m_unitType == cur_player.m_targetUnitType && cur_player.IfTargetInSight(m_raycastHitTarget))
        {
            // The focus sits 1 unit below the enemy turret, and the turret behaviour aims at this
            // focus, not at the enemy itself.
            m_turFocus.transform.position = m_raycastHitTarget.m_turret.transform.position + new Vector3(0, -1f, 0);
            m_turretBhv.SetTarget(m_turFocus.transform);
            m_turretBhv.enabled = true;
        }
        else
        {
            EasyUnitRPG target = null;
            // search target in view area
            if (m_enableAutoLockon)
            {
                List<EasyUnitRPG> enemies = EntityManagerRPG.Instance.GetEntityListByType(cur_player.m_targetUnitType);

                RaycastHit hit;
                // Candidates must lie within 10 degrees of the camera's forward axis, and the
                // smallest angle wins.
                float bestAngle = 10;
                for (int i = 0; i < enemies.Count; ++i)
                {
                    float distance = (cur_player.transform.position - enemies[i].transform.position).magnitude;
                    // Range is measured from the player tank, but the line of sight runs from the
                    // camera's parent. The linecast must hit the enemy's own transform, so a unit
                    // behind cover, or only reachable through a child collider, is skipped.
                    if (distance < m_raycastDistance &&
                        Physics.Linecast(m_camRaycastTrans.position, enemies[i].m_turret.transform.position, out hit, (int)Layers.TANK_PRE_IGNORE_COLLIDERS)
                        && hit.transform == enemies[i].transform)
                    {
                        float angle = Vector3.Angle(m_camRaycastTrans.forward, enemies[i].m_turret.transform.position - m_camRaycastTrans.position);
                        if (angle < bestAngle)
                        {
                            bestAngle = angle;
                            target = enemies[i];
                        }
                    }
                }
            }
     
            if (target != null)
            {
                m_turFocus.transform.position = target.m_turret.transform.position + new Vector3(0, -1f, 0);
                m_turretBhv.SetTarget(m_turFocus.transform);
                m_turretBhv.enabled = true;
            }
            else
            {
                m_turretBhv.enabled = false;
            }
        }
    }
    

    private void UpdateRaycastPoint()
    {
        if (m_curMode == PlayerCameraMode.FollowOut)
        {
            m_viewportRayY = 0.5f;
        }
        else if (m_curMode == PlayerCameraMode.ZoomIn)
        {
            m_viewportRayY = 0.5f + m_viewportOffsetY;
        }
        else
        {
            m_viewportRayY = 0.5f;
            LogManager.LogError("PlayerCameraMode missing!");
        }

        RaycastHit[] hits = Physics.RaycastAll(m_camRaycastTrans.position, m_camRaycastTrans.forward, 500f, (int)Layers.TANK_PRE_IGNORE_COLLIDERS);
        // The player's own tank is dropped so the ray passes through it; a ray that meets only it hits nothing.
        hits = System.Array.FindAll(hits, h => h.transform != PlayerControlManagerRPG.Instance.m_player.transform);

        // RaycastAll returns hits in no set order. This bubble sort puts them in ascending
        // distance, so the first entry is the nearest surface.
        if (hits.Length > 1)
        {
            int len = hits.Length;
            RaycastHit temp;
            for (; len > 1; len--)
            {
                for (int i = 0; i < len - 1; i++)
                {
                    if (hits[i].distance > hits[i + 1].distance)
                    {
                        temp = hits[i];
                        hits[i] = hits[i + 1];
                        hits[i + 1] = temp;
                    }
                }
            }
        }
        
        if (hits.Length > 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform != PlayerControlManagerRPG.Instance.m_player.transform)
                {
                    RaycastHit hit = hits[i];
                    RaycastPoint = hit.point;
                    m_raycastPointDummy.transform.position = hit.point;

                    // The old target goes back to its normal shader only when the hit unit
                    // changes, and a hit on non-unit geometry clears the target to null.
                    EasyUnitRPG target = hit.transform.GetComponent<EasyUnitRPG>();
                    if (target != m_raycastHitTarget && m_raycastHitTarget != null)
                    {
                        m_raycastHitTarget.ApplyNormalShader();
                    }
                    if (target != null)
                    {
                        target.ApplyOutlineShader();
                    }
                    m_raycastHitTarget = target;
                    break;
                }
            }
        }
        else
        {
            // With nothing hit, the aim point is placed 500 units along the animated root's
            // forward axis, so ResetCamera's LookAt still has a sensible point.
            m_raycastPointDummy.transform.position = m_camAniRoot.position + m_camAniRoot.forward * 500;
            RaycastPoint = m_raycastPointDummy.transform.position;
            if(m_raycastHitTarget != null)
            {
                m_raycastHitTarget.ApplyNormalShader();
            }
            m_raycastHitTarget = null;
        }
    } 

    /// <summary>
    /// localEulerAngles.x reads 0 to 360, so values above 180 are upward pitch wrapped from
    /// negatives. With m_pitchMin = -20, anything below 340 is clamped to 340. Downward pitch is
    /// capped at the current mode's threshold, and yaw and roll on this root are zeroed when
    /// clamping.
    /// </summary>
    private void PitchViewFix()
    {
        if (m_rotateVRoot.localEulerAngles.x > 180)
        {
            if (m_rotateVRoot.localEulerAngles.x < 360f + m_pitchMin)
            {
                m_rotateVRoot.localEulerAngles = new Vector3(360f + m_pitchMin, 0, 0);
            }
        }
        else if (m_rotateVRoot.localEulerAngles.x > m_curPitchMaxThreshold)
        {
            m_rotateVRoot.localEulerAngles = new Vector3(m_curPitchMaxThreshold, 0, 0);
        }
    }

    private void UpdateCameraFinalPos()
    {
        RaycastHit hit;
        // Casts from the test helper toward where the camera would rest, but only as far as that
        // resting spot, so hits behind the camera are ignored.
        if (Physics.Raycast(m_cameraTestHelper.position, m_cameraDefaultTrans.position - m_cameraTestHelper.position, out hit, m_attachDistanceToTest, (int)Layers.SCENE_STATIC_COLLDERS))
        {
            // The hit distance along the slanted ray is scaled to the Z axis by m_newZFactor, then
            // pulled in by 0.1. With a default Z of -8 and a helper 10 units away, the factor is
            // 0.8, and a hit 5 units out puts the attach root at Z = -3.9.
            float tRightTriangleZ = (hit.point - m_cameraTestHelper.position).magnitude * m_newZFactor - 0.1f;
            m_attachRoot.localPosition = new Vector3(m_attachRoot.localPosition.x, m_attachRoot.localPosition.y, -tRightTriangleZ);
        }
        else
        {
            m_attachRoot.localPosition = new Vector3(m_attachRoot.localPosition.x, m_attachRoot.localPosition.y, m_attachRootDefaultZ);
        }
    }

    public Vector3 GetWorldPositonForClick()
    {
        // The click is turned into a point on the near plane, and the ray runs from the camera
        // through it. A miss returns Vector3.zero, which callers cannot tell apart from a real hit
        // at the origin.
        Vector3 pos = MonoSingleton<GameCameraManager>.Instance.m_playerCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_playerCam.nearClipPlane));
        Vector3 dir = pos - m_playerCam.transform.position;
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(m_playerCam.transform.position, dir, out hit))
        {
            return hit.point;
        }
        else
        {
            return Vector3.zero;
        }
    }

    public void FixCameraToTurretDir()
    {
        m_needFixCameraToTurretDir = true;
    }

    public void DetachCamera()
    {
        m_bindObj = null;
        m_playerCam.fieldOfView = 45;
    }

    public void SetBindObj(Transform bindObj, Transform fpsDummy)
    {
        if (PlayerControlManagerRPG.Instance.m_player != null)
        {
            m_raycastDistance = PlayerControlManagerRPG.Instance.m_player.m_tankParameters.viewrange;
        }
        m_playerCam.enabled = true;
        // The camera is already enabled and the view range updated before this null check, so a
        // null bind object still leaves the camera on.
        if (bindObj == null)
        {
            LogManager.LogError("bind obj missing");
            return;
        }
        m_bindObj = bindObj;
        m_fpsDummy = fpsDummy;
        m_camHolder.position = m_bindObj.position;
        // The camera's yaw is aligned with the bound object's heading, and pitch is left as it
        // was.
        m_rotateHRoot.eulerAngles = new Vector3(0, m_bindObj.eulerAngles.y, 0);
    }

    public void ResetCamera()
    {
        // ZoomIn moves the animated root to the scope dummy under the vertical root, zeroes the
        // rig offset, and turns assist aiming off. Other modes put it back at the attach root with
        // FOV 45 and assist aiming on.
        if (m_curMode == PlayerCameraMode.ZoomIn)
        {
            m_targetFov = m_scopeFov;
            m_camAniRoot.parent = m_rotateVRoot;
            m_camAniRoot.position = m_fpsDummy.position;
            // Shifts the root by the negative of its local height so it ends level with the
            // vertical root's pivot.
            m_camAniRoot.Translate(0, -m_camAniRoot.localPosition.y, 0);        // to make camera vertical to earth
            m_camAniRoot.localRotation = Quaternion.identity;
            m_curPitchMaxThreshold = m_pitchMaxZoom;
            m_rotateVRoot.localPosition = Vector3.zero;
            EnableAssistAimming = false;
        }
        else
        {
            m_targetFov = 45;
            m_camAniRoot.parent = m_attachRoot;
            m_camAniRoot.localPosition = Vector3.zero;
            m_camAniRoot.localRotation = Quaternion.identity;
            m_curPitchMaxThreshold = m_pitchMax;
            m_rotateVRoot.localPosition = new Vector3(0, m_VRootLocalY, 0);
            EnableAssistAimming = true;
        }
        // After the root is moved, the vertical root is turned to face the last aim point. The
        // Rotate call then removes the local yaw and roll this added, so the vertical root keeps
        // only the pitch and the horizontal root keeps the heading.
        m_rotateVRoot.LookAt(m_raycastPointDummy.transform);
        m_rotateVRoot.Rotate(0, -m_rotateVRoot.localEulerAngles.y, -m_rotateVRoot.localEulerAngles.z);

        m_playerCam.transform.localPosition = Vector3.zero;
        m_playerCam.transform.localRotation = Quaternion.identity;
    }

    public void SetCameraMode(PlayerCameraMode mode)
    {
        m_curMode = mode;
        ResetCamera();
    }

    public void RotateCamera(float deltaH, float deltaV)
    {
        if (m_bindObj == null || (deltaH == 0 && deltaV == 0))
        {
            return;
        }

        // Any camera input while accurate aiming is off switches the UI aiming type to MT.
        if (!AccurateAimming)
        {
            // auto adjust to mt aimming
            Singleton<GameUIControlManager>.Instance.GetControl<BattleAtkRPGControl>().SetAimmingType(UIAimmingType.MT);
        }
        

        if (m_isFreeCamera)
        {
            // This checks the player's own camera mode, not m_curMode. In ZoomIn, input is scaled
            // to one fifth for finer scope control.
            if (PlayerControlManagerRPG.Instance.m_player.m_cameraMode == PlayerCameraMode.ZoomIn)
            {
                m_rotateHRoot.Rotate(Vector3.up, 0.2f * deltaH * m_rotHSpeed * Time.deltaTime);
                m_rotateVRoot.Rotate(Vector3.right, 0.2f * -deltaV * m_rotVSpeed * Time.deltaTime);
            }
            else
            {
                m_rotateHRoot.Rotate(Vector3.up, deltaH * m_rotHSpeed * Time.deltaTime);
                m_rotateVRoot.Rotate(Vector3.right, -deltaV * m_rotVSpeed * Time.deltaTime);
            }
            PitchViewFix();
        }
        // rotate to direction
        if(RotCallback != null)
        {
            Vector3 look = m_playerCam.transform.forward;
            look.y = 0;
            Vector3 target = TargetToRot.transform.position - m_playerCam.transform.position;
            target.y = 0;
            if(Vector3.Angle(look, target) < 30)
            {
                RotCallback();
                RotCallback = null;
            }
        }
        
    }

    private void ResetAimmingParameter()
    {
        m_cameraTestHelper.LookAt(m_attachRoot);

        // The see-through ray stops 6 units short of the camera's rest distance. An attach Z of -8
        // gives a 2-unit test.
        m_seeThroughTestDistance = Mathf.Abs(m_attachRoot.localPosition.z) - 6;

        m_attachRootDefaultZ = m_attachRoot.localPosition.z;
        m_attachDistanceToTest = (m_attachRoot.position - m_cameraTestHelper.position).magnitude;
        // The ratio between the rest Z depth and the slanted helper-to-camera distance, later used
        // to turn an occlusion hit distance into a Z position.
        m_newZFactor = Mathf.Abs(m_attachRootDefaultZ) / m_attachDistanceToTest;

        m_cameraDefaultTrans.position = m_attachRoot.position;

        // Despite its name, theta holds the tangent of half the vertical FOV, not an angle.
        float theta = Mathf.Tan(m_playerCam.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float opposite = m_normalizedViewOffsetY * theta;

        float phi = Mathf.Atan(opposite);
        m_pitchOffsetAngle = phi * Mathf.Rad2Deg;

        // (y / opposite + |z|) * sin phi, with opposite = tan phi, so that a zero offset gives y, not 0 / 0.
        m_viewOffsetYMoment = m_attachRoot.localPosition.y * Mathf.Cos(phi) + Mathf.Abs(m_attachRoot.localPosition.z) * Mathf.Sin(phi);

        // Derives the zoom pitch cap from the follow-mode cap. With pitchMax 30, an attach Y of 2
        // and a vertical-root Y of 1 (phi 0), pitchAngle is 60, rightSideA is 2.309, rightSideB is
        // 3.309, rightSideAh is 5.732, and m_pitchMaxZoom becomes about 9.9 degrees, overwriting
        // any value set in the inspector.
        float pitchAngle = 90 + m_pitchOffsetAngle - m_pitchMax;
        float rightSideA = m_viewOffsetYMoment / Mathf.Sin(pitchAngle * Mathf.Deg2Rad);
        float rightSideB = rightSideA + m_rotateVRoot.localPosition.y;
        float rightSideAh = rightSideB * Mathf.Tan(pitchAngle * Mathf.Deg2Rad);

        m_pitchMaxZoom = Mathf.Atan(m_rotateVRoot.localPosition.y / rightSideAh) * Mathf.Rad2Deg;
    }

    public void PlayUnderAttackAni()
    {
        m_playerCam.animation.CrossFade("ani_underattack");
    }

    public void PlayShootAni()
    {
        m_playerCam.animation.CrossFade("ani_shoot");
    }

    public void PlayRespawnAni()
    {
        // Resets pitch to 12 degrees so the respawn animation starts from a fixed view.
        m_rotateVRoot.localEulerAngles = new Vector3(12, 0, 0);
        m_playerCam.animation.CrossFade("ani_respawn");
    }

    private void UpdateSeeThroughDetection()
    {
        m_seeThroughtObjList.Clear();
        m_removeSeeThroughtObjList.Clear();
        RaycastHit[] hits;
        // In ZoomIn the ray starts 3 units behind the lens and runs 5, so cover just around the
        // scope is caught.
        if (m_curMode == PlayerCameraMode.ZoomIn)  // for scope move back a little
        {
            hits = Physics.RaycastAll(m_playerCam.transform.position - m_playerCam.transform.forward * 3f, m_playerCam.transform.forward, 5f, (int)Layers.CAMERA_SEE_THROUGH_COLLIDERS);  
        }
        else
        {
            hits = Physics.RaycastAll(m_playerCam.transform.position, m_playerCam.transform.forward, m_seeThroughTestDistance, (int)Layers.CAMERA_SEE_THROUGH_COLLIDERS);
        }

        for (int i = 0; i < hits.Length; i++)
        {
            GameObject hitObj = hits[i].transform.gameObject;
            m_seeThroughtObjList.Add(hitObj);
            // An object is hidden only on first detection, and its shader is recorded at that
            // moment; later hits leave it alone.
            if (!m_dicSeeThroughObjOriginShader.ContainsKey(hitObj))
            {
                m_dicSeeThroughObjOriginShader.Add(hitObj, hitObj.renderer.material.shader);
                hitObj.renderer.enabled = false;
            }
        }

        // Objects no longer in front of the lens are shown again. Their removal is deferred to a
        // second list because changing a Dictionary while enumerating its keys throws.
        foreach (GameObject key in m_dicSeeThroughObjOriginShader.Keys)
        {
            if (!m_seeThroughtObjList.Contains(key))
            {
                key.renderer.enabled = true;
                m_removeSeeThroughtObjList.Add(key);
            }
        }

        for (int i = 0; i < m_removeSeeThroughtObjList.Count; i++)
        {
            m_dicSeeThroughObjOriginShader.Remove(m_removeSeeThroughtObjList[i]);
        }
    }

    public void EnablePlayerCamera(bool enable)
    {
        // Turning this component off also stops Update, so the rig freezes along with the camera
        // and its audio listener.
        m_playerCam.enabled = enable;
        m_playerCam.GetComponent<AudioListener>().enabled = enable;
        enabled = enable;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        // The first ray follows the aim row chosen in UpdateRaycastPoint and is drawn only in play
        // mode. The yellow screen-centre ray is drawn always.
        Ray r = m_playerCam.ViewportPointToRay(new Vector3(0.5f, m_viewportRayY, 0));
        if (Application.isPlaying)
        {
            Debug.DrawRay(r.origin, r.direction * 500);
        }

        r = m_playerCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        Debug.DrawRay(r.origin, r.direction * 500, Color.yellow);
    }
}
