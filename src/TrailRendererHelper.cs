/*
 * Clears a TrailRenderer on each enable by setting its time to 0 for one frame. It then restores
 * the time read in Awake, so the trail restarts empty.
 */
using UnityEngine;
using System.Collections;

public class TrailRendererHelper : MonoBehaviour {

	protected TrailRenderer mTrail;
	protected float mTime;

	void Awake()
	{
		mTrail = gameObject.GetComponent<TrailRenderer>();
		if(null == mTrail)
		{
			return;
		}
		mTime = mTrail.time;
	}
	
	void OnEnable()
	{
		if(null == mTrail)
		{
			return;
		}
		StartCoroutine(ResetTrails());
	}
	
	
	IEnumerator ResetTrails () 
	{
		mTrail.time = 0.0f;
		yield return new WaitForEndOfFrame();
		mTrail.time = mTime;
	}
}
