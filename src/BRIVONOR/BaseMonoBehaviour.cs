/*
 * Base class that caches its Transform and GameObject in Awake or on first access. The property
 * setters discard any assigned value.
 */
using UnityEngine;

namespace BRIVONOR
{
	public class BaseMonoBehaviour : MonoBehaviour
	{
		[HideInInspector]
		public Transform t_transform
		{
		  get {
		  	if (t == null) {
		  		t = transform;
		  	}
		    return t;
		  }
		  set { }
		}
		[HideInInspector]
		public GameObject t_gameObject
		{
		  get {
		  	if (g == null) {
		  		g = gameObject;
		  	}
		    return g;
		  }
		  set { }
		}

		Transform t;
		GameObject g;

		public virtual void Awake()
		{
			if (g == null) { g = gameObject; }
			if (t == null) { t = transform; }
		}
	}
}
