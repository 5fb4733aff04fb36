/*
 * Wraps one AudioSource as a pooled audio object. Awake adds the source and subscribes to
 * ChangeAudioVolume. SetAudioClip configures the source and stores the base volume that fades use
 * as their end point. Playback methods deactivate the GameObject when a non-looping clip ends or a
 * fade-out completes, which is how AudioManager sees the object as free again.
 */
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;
using UnityEngine;

public class AudioScript : BaseMonoBehaviour
{
	[HideInInspector]
	public AudioSource audioSource;
	[HideInInspector]
	public AudioType audioType;
	private float volume;

	//===========================================
	public override void Awake()
	{	
		base.Awake ();
		audioSource				= t_gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake	= false;

		// Listens so that mute changes reach sources that are already playing.
		Messenger.AddListener(GameEvent.ChangeAudioVolume, OnChangeVolume);
	}

	void OnChangeVolume()
	{
		if (audioSource == null) {
			return;
		}

		// Only mute is applied here, driven by the flag for this type. Types other than Sound and
		// Music are left unchanged.
		switch (audioType) {
			case AudioType.Sound:
				if (AudioManager.isMuteSound) {
					audioSource.mute	= true;
				} else {
					audioSource.mute	= false;
				}
				break;

			case AudioType.Music:
				if (AudioManager.isMuteMusic) {
					audioSource.mute	= true;
				} else {
					audioSource.mute	= false;
				}
				break;
		}
	}


	//===========================================
	public void SetAudioClip(AudioClip clip, AudioType type, bool isLoop, float volume)
	{
		audioSource.clip 	= clip;
		audioType			= type;
		audioSource.loop 	= isLoop;
		audioSource.volume 	= volume;
		this.volume  		=  volume;
		// Applies the current mute state at once, so an object created after a mute change does
		// not wait for the next broadcast.
		OnChangeVolume();
	}

	//===========================================
	public void Play()
	{
		audioSource.Play();
		if (!audioSource.loop) {
			// Deactivating after clip.length seconds returns the object to the pool. Deactivating
			// it earlier also ends this coroutine.
			StartCoroutine(IEDeactiveAudioObject(audioSource.clip.length));
		}
	}
	 
	public void Stop()
	{
		audioSource.Stop();
		t_gameObject.SetActive(false);
	}
	
	public bool isPlaying()
	{
		return audioSource.isPlaying;
	}

	public void FadeIn(float duration)
	{
		// Cancels a running fade-out or deactivation timer, so an earlier fade-out does not later
		// switch the object off.
		StopAllCoroutines();
		audioSource.Play();

		StartCoroutine(IEFadeIn(duration));
		if (!audioSource.loop) {
			StartCoroutine(IEDeactiveAudioObject(audioSource.clip.length));
		}
	}

	public void FadeOut(float duration)
	{
		StopAllCoroutines();
		StartCoroutine(IEFadeOut(duration));
	}

	IEnumerator IEFadeOut(float duration)
	{
		float elapsedTime = 0;
		while (elapsedTime < duration) {
			elapsedTime += Time.deltaTime;
			// Fades from the stored base volume, not the current one. For example, volume 0.8 and
			// duration 2 give 0.4 after one second. With duration 0 the loop is skipped and the
			// object deactivates at once.
			audioSource.volume = Mathf.Lerp(volume, 0, elapsedTime/duration);
			yield return 0;
		}
		t_gameObject.SetActive(false);
	}

	IEnumerator IEFadeIn(float duration)
	{
		float elapsedTime = 0;
		while (elapsedTime < duration) {
			elapsedTime += Time.deltaTime;
			// Mathf.Lerp clamps its factor, so the last frame, whose elapsed time passes duration,
			// sets exactly the base volume.
			audioSource.volume = Mathf.Lerp(0, volume, elapsedTime/duration);
			yield return 0;
		}
	}

	IEnumerator IEDeactiveAudioObject(float time)
	{
		yield return new WaitForSeconds(time);
		t_gameObject.SetActive(false);
	}
}
