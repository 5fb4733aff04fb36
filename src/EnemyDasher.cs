/*
 * Replaces the melee attack with a dash attack, passing its attack range, dash speed and dash
 * effects.
 */
using UnityEngine;

public class EnemyDasher : EnemyCharacter
{
	public ObjectPoolID dashFX;
	public ObjectPoolID endDashFX;
	public float dashSpeed;

	public override void InitializeStates()
	{
		base.InitializeStates();
		attackState = new EnemyAttackDashState(this, attackDamage, chargeTime, attackRange, dashSpeed, dashFX, endDashFX, 0);
	}
}
