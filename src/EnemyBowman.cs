/*
 * Keeps the standard move, hit and death states, but replaces the melee attack with a bow attack
 * built from these arrow settings.
 */
using UnityEngine;

public class EnemyBowman : EnemyCharacter
{
	[Header("Arrow")]
	public GameObject arrowRenderer;
	public float arrowSpeed;
	public float reloadSpeed;
	public int numArrow;
	public int spreadAngle;
	public ObjectPoolID arrowObjectID;

	public override void InitializeStates()
	{
		base.InitializeStates();
		attackState = new EnemyAttackBowState(this, attackDamage, chargeTime, arrowSpeed, reloadSpeed, arrowObjectID, numArrow, spreadAngle);
	}
}
