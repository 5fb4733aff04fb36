using UnityEngine;
using BRIVONOR;

/// <summary>
/// Drops items where an enemy dies; each entry of itemDrops rolls its own chance, so a coin with
/// chance 1 drops every time.
/// </summary>
public class ItemSpawner : Singleton<ItemSpawner>
{
	public ItemDrop[] itemDrops;
	public float dropForce;

	public override void Awake()
	{
		base.Awake();
		Messenger.AddListener<Vector3>(GameEvent.Enemy_Die, OnEnemyDie);
	}

	void OnEnemyDie(Vector3 deathPosition)
	{
		foreach (ItemDrop itemDrop in itemDrops)
		{
			if (ERandom.Bool(itemDrop.dropChance))
			{
				DropObject dropObject = PoolingHelper.SpawnObject(itemDrop.itemID, deathPosition).GetComponent<DropObject>();
				// Thrown upward and out in a random direction, with the same strength every time.
				Vector3 direction = new Vector3(Random.Range(-1f, 1f), 1f, Random.Range(-1f, 1f)).normalized;
				dropObject.InitializeDropObject(direction * dropForce);
			}
		}
	}

	/// <summary>
	/// Items whose upgrade is not bought never drop.
	/// </summary>
	public void RemoveItemSpawn(ObjectPoolID itemID)
	{
		for (int i = 0; i < itemDrops.Length; i++)
		{
			if (itemDrops[i].itemID == itemID)
			{
				itemDrops = itemDrops.RemoveElementAt(i);
				return;
			}
		}
	}
}
