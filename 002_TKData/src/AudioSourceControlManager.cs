/*
 * Forwards Play, PlayMusic and Stop to the one control registered at the time, and ignores them
 * while no control is registered. Registering replaces any earlier control.
 */
using UnityEngine;

// 音乐管理器，统一管理声音播放
// 注意这个类会全局存在且全局只有一个，作为全局静态访问
public class AudioSourceControlManager : Singleton<AudioSourceControlManager>,IAudioSourceControl {

	IAudioSourceControl m_curAudioControl = null;

	// 注册控件
	public void RegisterControl(IAudioSourceControl ctl){
		m_curAudioControl = ctl;
	}

	// 没有播放器被使用了，置空
	public void UnRegisterControl(IAudioSourceControl ctl){
		if (m_curAudioControl == ctl)
			m_curAudioControl = null;
	}

	public void Play( string name, float delay=0.0f){
		if (m_curAudioControl!=null)
			m_curAudioControl.Play( name, delay);
	}

	public void PlayMusic(string name){
		if (m_curAudioControl!=null)
			m_curAudioControl.PlayMusic( name);
	}
	
	public void Stop(string name){
		if (m_curAudioControl!=null)
			m_curAudioControl.Stop( name);
	}
}
