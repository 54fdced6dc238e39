/*
 * Queues play and stop requests for AudioSources, found by GameObject name, and carries them out
 * on the next frame. Awake builds the name table from the inspector list and registers this
 * control with the global manager, which forwards its calls to the most recently registered
 * control. PlayMusic, Play and Stop only add to pending lists. Update first stops everything
 * pending, then starts each queued source that is not already playing. OnDestroy stops every
 * listed source and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IAudioSourceControl
{
    void PlayMusic(string name);
    void Play(string name, float delay=0.0f);
    void Stop(string name);
}

public class AudioSourceControl : MonoBehaviour,IAudioSourceControl {
	public string m_curMusic="";
	public List<AudioSource> m_audioSources=new List<AudioSource>();
	Dictionary<string,AudioSource> m_audioPlayers = new Dictionary<string,AudioSource>();
	
	List<AudioSource> m_stopList=new List<AudioSource>();
	List<AudioPlayer> m_playList=new List<AudioPlayer>();

	void Awake() {
		m_audioPlayers.Clear();
		for(int i = 0; i < m_audioSources.Count; i++) {
			// Dictionary.Add throws when two listed sources share a name, so the source names must
			// be unique.
			m_audioPlayers.Add(m_audioSources[i].name, m_audioSources[i]);
		}
		// 注册音乐实例
		Singleton<AudioSourceControlManager>.Instance.RegisterControl(this);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < m_stopList.Count; i++) {
			m_stopList [i].Stop ();
		}
		m_stopList.Clear ();
		for (int i = 0; i < m_playList.Count; i++) {
			// A source that is already playing is skipped, so a repeated request does not restart
			// it.
			if (!m_playList[i].AudioSourceHandler.isPlaying){
				m_playList[i].Play();
			}
		}
		m_playList.Clear ();
	}

	void OnDestroy() {
		for (int i = 0; i < m_audioSources.Count; i++) {
			m_audioSources[i].Stop();
		}
		// Clears the manager's control only while it is still this one.
		Singleton<AudioSourceControlManager>.Instance.UnRegisterControl (this);
	}

	public void PlayMusic(string name){
		if (m_curMusic!="")
			m_stopList.Add(m_audioPlayers[m_curMusic]);
		m_curMusic=name;
		AudioPlayer audioSourcePlayer = new AudioPlayer ();
		audioSourcePlayer.AudioSourceHandler = m_audioPlayers [m_curMusic];
		m_playList.Add (audioSourcePlayer);
	}
	
	public void Play(string name, float delay = 0.0f){
		AudioPlayer audioSourcePlayer = new AudioPlayer ();
		audioSourcePlayer.AudioSourceHandler = m_audioPlayers [name];
		audioSourcePlayer.PlayDelay = delay;
		m_playList.Add (audioSourcePlayer);
	}

	public void Stop(string name){
		m_stopList.Add (m_audioPlayers[name]);
	}
}
