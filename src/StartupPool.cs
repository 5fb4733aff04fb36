/*
 * Inspector entry for one startup pool: its id, instance count and prefab.
 */
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class StartupPool
{
	public ObjectPoolID id;
	public int amount;
	public GameObject prefab;
}
