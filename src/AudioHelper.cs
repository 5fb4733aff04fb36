/*
 * Static entry points for game audio. The four setters write AudioManager's static mute and volume
 * fields, then broadcast ChangeAudioVolume so that listening AudioScripts can react. The play,
 * fade and stop calls forward to the AudioManager singleton instance, which must exist in the
 * scene.
 */
using UnityEngine;

public static class AudioHelper
{
	//===========================================
	//             SETTING AUDIO
	//===========================================
	public static void SetMuteSound(bool isMute)
	{
		AudioManager.isMuteSound = isMute;
		Messenger.Broadcast(GameEvent.ChangeAudioVolume);
	}

	public static void SetMuteMusic(bool isMute)
	{
		AudioManager.isMuteMusic = isMute;
		Messenger.Broadcast(GameEvent.ChangeAudioVolume);
	}

	public static void SetSoundVolume(float volume)
	{
		AudioManager.soundVolume = volume;
		Messenger.Broadcast(GameEvent.ChangeAudioVolume);
	}

	public static void SetMusicVolume(float volume)
	{
		AudioManager.musicVolume = volume;
		Messenger.Broadcast(GameEvent.ChangeAudioVolume);
	}

	//===========================================
	//                PLAY AUDIO
	//===========================================
	public static AudioScript PlayAudio(AudioID audioID)
	{
		return AudioManager.instance.PlayAudio(audioID);
	}

	public static AudioScript FadeAudioIn(AudioID audioID, float time)
	{
		return AudioManager.instance.FadeAudioIn(audioID, time);
	}

	//===========================================
	//                END PLAY
	//===========================================
	public static void StopAudio(AudioID audioID, bool isAll)
	{
		AudioManager.instance.StopAudio(audioID, isAll);
	}

	public static void FadeAudioOut(AudioID audioID, float time, bool isAll)
	{
		AudioManager.instance.FadeAudioOut(audioID, time, isAll);
	}

	public static void PlayRandomAudio(params AudioID[] audios)
	{
		// Picks one id uniformly. Random.Range with int arguments excludes the upper bound, so
		// with three ids it returns 0, 1 or 2. Unlike PlayAudio, this does not return the played
		// script.
		AudioManager.instance.PlayAudio(audios[Random.Range(0, audios.Length)]);
	}
}
