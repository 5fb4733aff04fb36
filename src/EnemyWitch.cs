/*
 * Controls a mage enemy whose fireball-fan attack teleports it after each cast; as a boss it can
 * also use a ground-bomb attack. Both cases start on the fan. On each entry into the attack state,
 * a boss picks its next attack from a countdown. The held arrow object is hidden on death and
 * shown on any other state change.
 */
using UnityEngine;

public class EnemyWitch : EnemyCharacter
{
	[Header("Arrow")]
	public GameObject arrowRenderer;
	public float arrowSpeed;
	public float reloadSpeed;
	public int numArrow;
	public int spreadAngle;
	public ObjectPoolID arrowObjectID;

	[Header("Mage")]
	public ObjectPoolID deathEffect;
	public bool isBoss;
	//Kathus's Q
	public float kathusReload;
	public float kathusChargeTime;
	public int qTime;
	private int qTimeCount;

	[Header("Teleport")]
	public ObjectPoolID fx_teleportIn;
	public ObjectPoolID fx_teleportOut;

	private ICharacterState attackQ;
	private ICharacterState attackR;

	public override void InitializeStates()
	{
		moveState = new EnemyMoveState(this, movementSpeed, moveAnimationScale, attackRange);
		hitState = new CharacterHitState(this, hitTime);
		deathState = new CharacterDeathState(this, deathTime, score, exp, slowMotionTime, deathEffect);

		attackQ = new EnemyAttackKathusState(this, attackDamage, kathusChargeTime, kathusReload);
		attackR = new EnemyAttackWitchState(this, attackDamage, chargeTime, arrowSpeed, reloadSpeed, arrowObjectID, numArrow, spreadAngle, fx_teleportIn, fx_teleportOut);
		if(isBoss == false)
		{
			attackState = attackR;
		}
		else
		{
			attackState = attackR;
		}
	}

	public override void ChangeState(ICharacterState newState)
	{
		base.ChangeState(newState);
		if(currentState == attackState && isBoss == true)
		{
			SwitchAttack(newState);	
		}

		if(newState == deathState)
		{
			arrowRenderer.SetActive(false);
		}
		else
		{
			arrowRenderer.SetActive(true);
		}
	}

	private void SwitchAttack(ICharacterState newState)
	{
		if(qTimeCount <= 0)
		{
			attackState = attackR;
			// After the fan is chosen, the countdown is drawn from 1 up to qTime minus one, since
			// the integer Random.Range excludes its maximum; with qTime 4, one to three bomb
			// attacks follow before the next fan.
			qTimeCount = Random.Range(1, qTime);
		}
		else
		{
			attackState = attackQ;
			qTimeCount --;
		}
	}
}
