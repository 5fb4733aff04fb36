/*
 * Loads a scene behind a full-screen cover image. LoadScene starts an asynchronous load held back
 * from activation, then fades the cover in. Once the load is ready, it lets the scene activate and
 * fades the cover out again. The cover's alpha ends both fade loops, and the cover is hidden
 * whenever no transition is running.
 */
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SceneController : Singleton<SceneController> {

	[Header("Scene transition")]
	public float fadeInTime;
	public float fadeOutTime;
	public Image imgCover;

	AsyncOperation loadLevelAsync;

	public override void Awake()
	{
		base.Awake ();
	}

	// Use this for initialization
	void Start ()
	{
		imgCover.gameObject.SetActive (false);	
	}

	/// <summary>
	/// This empty override keeps the cached instance and the sceneUnloaded subscription that the
	/// base method would clear.
	/// </summary>
	public override void OnSceneUnloaded(Scene scene)
	{
		
	}

	public void LoadScene(int sceneIndex)
	{
		// Load scene
		loadLevelAsync = SceneManager.LoadSceneAsync (sceneIndex);
		// Holding activation lets the cover reach full opacity before the new scene appears.
		loadLevelAsync.allowSceneActivation = false;
		StartCoroutine (IEFadeInScene ());

	}

	// Fade in scene
	IEnumerator IEFadeInScene ()
	{
		imgCover.gameObject.SetActive (true);

		float fadeInProcess = 0;
		// Loops until alpha reaches 1, with each frame advancing the factor by
		// deltaTime/fadeInTime. For example, fadeInTime 0.5 at 60 frames per second takes about 30
		// frames.
		while (imgCover.color.a < 1) {
			
			// Alpha cover
			float alpha = Mathf.Lerp (0, 1, fadeInProcess);
			imgCover.color = new Color (imgCover.color.r, 
										imgCover.color.g, 
										imgCover.color.b, 
										alpha);

			fadeInProcess += Time.deltaTime / fadeInTime;
			yield return new WaitForEndOfFrame ();
		}

		// Wait until load progress reaches 0.9 ( completely loaded )
		while (loadLevelAsync.progress < 0.9f) {
			// With activation held, Unity reports progress no higher than 0.9, so 0.9 means
			// loading is done apart from activation.
			yield return new WaitForEndOfFrame ();
		}
		// Let new scene show
		loadLevelAsync.allowSceneActivation = true;

		// Show scene
		StartCoroutine (IEFadeOutScene ());
	}

	IEnumerator IEFadeOutScene ()
	{
		// Starts from factor 0, which is alpha 1, and steps by deltaTime/fadeOutTime until alpha
		// reaches 0.
		float fadeOutProcess = 0;
		while (imgCover.color.a > 0) {
			
			// Alpha cover
			float alpha = Mathf.Lerp (1, 0, fadeOutProcess);
			imgCover.color = new Color (imgCover.color.r, 
										imgCover.color.g, 
										imgCover.color.b, 
										alpha);

			fadeOutProcess += Time.deltaTime / fadeOutTime;
			yield return new WaitForEndOfFrame ();
		}

		imgCover.gameObject.SetActive (false);
	}
}
