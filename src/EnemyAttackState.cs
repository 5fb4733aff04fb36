/*
 * Serves as the base enemy attack. With a nonzero charge time it plays the charge animation, keeps
 * the enemy facing the player and counts down. At zero it starts the attack a frame later; with a
 * zero charge time the attack starts as soon as the state is entered. Subclasses override
 * StartAttack and use isReadyToAttack to run their attack phase.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackState : CharacterAttackState
{
	public EnemyAttackState(BaseCharacter character, int damage, float chargeTime) : base(character, damage)
	{
		this.chargeTime = chargeTime;
		character_collider = character.GetBoxCollider();
	}

	protected static int animID_charge = Animator.StringToHash("Charge");

	protected float chargeTime;
	protected float chargeCD;
	protected bool isReadyToAttack;
	private Collider character_collider;
	public override void OnStartState()
	{
		// A zero charge time skips the charge animation; OnEndState and StartAttack test the same
		// condition, so they reset the charge trigger only when it was set.
		if(chargeTime != 0)
		{
			baseCharacter.GetAnimator().SetTrigger(animID_charge);

			chargeCD = chargeTime;
			isReadyToAttack = false;
		}
		else
		{
			StartAttack();
		}
	}

	public override void OnUpdateState()
	{
		if(!isReadyToAttack)
		{
			character_transform.LookAt(MainCharacter.GetPlayerPosition());
			chargeCD -= Time.deltaTime;
			if(chargeCD <= 0)
			{
				baseCharacter.StartCoroutine(IEStartAttack());
			}
		}
	}

	public override void OnEndState()
	{
		baseCharacter.GetAnimator().ResetTrigger(animID_attack);
		if(chargeTime != 0)
			baseCharacter.GetAnimator().ResetTrigger(animID_charge);
	}

	public override void OnTriggerEnter(Collider other) { }

	protected IEnumerator IEStartAttack()
	{
		// The box collider is switched off and back on across the end of a frame before the attack
		// begins.
		character_collider.enabled = false;
		yield return new WaitForEndOfFrame();
		character_collider.enabled = true;
		StartAttack();
	}

	public virtual void StartAttack()
	{
		isReadyToAttack = true;
		if(chargeTime != 0)
		{
			baseCharacter.GetAnimator().ResetTrigger(animID_charge);
		}
		baseCharacter.GetAnimator().SetTrigger(animID_attack);
	}
}
