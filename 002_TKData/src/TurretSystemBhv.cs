/*
 * Turns a turret and its gun toward a target a little on each physics step. Init must run first.
 * It stores the transforms and limits, takes the moment arm from the gun's local x offset, creates
 * the focus dummy, and places a default point five units ahead under the turret's parent for use
 * when no target is set. Each FixedUpdate puts the target in turret and gun local space. It then
 * yaws the turret about its up axis and pitches the gun about its right axis by at most one step
 * each, clamps the pitch, and sets State to Rotate or Stop. Update raycasts from the fire dummy so
 * the focus dummy marks where the barrel points.
 */
using UnityEngine;

public class TurretSystemBhv : MonoBehaviour
{
	Transform m_turretTrans;	// 炮塔根
	Transform m_gunTrans;		// 炮口根
	Transform m_dummyFire;

	TurretState m_state;
    /// <summary>
    /// Set to Rotate at the start of every FixedUpdate, and to Stop only when the turret and the
    /// gun both finished in that step.
    /// </summary>
    public TurretState State
    {
        get
        {
            return m_state;
        }
        set
        {// 主要用来互锁 车体的前后运动状态 与 炮塔的转向状态
            m_state = value;
        }
    }
		
	float m_turretRotSpeed;			// 炮塔的每秒转动角度° /s
	/// <summary>
	/// Recomputed each fixed step; for example, 30°/s with a 0.02 s step gives 0.6° per step.
	/// </summary>
	float m_turretRotAngleStep; 		// 炮塔的每帧转动最少度° /s
	
	float m_gunRotSpeed;			// 炮管的每秒转动角度° /s
	float m_gunRotAngleStep; 		// 炮管的每帧转动最少度° /s
	/// <summary>
	/// Compared in signed degrees after the 0..360 Euler value is converted.
	/// </summary>
	float m_gunRotXMax;				// 炮管的最大仰角
	float m_gunRotXMin;				// 炮管的最小仰角
	
	/// <summary>
	/// Nonzero selects the yaw branch that corrects for the gun sitting beside the turret's axis.
	/// </summary>
	float m_momentArm;    			// 力矩臂
	
	Transform m_targetTrans;		// 目标点
	
	GameObject m_GunFocusDummy;		// 准星逻辑点
    public GameObject GunFocusDummy
    {
        get
        {
            return m_GunFocusDummy;
        }
    }

    /// <summary>
    /// Aim point used while m_targetTrans is null.
    /// </summary>
    private Transform m_defaultTrans;

    public void Init(Transform turretTrans, Transform gunTrans, Transform dummyFire,
        float turretRotSpeed, float gunRotSpeed = 10.0f, 
		float gunRotXMax = 5.0f, float gunRotXMin = -10.0f)
	{
        State = TurretState.Stop;
		
		m_turretTrans     = turretTrans;
		m_gunTrans        = gunTrans;
		m_dummyFire       = dummyFire;
		m_turretRotSpeed  = turretRotSpeed;
		m_gunRotSpeed     = gunRotSpeed;
		m_gunRotXMax      = gunRotXMax;
		m_gunRotXMin      = gunRotXMin;
        // For example, an x of 0.005 gives 0 and an x of 0.3 gives 0.3.
        m_momentArm       = Mathf.Abs(m_gunTrans.localPosition.x) > 0.01f ? m_gunTrans.localPosition.x : 0;

        m_GunFocusDummy   = new GameObject("GunFocusDummy_" + name);
        m_GunFocusDummy.transform.AttachParent(m_gunTrans);

        // 默认目标点
        m_defaultTrans    = new GameObject().transform;
        m_defaultTrans.AttachParent(m_turretTrans.parent);
        // Five units along the parent's local forward.
        m_defaultTrans.localPosition = new Vector3(0, 0, 5);
	}
	
	/// <summary>
	/// 设置转向速度
	/// </summary>
	/// <param name="turretRotSpeed">Turret rot speed.</param>
	/// <param name="gunRotSpeed">Gun rot speed.</param>
	public void SetParameters(float turretRotSpeed, float gunRotSpeed)
	{
		// Takes effect on the next FixedUpdate, where the per-step angles are recomputed.
		m_turretRotSpeed   = turretRotSpeed;
		m_gunRotSpeed      = gunRotSpeed;
	}

