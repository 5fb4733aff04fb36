/*
 * Pairs a pooled object ID with a drop chance, in a serializable form that Unity can store in
 * other objects' fields.
 */
using UnityEngine;

[System.Serializable]
public class ItemDrop {
	public ObjectPoolID itemID;
	public float dropChance;
}
