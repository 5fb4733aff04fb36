/*
 * Runs an attack that fires the Attack2 animation trigger and drops a ground bomb at the player's
 * current position. It then waits the reload time and returns to the move state.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackKathusState : EnemyAttackState
{
	public EnemyAttackKathusState(BaseCharacter character, int damage, float chargeTime, float reloadTime) : base(character, damage, chargeTime)
	{
		this.reloadTime = reloadTime;
		// The field initializer has already run, so this swap is in place before any StartAttack,
		// and the base start fires Attack2.
		animID_attack = animID_attack2;
	}

	private float reloadTime;

	private int animID_attack2 = Animator.StringToHash("Attack2");
	public override void OnStartState()
	{
		base.OnStartState();
	}

	public override void StartAttack()
	{
		base.StartAttack();
		GroundBombScript qScript = PoolingHelper.SpawnObject(ObjectPoolID.Q_Kathus, MainCharacter.GetPlayerPosition()).GetComponent<GroundBombScript>();
		qScript.SetBomb(1, 3);

		baseCharacter.StartCoroutine(IEReload());
	}

	private IEnumerator IEReload()
	{
		yield return new WaitForSeconds(reloadTime);
		baseCharacter.ChangeState(baseCharacter.moveState); 
	}

	public override void OnEndState()
	{
		base.OnEndState();
		baseCharacter.GetAnimator().ResetTrigger(animID_attack2);
	}
}
