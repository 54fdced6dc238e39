/*
 * Orbits a camera around a point with two nested pivots: one yaws about the vertical axis, the
 * other pitches about the horizontal axis, and this object's local z is the zoom distance. Awake
 * picks a per-platform input handler, mouse for the Windows player and touch for Android or
 * iPhone, and sets none elsewhere. Start applies the default angles and distance. Each Update runs
 * the handler and then clamps zoom and pitch to the configured ranges.
 */
using UnityEngine;

public class CameraLookAtControl : MonoBehaviour
{
    public Transform m_horizontalRoot;
    public Transform m_verticalRoot;

    public float m_minVerticalAngle; //上下角度约束
    public float m_maxVerticalAngle;
    public float m_minZ; //镜头远近约束
    public float m_maxZ;

    public float m_defaultHRot; //默认水平角度
    public float m_defaultVRot; //默认垂直角度
    public float m_defaultZDis; //默认缩放

    public float m_mouseSensitivity; //鼠标灵敏度
    public float m_touchSensitivity; //双指灵敏度

    Vector3 m_lastMousePosition; //为鼠标管理的变量
    float m_lastDistance; //上次两指距离

    System.Action m_updateAction;

    void Awake()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            m_updateAction = UpdateWin;
            return;
        }

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_updateAction = UpdateMobile;
            return;
        }
    }

    // Use this for initialization
    void Start()
    {
        SetDefault();
    }

    void SetDefault() //方便重置默认角度
    {
        m_horizontalRoot.localEulerAngles = new Vector3(0, m_defaultHRot, 0);
        m_verticalRoot.localEulerAngles = new Vector3(m_defaultVRot, 0, 0);
        transform.localPosition = new Vector3(0, 0, m_defaultZDis);
    }

    // Update is called once per frame
    void Update()
    {
        // The input handler runs before the clamps, so this frame's input is limited at once.
        // Unity reports euler angles in the 0 to 360 range, so the pitch clamp first maps values
        // above 180 to negatives. For example, 350 becomes -10 before it is compared with the
        // minimum and maximum angles.
        if (null != m_updateAction)
            m_updateAction();

        /// 约束镜头远近
        transform.localPosition = new Vector3(0, 0, MathHelper.InRange(transform.localPosition.z, m_minZ, m_maxZ));

        ////约束镜头上下范围
        m_verticalRoot.localEulerAngles = new Vector3(MathHelper.InRange(((m_verticalRoot.localEulerAngles.x > 180) ? (m_verticalRoot.localEulerAngles.x - 360) : m_verticalRoot.localEulerAngles.x), m_minVerticalAngle, m_maxVerticalAngle), 0, 0);
    }

    void OnDisable()
    {
        // Zero means no drag is in progress, so the first press after re-enabling starts fresh.
        m_lastMousePosition = Vector3.zero;
    }

    void UpdateWin()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (Input.GetMouseButton(0)) //鼠标按下时旋转镜头
            {
                // A zero last position marks a new press, so the first frame gives a zero delta
                // instead of a jump.
                if (m_lastMousePosition == Vector3.zero)
                    m_lastMousePosition = Input.mousePosition;

                // The delta is in screen pixels per frame. Scaling it by frame time and
                // sensitivity gives degrees: a 10 pixel move at sensitivity 5 and 0.02 s gives 1
                // degree of yaw.
                Vector3 deltaPosition = Input.mousePosition - m_lastMousePosition;

                /// 根据鼠标移动值计算角度
                m_horizontalRoot.Rotate(Vector3.up, Time.deltaTime * deltaPosition.x * m_mouseSensitivity);
                m_verticalRoot.Rotate(Vector3.right, -Time.deltaTime * deltaPosition.y * m_mouseSensitivity);

                m_lastMousePosition = Input.mousePosition;
            }
            else // Released: the next press starts a new drag from where the pointer is then.
                m_lastMousePosition = Vector3.zero;
        }

        // Each scroll step changes local z by 100 per second of frame time. One notch up at 0.02 s
        // adds 2, and Update then clamps the result.
        if(Input.mouseScrollDelta != Vector2.zero) //滚动滚轮时镜头前进
            transform.localPosition = new Vector3(0, 0, transform.localPosition.z + 100 * Input.mouseScrollDelta.y * Time.deltaTime);
    }

    void UpdateMobile()
    {
        if (Input.touchCount == 1) ///单指时旋转镜头
        {
            Touch screenTouch = Input.GetTouch(0);

            m_horizontalRoot.Rotate(Vector3.up, Time.deltaTime * screenTouch.deltaPosition.x * m_touchSensitivity);
            m_verticalRoot.Rotate(Vector3.right, -Time.deltaTime * screenTouch.deltaPosition.y * m_touchSensitivity);
            m_lastDistance = 0;
        }
        else if (Input.touchCount == 2) ///双指时镜头放大缩小
        {
            float distance = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;

            // A spread of 25 pixels or less, including the reset value 0, is only recorded, so the
            // first frame of a pinch never zooms. After that, pinching in lowers z.
            if (m_lastDistance > 25)

                transform.localPosition = new Vector3(0, 0,
                    transform.localPosition.z - Time.deltaTime  * 0.03f * (m_lastDistance - distance)  * m_touchSensitivity);

            m_lastDistance = distance;
        }
        else
            m_lastDistance = 0;
    }


}