	void Update ()
	{
        // The focus dummy is repositioned every rendered frame rather than every physics step.
        UpdateRaycastDummy();
	}
	
	void FixedUpdate()
	{
        m_turretRotAngleStep = Time.fixedDeltaTime * m_turretRotSpeed;
        m_gunRotAngleStep = Time.fixedDeltaTime * m_gunRotSpeed;

		Vector3 targetOnT  = m_targetTrans == null 
                                ? m_turretTrans.InverseTransformPoint(m_defaultTrans.position)
							    : m_turretTrans.InverseTransformPoint(m_targetTrans.position);
		// Flattened to the turret's horizontal plane so that yaw ignores height.
		Vector3 flatTargetOnT = new Vector3(targetOnT.x, 0.0f, targetOnT.z);
		
		Vector3 targetOnG  = m_targetTrans == null 
                                ? m_gunTrans.InverseTransformPoint(m_defaultTrans.position) 
                                : m_gunTrans.InverseTransformPoint(m_targetTrans.position);
		Vector3 flatTargetOnG = new Vector3(targetOnG.x, 0.0f, targetOnG.z);
		// With no target the default point gives the turret its side; the gun keeps its pitch.
		if (m_targetTrans == null) targetOnG = flatTargetOnG;

        // 有运动
        State = TurretState.Rotate;

		bool isTurretDone = false;
		
		float turretRotDis;
		if (m_momentArm != 0.0f)    // 有力矩时
		{	// 假定目标点已经是增加力矩后的那一侧
			float targetAngle = Vector3.Angle(Vector3.forward, flatTargetOnT);
			// For example, an arm of 0.5 and a flat distance of 5 give asin(0.1), about 5.74°.
			float armAngle = Mathf.Asin(m_momentArm / flatTargetOnT.magnitude) * Mathf.Rad2Deg;
			// 计算真正的角度值
			if (flatTargetOnG.x > 0)
			{
				// The gun sits off the turret axis, so the turret turns short of or past the
				// target by armAngle to line up the barrel.
				turretRotDis = targetAngle - armAngle;
			}
			else
			{
				turretRotDis = targetAngle + armAngle;
			}
			
			// With more than one step left, the turret turns a full step toward the side given by
			// the gun-space x sign.
			if (turretRotDis > m_turretRotAngleStep)
			{// 正向旋转
				if (flatTargetOnG.x > 0)
				{
					m_turretTrans.Rotate(Vector3.up, m_turretRotAngleStep);
				}
				else
				{
					m_turretTrans.Rotate(Vector3.up, -m_turretRotAngleStep);
				}
			}
			else if (turretRotDis > 0.01f)
			{// 反向旋转
				if (flatTargetOnG.x > 0)
				{
					// The remaining angle is applied in one turn and yaw counts as finished.
					m_turretTrans.Rotate(Vector3.up, turretRotDis);
				}
				else
				{
					m_turretTrans.Rotate(Vector3.up, -turretRotDis);
				}
				
				isTurretDone = true;
			}
			else
			{
				isTurretDone = true;
			}
		}
		else
		{
			// A target straight above or below the pivot needs no yaw.
			if (flatTargetOnT == Vector3.zero)
			{
				turretRotDis = 0.0f;
			}
			else
			{
				// Vector3.Angle is unsigned (0..180), so the side comes from the sign of x.
				turretRotDis = Vector3.Angle(Vector3.forward, flatTargetOnT);	

	            // 正向旋转
	            if (turretRotDis > m_turretRotAngleStep)
				{
					if (flatTargetOnT.x > 0)
					{
						m_turretTrans.Rotate(Vector3.up, m_turretRotAngleStep);
					}
					else
					{
						m_turretTrans.Rotate(Vector3.up, -m_turretRotAngleStep);
					}
				}
	            // 方向旋转
	            else if (turretRotDis > 0)
				{
					// This final partial turn picks its side from gun-space x.
					if (flatTargetOnG.x > 0)
					{
						m_turretTrans.Rotate(Vector3.up, turretRotDis);
					}
					else
					{
						m_turretTrans.Rotate(Vector3.up, -turretRotDis);
					}
					
					isTurretDone = true;
				}
				else
				{
					isTurretDone = true;
				}
			}
		}
		
		bool isGunDone = false;

        // 炮管转向
        float gunRotDis;

        if (flatTargetOnG == Vector3.zero)
		{
			gunRotDis = 0.0f;
		}
		else
		{
            // The pitch error is the angle between the target and its flat projection in gun
            // space, 0..90; the sign of y picks the direction.
            gunRotDis = Vector3.Angle(targetOnG, flatTargetOnG);	
		}

        // 正向旋转
        if(gunRotDis > m_gunRotAngleStep)
		{
			if(targetOnG.y < 0)
			{
				m_gunTrans.transform.Rotate(Vector3.right, m_gunRotAngleStep);
			}
			else
			{
				m_gunTrans.transform.Rotate(Vector3.right, -m_gunRotAngleStep);
			}
		}
        // 方向旋转
        else if (gunRotDis > 0)
		{
			if(targetOnG.y < 0)
			{
                m_gunTrans.transform.Rotate(Vector3.right, gunRotDis);
			}
			else
			{
                m_gunTrans.transform.Rotate(Vector3.right, -gunRotDis);
			}
			
			isGunDone = true;
		}
		else
		{
			isGunDone = true;
		}
		
		// 限位
        float gunRotX = m_gunTrans.localEulerAngles.x > 180 ? m_gunTrans.localEulerAngles.x - 360 : m_gunTrans.localEulerAngles.x;

        // Clamping marks the gun as done, so State can reach Stop even when the target is outside
        // the pitch range.
        if (gunRotX < m_gunRotXMin)
		{
			isGunDone = true;
	        // This write also sets local y and z to zero.
	        m_gunTrans.localEulerAngles = new Vector3(m_gunRotXMin, 0, 0);
		}
		else if (gunRotX > m_gunRotXMax)
		{
			isGunDone = true;
            m_gunTrans.localEulerAngles = new Vector3(m_gunRotXMax, 0, 0);
		}
		
		// 停止
		if (isTurretDone && isGunDone)
		{
            State = TurretState.Stop;
		}
	}

