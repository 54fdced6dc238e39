/*
 * Updates every registered timer on each update through UpdateDelegateManager, and lets a timer
 * remove itself while the list is walked.
 */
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
		// With [A, B, C], if A unregisters itself at i = 0, slot 0 now holds B. i steps back, so B
		// is updated next instead of skipped.
		for( int i = 0; i < m_timeList.Count; i++ )
		{
			TKTimer timer = m_timeList[i];
			timer.UpdateTimer();
			// A timer that stopped itself moved the next one into this slot.
			if( i < m_timeList.Count && m_timeList[i] != timer )
				i--;
		}
	}

	public void RegisterTimer( TKTimer timer )
	{
		// Duplicate registrations are rejected and logged, so each timer updates once per frame.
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
