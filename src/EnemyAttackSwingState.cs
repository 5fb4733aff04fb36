/*
 * Runs a swing attack. After the base charge, it spawns a swing effect parented to the enemy and
 * plays Attack2. For swingTime seconds it drags the enemy toward the player at swingMoveSpeed,
 * hitting the player on every frame they are within swingRange. When the timer goes below zero it
 * returns to the move state, and leaving the state hides the effect.
 */
using UnityEngine;

public class EnemyAttackSwingState : EnemyAttackState
{
	public EnemyAttackSwingState(BaseCharacter character, int damage, float charge, float swingRange, float swingTime, float swingMoveSpeed) : base(character, damage, charge)
	{
		this.swingRange = swingRange;
		this.swingTime = swingTime;
		this.swingMoveSpeed = swingMoveSpeed;
	}

	private int animID_attack2 = Animator.StringToHash("Attack2");
	private float swingRange;
	private float swingTime;
	private float swingMoveSpeed;

	private float swingTimeCD;
	private GameObject swingFX;

	public override void OnStartState()
	{
		base.OnStartState();
		swingTimeCD = swingTime;
	}

	public override void OnEndState()
	{
		base.OnEndState();
		if(swingFX != null)
		{
			swingFX.SetActive(false);
		}
	}

	public override void StartAttack()
	{
		// The base start is not called, so only Attack2 is triggered here.
		isReadyToAttack = true;
		if(chargeTime != 0)
		{
			baseCharacter.GetAnimator().ResetTrigger(animID_charge);
		}
		swingFX = PoolingHelper.SpawnObject(ObjectPoolID.FX_SwingAttack);
		// Zero local position under the enemy keeps the effect moving with it during the slide.
		swingFX.transform.SetParent(character_transform);
		swingFX.transform.localPosition = Vector3.zero;
		baseCharacter.GetAnimator().SetTrigger(animID_attack2);
	}

	public override void OnUpdateState()
	{
		base.OnUpdateState();
		if(isReadyToAttack)
		{
			swingTimeCD -= Time.deltaTime;
			character_transform.position = Vector3.MoveTowards(character_transform.position, MainCharacter.GetPlayerPosition(), swingMoveSpeed * Time.deltaTime);
			if(Vector3.Distance(character_transform.position, MainCharacter.GetPlayerPosition()) < swingRange)
			{
				// Damage is applied on every frame in range, not once per swing, so the total
				// grows with time spent close.
				MainCharacter.instance.TrueHitObject(attackDamage);
			}
			if(swingTimeCD < 0)
			{
				baseCharacter.ChangeState(baseCharacter.moveState);
			}
		}
	}
}
