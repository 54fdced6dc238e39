/*
 * Flies a fired shell through physics steps and reports where it lands. Awake reads the speed and
 * gravity values and registers Fly for GUN_FIRE_YES, so a shot starts when that message comes
 * through ProcessMsg with the shooter's handler and the muzzle transform. Each FixedUpdate adds
 * gravity to the velocity and linecasts from the current position to the next one. On a hit it
 * notifies a MsgHandlerBhv target, tells a CollisionObjControl to destroy itself, or spawns dust
 * and sends the shooter the miss message, then deactivates. A shell that has flown over five
 * seconds also deactivates.
 */
using UnityEngine;

/// <summary>
/// 炮弹行为
/// </summary>
public class CannonballBhv : MonoBehaviour, IMsgHandler 
{
	public float m_topSpeed;            // 最大速度 米/s
	public float m_gravity;             // 重力 米/s
	MsgHandler m_msgHandler;

	Vector3 m_startPoint;
	/// <summary>
	/// Velocity in metres per second: set to forward times m_topSpeed in Fly, changed by gravity
	/// each step, and scaled by fixedDeltaTime into a per-step move.
	/// </summary>
	Vector3 m_fixedSpeedStep;
	
	/// <summary>
	/// Path points for the gizmo: cleared and seeded with the muzzle position in Fly, then one
	/// point is added per fixed step.
	/// </summary>
	System.Collections.Generic.List<Vector3> m_flyPos = new System.Collections.Generic.List<Vector3>();

	/// <summary>
	/// Shooter's handler from Fly; it goes into the hit payload and receives the miss message.
	/// </summary>
	IMsgHandler m_senderMsgHandler;
	IMsgHandler m_receiverMsgHandler;

	float m_launchTime;
	
	/// <summary>
	/// 炮弹命中信息
	/// </summary>
	public int HitMsgId;
	/// <summary>
	/// 炮弹未命中信息
	/// </summary>
	public int HitMissingMsgId;

	void Awake()
	{
		m_topSpeed = GameContants.CannonballSpeed;
		m_gravity  = GameContants.CannonballGravity;

		m_msgHandler  = new MsgHandler();
		// Fly expects objs[0] to be the shooter's IMsgHandler and objs[1] to be the muzzle
		// Transform.
		m_msgHandler.RegisterAction((int)E_MSG.GUN_FIRE_YES, Fly);
	}
	
	void FixedUpdate()
	{
		// 剩余时间检查
		if (Time.fixedTime - m_launchTime > 5.0f)
		{
			// For example, a shell launched at fixedTime 10 is switched off on the first step
			// after 15.
			gameObject.SetActive(false);
			return;
		}

        // 重力影响
        m_fixedSpeedStep += new Vector3(0, m_gravity, 0) * Time.fixedDeltaTime;
        
        // 下一帧的位置
        var nextFramePos = transform.position + m_fixedSpeedStep * Time.fixedDeltaTime;

		m_flyPos.Add(nextFramePos);

        // 碰撞检查
        RaycastHit hitInfo;
        // The cast spans the whole segment this step covers, so colliders lying between two step
        // positions are still found.
        if (Physics.Linecast(transform.position, nextFramePos, out hitInfo, 
            GameContants.RaycastLayerMaskCannon))    
        {
            transform.position = hitInfo.point;

            // 目标碰撞处理
            m_receiverMsgHandler = hitInfo.collider.GetComponent<MsgHandlerBhv>();

            if (m_receiverMsgHandler != null)
            {
                // Payload order is shooter handler, struck collider's transform, world hit point;
                // receivers read it by index.
                m_receiverMsgHandler.ProcessMsg(HitMsgId, new object[]{m_senderMsgHandler, 
					                                                   hitInfo.collider.transform,
																	   hitInfo.point});
            }
            // 碰撞物碰撞处理
            else
			{
				CollisionObjControl collisionObjControl = hitInfo.collider.GetComponent<CollisionObjControl>();
				
				if (collisionObjControl != null)
				{
					collisionObjControl.ProcessMsg((int)E_MSG.DESTROY_SELF);
				}
				else
				{
                    // 弹坑生成
    				var clone = Instantiate(Resources.Load("Particle/ptl_dustSplash")) as GameObject;
                    clone.transform.position = hitInfo.point;
                    clone.GetComponent<ParticleSystem>().Play();
                    // The dust effect is removed after three seconds.
                    Destroy(clone, 3);

                    // 瞄不中
			        m_senderMsgHandler.ProcessMsg(HitMissingMsgId);
				}
			}

			// Every hit branch ends here; Fly turns the object back on for the next shot.
			gameObject.SetActive(false);
        }
        else
        {
    	    transform.position = nextFramePos;
        }
	}

	/// <summary>
	/// 信息处理
	/// </summary>
	/// <param name="msgId"></param>
	/// <param name="objs"></param>
	public void ProcessMsg(int msgId, object[] objs = null)
	{
		m_msgHandler.ProcessMsg(msgId, objs);
	}

	/// <summary>
	/// 发射
	/// </summary>
	/// <param name="objs">坦克枪口Transform</param>
    void Fly(object[] objs)
    {
		m_senderMsgHandler = (IMsgHandler)objs[0];
        var muzzleTrans    = objs[1] as Transform;

        // 初始化姿态
        transform.position = muzzleTrans.position;
        transform.rotation = muzzleTrans.rotation;

		m_launchTime = Time.fixedTime;
		
        m_startPoint = transform.position;
        // For example, with speed 100, m_gravity -9.8 and a 0.02 s step, the first move is about
        // (0, -0.004, 2) in local forward terms, because gravity is added before moving.
        m_fixedSpeedStep = transform.forward * m_topSpeed;
		m_flyPos.Clear();
		m_flyPos.Add(transform.position);

        gameObject.SetActive(true);
	}
	
    void OnDrawGizmos()
    {
        if (m_flyPos.Count > 1)
        {
            for (var i = 0; i < m_flyPos.Count - 1; i++)
            {
                // Draws the recorded path as white segments between consecutive points.
                Debug.DrawLine(m_flyPos[i], m_flyPos[i + 1], Color.white);
            }
        }
    }
}
