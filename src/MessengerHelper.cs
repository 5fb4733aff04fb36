/*
 * Keeps one object across scene loads that calls Messenger.Cleanup whenever a scene unloads,
 * without clearing its own singleton cache.
 */
using BRIVONOR;
using UnityEngine;

public sealed class MessengerHelper : Singleton<MessengerHelper>
{
	public override void Awake ()
	{
		base.Awake ();
		DontDestroyOnLoad (gameObject);
	}

	//===========================================
	public override void OnSceneUnloaded (UnityEngine.SceneManagement.Scene scene)
	{
		Messenger.Cleanup ();
	}
}
