/*
 * Controls a final boss that alternates between dash and swing attacks and, on a repeating timer,
 * summons enemies through the spawner. Summoned enemies are kept in a list that is pruned of dead
 * ones whenever it is counted, and that count caps how many can be alive at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBoss2 : EnemyCharacter
{
	[Header("Melee attack")]
	public ObjectPoolID dashFX;
	public ObjectPoolID endDashFX;
	public float dashSpeed;
	public float dashRange;

	[Header("Swing attack")]
	public float swingRange;
	public float swingTime;
	public float swingMoveSpeed;

	[Header("Summon Enemy")]
	public float summonRate;
	private float summonRateCD;
	public ObjectPoolID enemyID;
	public int numEnemeyEachSpawn;
	public int maxEnemySpawn;

	private List<BaseCharacter> listEnemySummoned = new List<BaseCharacter>();

	private ICharacterState dashAttackState;
	private ICharacterState swingAttackState;


	public override void Awake()
	{
		base.Awake();
		summonRateCD = summonRate;
	}

	public override void Update()
	{
		base.Update();
		// Frozen, it neither moves nor summons.
		if(isFreezed)
			return;
		// When the timer runs out it restarts, and up to numEnemeyEachSpawn enemies spawn,
		// stopping at maxEnemySpawn living summons; with 3 per wave, a cap of 5 and 4 alive, only
		// one is added.
		if(summonRateCD > 0)
		{
			summonRateCD -= Time.deltaTime;
		}
		else
		{
			summonRateCD = summonRate;

			// After death the timer still restarts, but no wave spawns.
			if(currentState == deathState)
				return;
			
			for(int i = 0; i < numEnemeyEachSpawn; i++)
			{
				if(NumCurrentEnemy() >= maxEnemySpawn)
					return;			
				
				listEnemySummoned.Add(EnemySpawner.instance.SpawnEnemy(enemyID));
			}
		}
	}

	public override void InitializeStates()
	{
		moveState = new EnemyMoveState(this, movementSpeed, moveAnimationScale, attackRange);
		hitState = new CharacterHitState(this, hitTime);
		deathState = new FinalBossDeathState(this, deathTime, score, exp, fx_die);
		dashAttackState = new EnemyAttackDashState(this, attackDamage, chargeTime, dashRange, dashSpeed, dashFX, endDashFX, 0);
		swingAttackState = new EnemyAttackSwingState(this, attackDamage, chargeTime, swingRange, swingTime, swingMoveSpeed);

		// The boss starts on the dash; ChangeState then flips between dash and swing each time the
		// attack state is entered.
		attackState = dashAttackState;
	}

	public override void ChangeState(ICharacterState newState)
	{
		base.ChangeState(newState);
		if(currentState == attackState)
		{
			SwitchAttack(newState);
		}
	}

	private void SwitchAttack(ICharacterState newState)
	{
		if(currentState == dashAttackState)
		{
			attackState = swingAttackState;
		}
		else
		{
			attackState = dashAttackState;
		}
	}

	private int NumCurrentEnemy()
	{
		int enemyCount = 0;
		for(int i = 0; i < listEnemySummoned.Count; i++)
		{
			// Dead entries are removed in place, and i steps back so the entry that slides into
			// this slot is still checked.
			if(listEnemySummoned[i].IsAlive() == false)
			{
				listEnemySummoned.RemoveAt(i);
				i --;
				continue;
			}
			enemyCount ++;
		}
		return enemyCount;
	}
}
