/*
 * Maps four tank sound kinds to the AudioSource on child objects named Fire, Explosion, AP and
 * Ricochet, and plays or stops them by enum.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankSFX : MonoBehaviour {

	Dictionary<int, AudioSource> m_tankAudioSourceDic;
	
	void Awake()
	{
		m_tankAudioSourceDic = new Dictionary<int, AudioSource> ();
		// Each named child must exist under this transform; a missing one throws when its audio is
		// read.
		Transform t = QuickTool.FindChildRecursively (transform, "Fire");
		m_tankAudioSourceDic.Add ((int)E_TankSFX.Fire, t.audio );
		t = QuickTool.FindChildRecursively (transform, "Explosion");
		m_tankAudioSourceDic.Add ((int)E_TankSFX.Explosion, t.audio );
		t = QuickTool.FindChildRecursively (transform, "AP");
		m_tankAudioSourceDic.Add ((int)E_TankSFX.AP, t.audio );
		t = QuickTool.FindChildRecursively (transform, "Ricochet");
		m_tankAudioSourceDic.Add ((int)E_TankSFX.Ricochet, t.audio );
	}

	public void PlayOneShot(E_TankSFX audioEnum)
	{
		// Enum values other than the four added in Awake throw KeyNotFoundException.
		AudioSource aSource = m_tankAudioSourceDic [(int)audioEnum];
		// PlayOneShot lets repeated plays of the source's own clip overlap.
		aSource.PlayOneShot (aSource.clip);
	}

	public void Stop(E_TankSFX audioEnum)
	{
		AudioSource aSource = m_tankAudioSourceDic [(int)audioEnum];
		aSource.Stop();
	}
}
