using System;
using System.Collections.Generic;
using UnityEngine;

public class TKTimerManager : Singleton<TKTimerManager> 
{
	private List<TKTimer> m_timeList;

	public TKTimerManager()
	{
		m_timeList = new List<TKTimer>();
		Singleton<UpdateDelegateManager>.Instance.RegisterUpdate( Update );
	}
	~TKTimerManager()
	{
		Singleton<UpdateDelegateManager>.Instance.UnRegisterUpdate( Update );
	}
	
	public void Update()
	{
		// Every registered timer is ticked each frame in registration order, from a copy, so a
		// timer that stops itself here does not make the next one miss its tick.
		TKTimer[] timers = m_timeList.ToArray();
		for( int i = 0; i < timers.Length; i++ )
		{
			timers[i].UpdateTimer();
		}
	}

	public void RegisterTimer( TKTimer timer )
	{
		// A timer is registered at most once; duplicates are logged and ignored.
		if( m_timeList.Contains( timer ) )
		{
			LogManager.LogError( "Timer Already Registered" );
			return;
		}
		m_timeList.Add( timer );
	}

	public void UnregisterTimer( TKTimer timer )
	{
		if( m_timeList.Contains( timer ) )
		{
			m_timeList.Remove( timer );
		}
	}

	public void ClearAllTimer()
	{
		m_timeList.Clear();
	}
}
