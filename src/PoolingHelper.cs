/*
 * Static shortcuts to the PoolingSystem singleton. They spawn pooled objects, optionally at a
 * position, fetch a pool's list, or spawn enemies that may reuse dead instances.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PoolingHelper
{
	public static GameObject SpawnObject(ObjectPoolID objectID)
	{
		return PoolingSystem.instance.GetObject(objectID);
	}
	
	public static GameObject SpawnObject(ObjectPoolID objectID, Vector3 position)
	{
		GameObject go = PoolingSystem.instance.GetObject(objectID);
		go.transform.position	= position;
		return go;
	}

	//===========================================
	public static List<GameObject> GetListObjectByID(ObjectPoolID objID)
	{
		return PoolingSystem.instance.GetListObjectByID(objID);
	}

	public static GameObject SpawnEnemy(ObjectPoolID enemyID)
	{
		return PoolingSystem.instance.GetEnemyObject(enemyID);
	}
}
