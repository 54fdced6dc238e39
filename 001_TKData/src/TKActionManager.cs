/*
 * Defers actions in three ways, run from an Update registered with UpdateDelegateManager. An
 * action can run once on the next update, after a delay in seconds, or on the first update in
 * which its predicate returns true. Delayed and checked actions run once and are then removed, and
 * Clear drops every pending action.
 */
using System;
using System.Collections.Generic;

public class TKActionManager : Singleton<TKActionManager>
{
	private List<Action> m_nextFrameActionList;

	private List<TKDelayAction> m_delayActionList;
	
	private List<TKDelayAction> m_delayClearList;

	private List<TKCheckAction> m_checkActionList;
	
	private List<TKCheckAction> m_checkClearList;

	public TKActionManager()
	{
		m_nextFrameActionList = new List<Action>();
		
		m_delayActionList = new List<TKDelayAction>();
		
		m_delayClearList = new List<TKDelayAction>();

		m_checkActionList = new List<TKCheckAction>();
		
		m_checkClearList = new List<TKCheckAction>();
	
		Singleton<UpdateDelegateManager>.Instance.RegisterUpdate( Update );
	}

	~TKActionManager()
	{
		Singleton<UpdateDelegateManager>.Instance.UnRegisterUpdate( Update );
	}

	public void Update()
	{
		// Count is read on each pass, so an action that queues another next-frame action has it
		// run in this same loop before the list is cleared.
		for( int i = 0; i < m_nextFrameActionList.Count; i++ )
		{
			m_nextFrameActionList[i].Invoke();
		}
		
		m_nextFrameActionList.Clear();

		for( int i = 0; i < m_delayActionList.Count; i++ )
		{
			if( m_delayActionList[i].TryExcute() )
			{
				// Finished entries are collected and removed after the loop, so removal never
				// shifts indices mid-walk.
				m_delayClearList.Add( m_delayActionList[i] );
			}
		}

		for( int i = 0; i < m_delayClearList.Count; i++ )
		{
			m_delayActionList.Remove( m_delayClearList[i] );
		}

		for( int i = 0; i < m_checkActionList.Count; i++ )
		{
			if( m_checkActionList[i].TryExcute() )
			{
				m_checkClearList.Add( m_checkActionList[i] );
			}
		}
		
		for( int i = 0; i < m_checkClearList.Count; i++ )
		{
			m_checkActionList.Remove( m_checkClearList[i] );
		}

		// The clear lists are emptied only here, so every frame starts with them empty.
		m_delayClearList.Clear();
		m_checkClearList.Clear();
	}
	
	public void AddAction( Action act )
	{
		lock( m_nextFrameActionList )
		{
			m_nextFrameActionList.Add( act );
		}
	}

	public void AddAction( Action act, float delay )
	{
		m_delayActionList.Add( new TKDelayAction( act, delay ) );
	}

	public void AddAction( Action act, Func<bool> testFunc )
	{
		m_checkActionList.Add( new TKCheckAction( testFunc, act ) );
	}

	public void Clear()
	{
		m_nextFrameActionList.Clear();
		m_delayActionList.Clear();
		m_checkActionList.Clear();
	}
}

public class TKDelayAction
{
	private Action m_act;
	private float m_timeToExcute;

	public TKDelayAction( Action act, float delay )
	{
		m_act = act;
		// A 2 second delay added at time 10 becomes due at 12.
		m_timeToExcute = UnityEngine.Time.time + delay;
	}

	public bool TryExcute()
	{
		// The test is strictly greater, so even a zero delay waits until Time.time has advanced
		// past the time it was added.
		if( UnityEngine.Time.time > m_timeToExcute )
		{
			m_act.Invoke();
			return true;
		}

		return false;
	}
}

public class TKCheckAction
{
	private Func<bool> m_testFunc;
	private Action m_act;

	public TKCheckAction( Func<bool> testFunc, Action act )
	{
		m_testFunc = testFunc;
		m_act = act;
	}

	public bool TryExcute()
	{
		// The predicate is polled every update until it first returns true, and the action then
		// runs once.
		if( m_testFunc.Invoke() )
		{
			m_act.Invoke();
			return true;
		}
		
		return false;
	}
}
