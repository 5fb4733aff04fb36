/*
 * Runs a melee attack: after the charge it plays the melee animation and runs an attack timer.
 * Part way through, it checks the player's distance once and deals damage if the player is within
 * reach. When the timer ends, it returns to the move state.
 */
using UnityEngine;

public class EnemyAttackMeleeState : EnemyAttackState
{
	public EnemyAttackMeleeState(BaseCharacter character, int damage, float chargeTime, float meleeRange, float attackTime) : base(character, damage, chargeTime)
	{
		this.meleeRange = meleeRange;
		this.attackTime = attackTime;
	}

	private static int animID_meleeAttack = Animator.StringToHash("MeleeAttack");

	private float meleeRange;
	private float attackTime;
	private float attackCD;
	private bool isAttacked;

	public override void OnStartState()
	{
		base.OnStartState();
		isAttacked = false;
		attackCD = attackTime;
	}

	public override void OnUpdateState()
	{
		base.OnUpdateState();
		if(isReadyToAttack)
		{
			if(attackCD > 0)
			{
				attackCD -= Time.deltaTime;
			}
			// Damage is tried once, when the timer drops below 60% of attackTime; with attackTime
			// 1 that is about 0.4 seconds in.
			if(attackCD < 0.6f * attackTime && isAttacked == false)
			{
				isAttacked = true;
				if(Vector3.Distance(character_transform.position, MainCharacter.GetPlayerPosition()) <= meleeRange)
				{
					MainCharacter.instance.HitObject(attackDamage);
				}
			}
			if(attackCD <= 0)
			{
				baseCharacter.ChangeState(baseCharacter.moveState);
			}
		}
	}

	public override void OnEndState()
	{
		base.OnEndState();
	}

	public override void StartAttack()
	{
		// This replaces the base start: no charge trigger is reset, and the melee trigger is set
		// in place of the generic attack trigger.
		isReadyToAttack = true;
		baseCharacter.GetAnimator().SetTrigger(animID_meleeAttack);
	}
}
