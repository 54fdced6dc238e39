/*
 * Turns input into actions for the current player unit each frame. Touch or mouse drags rotate the
 * camera, the on-screen joystick and WASD drive the unit's march point, and number keys and Space
 * trigger fire and skills. Update takes the unit from PlayerControlManagerRPG every frame, and the
 * per-frame handler can be swapped with SetInputUpdate.
 */
using System;
using UnityEngine;

using TKData;

/// <summary>
/// Manage input from keyboard & mouse. andriod input
/// </summary>
public class InputManagerRPG : MonoSingleton<InputManagerRPG>
{
    /// <summary>
    /// Keyboard axis ramp rate; at 1 a held key goes from 0 to full axis in one second.
    /// </summary>
    private const float KeyboardSensitivity = 1f;

    #region 操作控制指针

    public CNAbstractController m_movementJoystick;
    #endregion 操作控制指针

    #region 操作灵敏度

    /// <summary>
    /// Screen-fraction drag values are multiplied by these; for example, a 10% horizontal mouse
    /// drag gives 0.1 × 1000 = 100 to RotateCamera.
    /// </summary>
    public float m_mouseSensitivity = 1000f;

    public float m_mouseZoomInSensitivity = 600f;

    public float m_touchSensitivity = 5000f;

    public float m_touchZoomInSensitivity = 3000f;

    #endregion 操作灵敏度

    #region 动态操作

    EasyUnitRPG m_unitRPG;

    Vector3 m_lastClickPositon;

    float m_keyBoardInputX;

    float m_keyBoardInputY;

    /// <summary>
    /// Number of touch samples still to ignore after a touch ends; it is shared by all touches.
    /// </summary>
    int m_touchToSkip;

    public bool EnableRot
    {
        get;
        set;
    } 

    /// <summary>
    /// When non-zero it overrides stick and keys and is passed as the vertical march value.
    /// </summary>
    int m_moveDir;

    #endregion 动态操作

    #region Update function handler

    /// <summary>
    /// Per-frame handler, ProcessInput by default; it is called only while a player unit exists.
    /// </summary>
    System.Action m_inputUpdate;

    /// <summary>
    /// One-shot callback, cleared after it first fires on forward input.
    /// </summary>
    public Action JoyStickMoveForwardCallback;

    #endregion Update function handler

    void Awake()
    {
        // 注册
        m_inputUpdate = ProcessInput;
        ShowJoystick(false);
    }

    public void SetControl(EasyUnitRPG unit)
    {
        m_unitRPG = unit;
    }

    void Update()
    {
        // The unit is re-read from PlayerControlManagerRPG every frame, so a SetControl call from
        // elsewhere lasts only until the next Update.
        SetControl(Singleton<PlayerControlManagerRPG>.Instance.m_player);
        if (m_unitRPG != null)
        {
            m_inputUpdate();
        }
    }

    #region Update Handlers

    public void SetInputUpdate(System.Action update)
    {
        m_inputUpdate = update;
    }

    public void SetDefaultInput()
    {
        m_inputUpdate = ProcessInput;
    }

