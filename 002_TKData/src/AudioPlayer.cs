/*
 * Wraps one AudioSource so it can be started at once or after a delay, and stopped, through a
 * shared interface.
 */
using UnityEngine;

public interface IAudioPlayer
{
	void Play();
	void Stop();
}

public class AudioPlayer : IAudioPlayer {
	public AudioSource AudioSourceHandler{get; set;}
	public float PlayDelay{get; set;}
	
	public void Play() {
		if(PlayDelay>0.0f)
			AudioSourceHandler.PlayDelayed(PlayDelay);
		else
			AudioSourceHandler.Play();
	}
	
	public void Stop() {
		AudioSourceHandler.Stop();
	}
}
