/*
 * Controls a boss that alternates between a dash attack and a bow attack. Each attack has its own
 * move state, which hands over at the dash range or the ranged range. On each entry into its
 * current attack state, the boss swaps the attack and move states for next time, so the pattern
 * runs dash, ranged, dash and so on.
 */
using UnityEngine;

public class EnemyBoss : EnemyCharacter
{
	[Header("Melee attack")]
	public ObjectPoolID dashFX;
	public ObjectPoolID endDashFX;
	public float dashSpeed;
	public float dashRange;

	[Header("Ranged attack")]
	public float rangedRange;
	public float arrowSpeed;
	public float reloadTime;
	public int numArrow;
	public int spreadAngle;
	public ObjectPoolID arrowPoolID;

	private int animID_attackMelee = Animator.StringToHash("MeleeAttack");
	private ICharacterState dashAttackState;
	private ICharacterState rangedAttackState;
	private ICharacterState meleeMoveState;
	private ICharacterState rangedMoveState;

	public override void InitializeStates()
	{
		dashAttackState = new EnemyAttackDashState(this, attackDamage, chargeTime, dashRange, dashSpeed, dashFX, endDashFX, animID_attackMelee);
		rangedAttackState = new EnemyAttackBowState(this, attackDamage, chargeTime, arrowSpeed, reloadTime, arrowPoolID, numArrow, spreadAngle);
		// The two move states differ only in the distance at which they hand over to the attack.
		meleeMoveState = new EnemyMoveState(this, movementSpeed, moveAnimationScale, dashRange);
		rangedMoveState = new EnemyMoveState(this, movementSpeed, moveAnimationScale, rangedRange);

		moveState = meleeMoveState;
		attackState = dashAttackState;
		hitState = new CharacterHitState(this, hitTime);
		deathState = new CharacterDeathState(this, deathTime, score, exp, slowMotionTime, fx_die);
	}

	public override void ChangeState(ICharacterState newState)
	{
		base.ChangeState(newState);
		// The check follows the base change, so the swap only affects which states are used next,
		// not the one now running.
		if(currentState == attackState)
		{
			SwitchAttack(newState);
		}
	}

	private void SwitchAttack(ICharacterState newState)
	{
		if(currentState == dashAttackState)
		{
			attackState = rangedAttackState;
			moveState = rangedMoveState;
		}
		else
		{
			attackState = dashAttackState;
			moveState = meleeMoveState;
		}
	}
}