    private void ProcessInput()
    {
        #region 鼠标方式-手机方式 旋转角度控制

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.touches[i];

                float posInPercentX = touch.position.x / (Screen.width);
                // Touches in the left 30% of the screen never rotate the camera, and no touch does
                // while EnableRot is false.
                if (!EnableRot || posInPercentX < 0.3f)
                {
                    continue;
                }

                // The ending sample itself sets the counter to 3 and is then skipped (3 becomes
                // 2), so it and the next two samples are ignored before rotation resumes.
                if (touch.phase == TouchPhase.Ended)
                {
                    m_touchToSkip = 3;
                }
                if (m_touchToSkip > 0)
                {
                    m_touchToSkip--;
                }
                else
                {
                    // The drag is taken as a fraction of the screen. For example, 19.2 px on a
                    // 1920 px wide screen is 0.01, which times 5000 gives 50.
                    float x_axis_in_percent = touch.deltaPosition.x / (Screen.width);
                    float y_axis_in_percent = touch.deltaPosition.y / (Screen.height);

                    if (m_unitRPG.GetCameraMode() == PlayerCameraMode.ZoomIn)
                    {
                        MonoSingleton<GameCameraManager>.Instance.RotateCamera(x_axis_in_percent * m_touchZoomInSensitivity, y_axis_in_percent * m_touchZoomInSensitivity);
                    }
                    else
                    {
                        // Rotate camera according to input from x & y directions.
                        MonoSingleton<GameCameraManager>.Instance.RotateCamera(x_axis_in_percent * m_touchSensitivity, y_axis_in_percent * m_touchSensitivity);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // The press position is the base for the first held-frame difference.
            m_lastClickPositon = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // Calculate input distance from x & y directions.
            float diff_x = Input.mousePosition.x - m_lastClickPositon.x;
            float diff_y = Input.mousePosition.y - m_lastClickPositon.y;

            float x_axis_in_percent = diff_x / (Screen.width);
            float y_axis_in_percent = diff_y / (Screen.height);

            // Rotate camera according to input from x & y directions.
            if (EnableRot)
            {
                if (m_unitRPG.GetCameraMode() == PlayerCameraMode.ZoomIn)
                {
                    MonoSingleton<GameCameraManager>.Instance.RotateCamera(x_axis_in_percent * m_mouseZoomInSensitivity, y_axis_in_percent * m_mouseZoomInSensitivity);
                }
                else
                {
                    MonoSingleton<GameCameraManager>.Instance.RotateCamera(x_axis_in_percent * m_mouseSensitivity, y_axis_in_percent * m_mouseSensitivity);
                }
            }

            // The base moves every held frame, even while rotation is off, so rotation uses the
            // movement since the last frame.
            m_lastClickPositon = Input.mousePosition;
        }

        #endregion 鼠标方式-手机方式 旋转角度控制

        #region 操作摇杆方式 坦克前进方向控制

        float verticalMovement = m_movementJoystick.GetAxis("Vertical");
        float horizonMovement = m_movementJoystick.GetAxis("Horizontal");

        // ASDW是操作摇杆的辅助输入方式
        // WSAD方式控制移动方向
        if (Input.GetKey(KeyCode.A))
        {
            // A held key ramps from its current value and overrides the stick axis only on that
            // frame. For example, after holding D for 0.5 s the value is 0.5, and it is capped at
            // ±1.
            horizonMovement = m_keyBoardInputX = Mathf.Max(-1, m_keyBoardInputX - KeyboardSensitivity * Time.deltaTime);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            horizonMovement = m_keyBoardInputX = Mathf.Min(1, m_keyBoardInputX + KeyboardSensitivity * Time.deltaTime);
        }
        else
        {
            // Releasing both keys resets the ramp, so the next press starts from 0.
            m_keyBoardInputX = 0.0f;
        }

        if (Input.GetKey(KeyCode.W))
        {
            verticalMovement = m_keyBoardInputY = Mathf.Min(1, m_keyBoardInputY + KeyboardSensitivity * Time.deltaTime);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            verticalMovement = m_keyBoardInputY = Mathf.Max(-1, m_keyBoardInputY - KeyboardSensitivity * Time.deltaTime);
        }
        else
        {
            m_keyBoardInputY = 0.0f;
        }

        if (m_moveDir != 0)
        {
            // A set move direction wins over stick and keyboard, and the forward callback is not
            // checked here.
            m_unitRPG.SetMarchPoint(m_moveDir, 0);
        }
        else
        {
            m_unitRPG.SetMarchPoint(verticalMovement, horizonMovement);

            if (JoyStickMoveForwardCallback != null && verticalMovement > 0)
            {
                JoyStickMoveForwardCallback();
                JoyStickMoveForwardCallback = null;
            }
        }

        #endregion 操作摇杆方式 坦克前进方向控制

        #region 其他坦克操作控制

        // 开火 
        // 空格 or 手机屏幕下面按钮
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Singleton<PlayerControlManagerRPG>.Instance.Fire();
        }

        // 战术技能
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Singleton<SkillManager>.Instance.AirAttackReady();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Singleton<SkillManager>.Instance.HowitzerAttackReady();
        }

        // Pressing 3 readies the attack and releasing it fires; because of the else, a press and
        // release in the same frame only readies it.
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Singleton<SkillManager>.Instance.KatyushaAttackReady();
        }
        // 发射卡宫卡火箭炮
        else if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            Singleton<SkillManager>.Instance.KatyushaAttack();
        }

        #endregion 其他坦克操作控制
    }

    #endregion Update Handlers

    #region GUI Controls

    /// <summary>
    /// Awake hides the joystick, so something must call this with true before the stick can be
    /// used.
    /// </summary>
    public void ShowJoystick(bool isShow)
    {
        if (isShow)
        {
            m_movementJoystick.Enable();
        }
        else
        {
            m_movementJoystick.Disable();
        }
    }

    #endregion GUI Controls

    public void SetMoveDir(int dir)
    {
        m_moveDir = dir;
    }
}
