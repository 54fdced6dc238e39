/*
 * Makes a tree fall once when something collides with it. Its colliders are disabled and a hitting
 * unit gets OnKnockTree. The tree is then moved under a spawned root that plays the fall
 * animation.
 */
using UnityEngine;

public class TreeFalling : CollisionObjControl
{
	private bool m_isTriggered;
	private Collider[] boxes;
	
	private void Awake()
	{
		boxes = GetComponents<Collider>();
		// Non-trigger colliders are needed for OnCollisionEnter to fire.
		for(int i = 0; i < boxes.Length; i++)
			boxes[i].isTrigger = false;
		m_isTriggered = false;
		m_msgHandler = new MsgHandler();
		m_msgHandler.RegisterAction( ( int )MsgID.Collision, MsgOnCollision );
	}
	
	private void MsgOnCollision(object[] objs)
	{
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		if( m_isTriggered )
		{
			return;
		}
		m_isTriggered = true;

		for(int i = 0; i < boxes.Length; i++)
		{
			boxes[ i ].enabled = false;
		}

		EasyUnitRPG unit = collision.gameObject.GetComponent< EasyUnitRPG >();
		if( unit != null )
		{
			unit.OnKnockTree();
		}

		//to play another animation 
		Vector3 heading = (this.transform.position - collision.transform.position);
		// Heading points from the hitter to the tree on the ground plane, so a hit from (0,0,0) on
		// a tree at (5,0,0) turns the root toward +x.
		heading.y = 0;

		GameObject go = GameObject.Instantiate(Resources.Load("Props/TreeFallingRoot"), this.transform.position, Quaternion.LookRotation(heading)) as GameObject;
		// The tree then follows the animated first child of the spawned root.
		this.transform.parent = go.transform.GetChild(0);
		go.transform.GetChild(0).animation.Play("treeFalling");
	}
}
