/*
 * Drives an enemy soldier through Idle, Track and Fire states each frame. In Idle, every
 * m_reactionInterval seconds, it looks for a Player target in line of sight. Track turns and runs
 * toward that target, falls back to Idle if a forward probe is blocked, and switches to Fire
 * inside m_fireRange; Fire returns to Idle once the target is lost. Damage messages arrive through
 * a MsgHandlerBhv added in Awake, and touching a Player unit kills the soldier at once.
 */
using UnityEngine;

public class SoldierAI : MonoBehaviour, IMsgHandler
{
    private MsgHandler m_msgHandler = null;

	public E_SoldierState m_state;
	public float m_reactionInterval;
	float m_lastReactionTime;
	public float m_speed;
	public float m_fireRange;
	public Transform m_targetTrans;
	public Transform m_viewTrans;
	
	Animator m_animator;

	public int m_hp;
	public float m_testDistance;
	public AudioSource[] m_dieASource;
	
	// Use this for initialization
	void Awake()
    {
		this.gameObject.layer = GameContants.LayerMask_DynamicObj;
		m_animator = GetComponent<Animator>( );
		m_msgHandler = new MsgHandler();
		m_msgHandler.RegisterAction((int)MsgID.Damage, OnMsgDamage);
		MsgHandlerBhv onCollisionMsgHandler = gameObject.AddComponent<MsgHandlerBhv>();
		onCollisionMsgHandler.Sethandler(m_msgHandler);
	}
	
	// Update is called once per frame
	void Update ()
    {
		if( m_state == E_SoldierState.Idle )
			UpdateIdleState();
		else if( m_state == E_SoldierState.Track )
			UpdateTrackState();
		else if( m_state == E_SoldierState.Fire )
			UpdateFireState();
	}
	
	void FixedUpdate()
	{
	}
	
	void OnCollisionEnter(Collision collision)
	{
		EasyUnitRPG unit = collision.gameObject.GetComponent< EasyUnitRPG >();
		if( unit != null && unit.m_unitType == UnitType.Player )
		{
			DieAction();
		}
	}
	void OnDrawGizmosSelected()
	{
		// Draws the same forward probe that UpdateTrackState tests for obstacles.
		Debug.DrawLine(m_viewTrans.position, m_viewTrans.position + m_viewTrans.forward * m_testDistance, Color.yellow);
	}
	void UpdateFireState()
	{
		// Firing stops once the target is gone, inactive, hidden or at or beyond fire range; the
		// comparison uses squared distances.
		if (m_targetTrans == null || !m_targetTrans.gameObject.activeSelf || !IfTargetInSight(m_targetTrans)
		    || (transform.position - m_targetTrans.position).sqrMagnitude >= m_fireRange * m_fireRange)
		{
			m_targetTrans = null;
			m_state = E_SoldierState.Idle;
			m_animator.Play("idle");
		}
	}
	void UpdateTrackState()
	{
		bool clearTarget = false;
		// Sight is rechecked only once per reaction interval; between checks the soldier keeps
		// moving toward its target.
		if (Time.time - m_lastReactionTime > m_reactionInterval)
		{
			m_lastReactionTime = Time.time;
			if (m_targetTrans != null && m_targetTrans.gameObject.activeSelf && !IfTargetInSight(m_targetTrans))
				clearTarget = true;
		}
		
		if (clearTarget)
		{
			m_targetTrans = null;
			m_state = E_SoldierState.Idle;
			m_animator.Play("idle");
		}
		
		if (m_targetTrans == null)
			return;
		Vector3 toTarget = (m_targetTrans.position - transform.position);
		// Zeroing y limits the turn to yaw, so the soldier stays upright when the target is higher
		// or lower.
		toTarget.y = 0;
		transform.rotation = Quaternion.LookRotation(toTarget);
		
		m_lastPos = transform.position;
		transform.Translate(0, 0, m_speed * Time.deltaTime);
			
		RaycastHit hit;
		// Probes m_testDistance ahead of m_viewTrans with layer mask 4096. A hit undoes this
		// frame's step using m_lastPos and drops the target.
		if (Physics.Linecast(m_viewTrans.position, m_viewTrans.position + m_viewTrans.forward * m_testDistance, out hit, 4096))
		{
			transform.position = m_lastPos;
			m_state = E_SoldierState.Idle;
			m_animator.Play("idle");
			m_targetTrans = null;
			return;
		}
		m_animator.Play("run");
		// Compares squared distances, so with m_fireRange 10 a distance of 8 gives 64 < 100 and
		// firing starts.
		if ((transform.position - m_targetTrans.position).sqrMagnitude < m_fireRange * m_fireRange)
		{
			m_state = E_SoldierState.Fire;
			m_animator.Play("fire");
		}
	}

	Vector3 m_lastPos;
	void UpdateIdleState()
	{
		// With an interval of 0.5, the target search runs at most twice a second.
		if (Time.time - m_lastReactionTime < m_reactionInterval)
			return;
		m_lastReactionTime = Time.time;
		if (m_targetTrans == null)
		{
			EasyUnitRPG target = Singleton<EntityManagerRPG>.Instance.GetTarget( UnitType.Player );
			if (target != null)
			{
				if (IfTargetInSight(target.transform))
				{
					m_targetTrans = target.transform;
					m_state = E_SoldierState.Track;
				}
				else
				{
					m_targetTrans = null;
				}
			}
		}
	}
	
	bool IfTargetInSight(Transform targetTrans)
	{
		RaycastHit hit;
		// Aims one unit above the target's pivot. The target counts as seen only when the first
		// collider hit belongs to targetTrans itself, not to a child or a blocker.
		if (Physics.Linecast(m_viewTrans.position, targetTrans.position + new Vector3(0, 1, 0), out hit, GameContants.RaycastLayerMask))
		{
			if (hit.transform == targetTrans)
			{
				return true;
			}
		}
		return false;
	}
	
	void DieAction()
	{
		// Random.Range with ints excludes the upper bound, so any source can play; an empty array
		// throws.
		m_dieASource[Random.Range(0, m_dieASource.Length)].Play();
		m_animator.Play("die");
		// Disabling the script and collider stops state updates and new collisions during the 4
		// second wait before destruction.
		this.enabled = false;
		this.collider.enabled = false;
		Destroy(this.gameObject, 4f);
	}
	
	private void OnMsgDamage(object[] objs = null)
	{
		// Death comes only once m_hp drops below zero, so a soldier starting at 3 dies on the
		// fourth hit.
		m_hp--;
		if (m_hp < 0)
		{
			DieAction();
		}
	}

	public void ProcessMsg( int id, object[] objs = null )
	{
        m_msgHandler.ProcessMsg(id, objs);
	}

}
