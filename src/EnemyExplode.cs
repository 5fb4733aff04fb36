using UnityEngine;

public class EnemyExplode : EnemyCharacter
{
	public Material flashMaterial;
	public SpriteRenderer sprCircle;

	public override void InitializeStates()
	{
		base.InitializeStates();
		// The blast lingers for deathTime, and the normal material comes from the current shared
		// material.
		attackState = new EnemyAttackExplodeState(this, attackDamage, chargeTime, attackRange, deathTime, flashMaterial, t_renderer.sharedMaterial, sprCircle);
	}

	/// <summary>
	/// Does not call the base method, so health never changes; any damage starts the explosion
	/// instead.
	/// </summary>
	public override void ChangeHealth( int healthReceive )
	{
		if(currentState != attackState && healthReceive < 0)
		{
			ChangeState(attackState);
		}

		// If frozen, it shatters: it is hidden, reported dead where it stood and moved off the
		// field, with no blast.
		if(isFreezed)
		{
			PoolingHelper.SpawnObject(ObjectPoolID.FX_IceDeath, t_transform.position);
			OnFreeze(false);
			SetActiveCharacter(false);
			Messenger.Broadcast<Vector3>(GameEvent.Enemy_Die, t_transform.position);
			t_transform.position = Vector3.one * 100;
		}
	}
}
