/*
 * Keeps pools of prefab instances keyed by ObjectPoolID. Awake builds each pool from startupPools,
 * with its objects created inactive. GetObject hands out the first inactive instance, activating
 * it, and instantiates a new one when all are in use, so pools only grow. GetEnemyObject also
 * returns an instance that is still active but whose BaseCharacter reports not alive. Active state
 * is the only record of use: an instance becomes reusable once it is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;
using UnityEngine;

public class PoolingSystem : Singleton<PoolingSystem>
{
	public StartupPool[] startupPools;
	/// <summary>
	/// Public and holding the live lists, so callers of GetListObjectByID see and change the same
	/// lists the pool uses.
	/// </summary>
	public Dictionary<ObjectPoolID, List<GameObject>> mainPools	= new Dictionary<ObjectPoolID, List<GameObject>>();

	public override void Awake()
	{
		base.Awake();
		mainPools.Clear();
		CreatePools();
	}

	void CreatePools()
	{
		// Create pool and put it into mainPools[]
		for (int i = 0; i < startupPools.Length; i ++) {
			//check if is valid object
			StartupPool sp = startupPools[i];
			// Invalid entries are only logged and get no key, so a later request for that id
			// throws KeyNotFoundException. A duplicate valid id makes Add throw.
			if (sp.id == ObjectPoolID.None || sp.prefab == null || sp.amount == 0) {
				Debug.Log("WARNING, ObjectPooler, StartpPools at : " + i  + " : cannot create because type = none or amount = 0 or prefab hasn't been assigned !!");
			}
			else {	//create pool
				List<GameObject> objList	= new List<GameObject>();
				mainPools.Add(startupPools[i].id, objList);
				for (int j = 0; j < sp.amount; j ++) {
					// Instances are created without a parent and named <id>_<j>; the third
					// instance of a pool is <id>_2.
					GameObject go 	= Instantiate(sp.prefab);
					go.SetActive(false);
					go.name			= startupPools[i].id.ToString() + "_" + j;
					objList.Add(go);
				}
			}
		}
	}

	//===========================================
	public GameObject GetEnemyObject(ObjectPoolID type)
	{
		List<GameObject> goList		= mainPools[type];

		//check valid
		if (type == ObjectPoolID.None || goList == null || goList.Count == 0) {
			Debug.Log("ERROR, ObjectPooler, cannot GetObject() !!");
			return null;
		}
		
		//find available object
		foreach (GameObject go in goList) {
			// Inactive instances are activated before return, while a dead enemy is returned still
			// active. Every active instance must carry a BaseCharacter, because its IsAlive is
			// read.
			if (!go.activeInHierarchy) {
				go.SetActive(true);
				return go;
			}
			else {
				// return enemy which is dead
				if (!go.GetComponent<BaseCharacter>().IsAlive()) {
					return go;
				}
			}
		}
		
		//if cannot find, create new object
		GameObject prefabGO	= null;
		// Takes the prefab of the first startupPools entry with this id.
		for (int i = 0; i < startupPools.Length; i ++) {
			if(startupPools[i].id == type) {
				prefabGO = startupPools[i].prefab;
				break;
			}
		}
		if (prefabGO == null) {
			Debug.Log("ERROR, ObjectPooler, CreatePool, cannot find prefab !!");
		}

		//instantiate object
		GameObject newGO	= Instantiate(prefabGO);
		newGO.SetActive(true);
		// Named by the count before adding, so a pool of 5 gets a sixth instance named <id>_5.
		newGO.name 			= type.ToString() + "_" + goList.Count;
		goList.Add(newGO);
		return newGO;
	}
	//===========================================
	public GameObject GetObject(ObjectPoolID type)
	{
		List<GameObject> goList		= mainPools[type];

		//check valid
		if (type == ObjectPoolID.None || goList == null || goList.Count == 0) {
			Debug.Log("ERROR, ObjectPooler, cannot GetObject() !!");
			return null;
		}
		
		//find available object
		foreach (GameObject go in goList) {
			// Returns the first inactive instance in list order, activated. Active instances are
			// treated as taken.
			if (!go.activeInHierarchy) {
				go.SetActive(true);
				return go;
			}
		}
		
		//if cannot find, create new object
		GameObject prefabGO	= null;
		for (int i = 0; i < startupPools.Length; i ++) {
			if(startupPools[i].id == type) {
				prefabGO = startupPools[i].prefab;
				break;
			}
		}
		if (prefabGO == null) {
			Debug.Log("ERROR, ObjectPooler, CreatePool, cannot find prefab !!");
		}

		//instantiate object
		GameObject newGO	= Instantiate(prefabGO);
		newGO.SetActive(true);
		newGO.name 			= type.ToString() + "_" + goList.Count;
		goList.Add(newGO);
		return newGO;
	}

	public List<GameObject> GetAliveObjects(ObjectPoolID[] poolsID)
	{
		List<GameObject> aliveObjList	= new List<GameObject>();
		for (int i = 0; i < poolsID.Length; i++) {
		    List<GameObject> goList		= mainPools[poolsID[i]];
		    foreach (GameObject go in goList) {
		    	// Active instances count as alive. Every id passed in must have a pool.
		    	if (go.activeInHierarchy) {
		    		aliveObjList.Add(go);
		    	}
		    }
		}
		
		return aliveObjList;
	}

	//===========================================
	public List<GameObject> GetListObjectByID(ObjectPoolID objID)
	{
		return mainPools[objID];
	}
	//===========================================
	//hack function for only editor
	void OnValidate () {
		//sort object by id
        // Runs in the editor when inspector values change, keeping entries ordered by id.
        System.Array.Sort(startupPools, new PoolingObjectSort());
	}
}

//===========================================
//hack class for only editor
public class PoolingObjectSort : IComparer<StartupPool>
{
       /// <summary>
       /// Both ids are enums, not strings, so CaseInsensitiveComparer falls back to the default
       /// comparison and orders them by underlying value.
       /// </summary>
       public int Compare(StartupPool x, StartupPool y){
               CaseInsensitiveComparer c = new CaseInsensitiveComparer ();
               return c.Compare (x.id, y.id);
       }
}