	/// <summary>
	/// 设置目标点
	/// </summary>
	public void SetTarget(Transform targetTrans)
	{
		m_targetTrans = targetTrans;
	}

    void UpdateRaycastDummy()
    {
        RaycastHit hitInfo;
        // Range is 500 units; on a miss the dummy keeps its last position.
        if (Physics.Raycast(m_dummyFire.position, m_dummyFire.transform.forward, out hitInfo, 500.0f, GameContants.RaycastLayerMask))
        {
            m_GunFocusDummy.transform.position = hitInfo.point;
        }
    }
	
	#region Debug
	/// <summary>
	/// Draws only while selected and with a target: yellow to the target, blue to its projection on
	/// the gun's plane, red along the barrel.
	/// </summary>
	void OnDrawGizmosSelected()
	{
        if (m_targetTrans == null)
        {
            return;
        }

        Vector3 targetOnT  = m_turretTrans.InverseTransformPoint(m_targetTrans.position);
		targetOnT.y        = 0;
		Vector3 targetOnW  = m_turretTrans.localToWorldMatrix.MultiplyPoint(targetOnT);
		
		Debug.DrawLine(m_gunTrans.position, m_targetTrans.position, Color.yellow);
		
		Vector3 targetOnO  = m_gunTrans.InverseTransformPoint(m_targetTrans.position);
		targetOnO.y        = 0;
		Vector3 targetOn2W = m_gunTrans.localToWorldMatrix.MultiplyPoint(targetOnO);
		
		Debug.DrawLine(m_gunTrans.position, targetOn2W, Color.blue);
		
		Debug.DrawRay(m_gunTrans.position, m_gunTrans.forward * 100.0f, Color.red);
	}
	#endregion
}
