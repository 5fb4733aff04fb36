/*
 * Each frame moves the enemy toward the player and, once within attackRange, enters the owner's
 * attack state, read fresh each time so an owner can switch it between attacks.
 */
using UnityEngine;

public class EnemyMoveState : CharacterMoveState
{
	public float attackRange;

	public EnemyMoveState(BaseCharacter baseCharacter, float speed, float moveAnimationScale, float attackRange) : base(baseCharacter, speed, moveAnimationScale)
	{
		this.attackRange = attackRange;
	}

	public override void OnStartState()
	{
		base.OnStartState();
	}

	public override void OnUpdateState()
	{
		base.OnUpdateState();
		Move(MainCharacter.GetPlayerPosition());

		if(Vector3.Distance(character_transform.position, MainCharacter.GetPlayerPosition()) <= attackRange)
		{
			baseCharacter.ChangeState(baseCharacter.attackState);
		}
	}
}
