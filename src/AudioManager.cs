/*
 * Pools AudioScript objects per AudioID and hands them out for playback. Awake builds one list per
 * gameAudios entry, with that entry's amount of pre-created, inactive children. It then starts
 * background music once per run through the static isBGMusicOn flag. An object's active state is
 * the pool's only bookkeeping: inactive means free, and active means playing or fading.
 * AudioScript deactivates itself when a non-looping clip ends or a fade-out finishes. When every
 * object is busy, a request adds a new object to the list. AudioScript reads the static mute flags
 * when it applies mute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIVONOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;

public class AudioManager : Singleton<AudioManager>
{
	/// <summary>
	/// Static, so the values outlive scene changes and apply to every manager. AudioHelper's
	/// setters write them before broadcasting ChangeAudioVolume.
	/// </summary>
	public static float 	soundVolume	= 1;
	public static float 	musicVolume	= 1;
	public static bool isMuteSound	= false;
	public static bool isMuteMusic	= false;

	/// <summary>
	/// Static so that a later AudioManager's Awake sees the music as already started and does not
	/// start a second track.
	/// </summary>
	[System.NonSerialized]
	public static bool 	isBGMusicOn		= false;
	
	//===========================================
	[System.Serializable]
	public class GameAudio
	{
		public AudioClip clip;
		public AudioID id;
		public AudioType type;
		public bool isLoop;
		[Range(0, 1)]
		public float volume;
		public int amount = 1;
	}
	//===========================================
	public GameAudio[] gameAudios;
	/// <summary>
	/// Maps each configured id to its pooled scripts. An id missing from gameAudios has no key, so
	/// a lookup for it throws KeyNotFoundException.
	/// </summary>
	private Dictionary<AudioID, List<AudioScript>> mainAudioPool = new Dictionary<AudioID, List<AudioScript>>();

	// Use this for initialization
	public override void Awake()
	{
		base.Awake();
		
		// Create audio list
		CreateListAudio();
		Messenger.MarkAsPermanent(GameEvent.ChangeAudioVolume);
		
		// Play background music
		if (!isBGMusicOn) {
			PlayAudio(AudioID.BGMusic);
			isBGMusicOn = true;
		}
	}
	


	//===========================================
	public override void OnSceneUnloaded(Scene scene)
	{}

	//============================================
	public void CreateListAudio()
	{
		//check gameAudios
		for(int i = 0; i < gameAudios.Length; i++) {
			// Only warns. The entry is still pooled below, so a null clip still yields objects,
			// and amount 0 yields an empty list.
			if (gameAudios[i].clip == null || gameAudios[i].amount == 0) {
				Debug.LogWarning("WARNING, AudioManager, gameAudios at : " + i + " : cannot create because audioClip hasn't been assigned or amount = 0 !!", this);
			}
		}
		
		//create List
		for (int i = 0; i < gameAudios.Length; i++) {
			List<AudioScript> audioList 	= new List<AudioScript>();
			GameAudio tempGA	= gameAudios[i];
			for (int j = 0; j < tempGA.amount; j ++) {
				AudioScript tempAudio	= CreateAudioObject(j, tempGA);
				tempAudio.t_gameObject.SetActive(false);
				audioList.Add(tempAudio);
			}
			// Dictionary.Add throws ArgumentException if two entries share an id, so each id must
			// appear only once in gameAudios.
			mainAudioPool.Add(tempGA.id, audioList);
		}
	}

	//============================================
	private AudioScript CreateAudioObject(int i, GameAudio tempGA)
	{
		GameObject go		= new GameObject("Audio_" + tempGA.id + "_" + i);
		// Parenting under the manager keeps pooled objects in its hierarchy, so they are destroyed
		// along with it.
		go.transform.parent	= t_transform;
		AudioScript tempAS	= go.AddComponent<AudioScript>();
		tempAS.SetAudioClip(tempGA.clip, tempGA.type, tempGA.isLoop, tempGA.volume);
		return tempAS;
	}
	//============================================
	private AudioScript CreateAudioObject(int i, AudioScript audioScript)
	{
		// Copies the clip, loop and volume of an existing pooled script. The name uses the audio
		// type, not the id, e.g. Audio_Sound_3.
		GameObject go		= new GameObject("Audio_" + audioScript.audioType + "_" + i);
		go.transform.parent	= t_transform;
		AudioScript tempAS	= go.AddComponent<AudioScript>();
		tempAS.SetAudioClip(audioScript.audioSource.clip, audioScript.audioType,
			audioScript.audioSource.loop, audioScript.audioSource.volume);
		
		return tempAS;
	}

	//============================================
	public AudioScript PlayAudio(AudioID audioID)
	{
		// Returns a free object that is already activated. For non-looping clips, Play then
		// schedules deactivation after the clip length, which frees the object again.
		AudioScript theAudio = GetAvailableAudio(audioID);
		if (theAudio == null) {
			Debug.LogWarning("AudioManager, Cannot play audio because it's null", this);
			return null;
		}

		// Play audio 
		theAudio.Play();

		return theAudio;
	}

	public void StopAudio(AudioID audioID, bool isAll)
	{
		List<AudioScript> audioList = GetPlayingAudio(audioID, isAll);

		for (int i = 0; i < audioList.Count; i++) {
			AudioScript theAudio = audioList[i];
			// Deactivating the object stops its AudioSource and any running fade or timer
			// coroutine, returning it to the pool at once. With isAll false, only the first
			// playing object stops.
			theAudio.t_gameObject.SetActive(false);
		}
	}

	public AudioScript FadeAudioIn(AudioID audioID, float time)
	{
		AudioScript theAudio = GetAvailableAudio(audioID);
		if (theAudio == null) {
			Debug.LogWarning("AudioManager, Cannot use audio because it's null", this);
			return null;
		}
		
		// FadeIn starts playback at rising volume. A looping clip stays active until it is stopped
		// or faded out.
		theAudio.FadeIn(time);
		return theAudio;
	}

	public void FadeAudioOut(AudioID audioID, float time, bool isAll)
	{
		List<AudioScript> audioList = GetPlayingAudio(audioID, isAll);
		for (int i = 0; i < audioList.Count; i++) {
			AudioScript theAudio = audioList[i];
			// Each script fades from its configured volume to zero and deactivates itself when
			// done.
			theAudio.FadeOut(time);
		}
	}

	public void StopAllSound()
	{
		// Flattens every pool. Music entries are skipped, so background music keeps playing.
		IEnumerable<AudioScript> tempAudioList = mainAudioPool.SelectMany(x => x.Value);
		foreach (AudioScript AS in tempAudioList) {
			if (AS.audioType == AudioType.Sound)
				AS.Stop();
		}
	}

	//=======================================================
	//				PRIVATE METHODS
	//=======================================================
	private AudioScript GetAvailableAudio(AudioID audioID)
	{
		List<AudioScript> audioList = mainAudioPool[audioID];
		
		for (int i = 0; i < audioList.Count; i++) {
			// An inactive object counts as free. Example: with amount 2 and both objects busy, the
			// loop falls through, and a third object is cloned from entry 0 at index 2. It is
			// added to the list, so the pool stays larger from then on.
			if (!audioList[i].t_gameObject.activeInHierarchy) {
				audioList[i].t_gameObject.SetActive(true);
				return audioList[i];
			}
		}

		// Create new object
		if (audioList.Count > 0 && audioList[0] != null) {
			AudioScript audioScript = CreateAudioObject(audioList.Count, audioList[0]);
			audioScript.t_gameObject.SetActive(true);
			audioList.Add(audioScript);
			return audioScript;
		}

		// In case of there is no audio in poolList, find it in the fisrt time
		for (int i = 0; i < gameAudios.Length; i++) {
			// Reached only for an empty list, i.e. an entry configured with amount 0. Builds the
			// first object from the matching gameAudios entry.
			if (gameAudios[i].id == audioID) {
				AudioScript audioScript = CreateAudioObject(audioList.Count, gameAudios[i]);
				audioScript.t_gameObject.SetActive(true);
				audioList.Add(audioScript);
				return audioScript;
			}
		}

		// can't found that type
		Debug.LogWarning("AudioManager, Cannot find that sound type", this);
		return null;

	}

	private List<AudioScript> GetPlayingAudio(AudioID audioID, bool isAll)
	{
		List<AudioScript> audioList 	= mainAudioPool[audioID];
		List<AudioScript> resultList	= new List<AudioScript>();
		
		for (int i = 0; i < audioList.Count; i++) {
			// Active objects are the ones in use. With isAll false the loop stops at the first
			// one, so the result holds at most one script.
			if (audioList[i].t_gameObject.activeInHierarchy) {
				resultList.Add(audioList[i]);
				if (!isAll)
					break;
			}
		}

		return resultList;
	}
}
