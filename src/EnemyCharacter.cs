/*
 * Provides the base enemy. On Awake it caches its renderer and normal material, builds its states,
 * starts moving and subscribes to the global freeze and damage-all messages. Freezing stops its
 * animator, Update and trigger handling, swaps in the freeze material and attaches an ice object;
 * unfreezing undoes this and returns to the move state while health remains. Hits spawn a blood or
 * ice effect, and a frozen enemy that drops to zero health shatters and is deactivated.
 */
using UnityEngine;

public class EnemyCharacter : BaseCharacter, IHitableObject
{
	[Header("Materials")]
	public Material material_freeze;

	[Header("Movement")]
	public float movementSpeed;

	[Space]
	[Header("Get hit & die")]
	public float hitTime;
	public float deathTime;
	public float slowMotionTime;
	public ObjectPoolID fx_die;

	[Header("Charge")]
	[Space]
	public float chargeTime;

	[Space]
	[Header("Attack")]
	public float attackRange;
	public int attackDamage;
	public float attackTime;

	[Header("Score & Exp")]
	public int score;
	public int exp;

	protected bool isFreezed;
	protected Renderer t_renderer;
	private Material material_normal;
	protected GameObject freezeIceObj;

	public override void Awake()
	{
		base.Awake();
		t_renderer = t_rendererObj.GetComponent<Renderer>();
		// This is cached before any freeze so that unfreezing can restore the original material.
		material_normal = t_renderer.sharedMaterial;
		// States must exist before ChangeState(moveState); subclasses override InitializeStates to
		// put in their own.
		InitializeStates();
		ChangeState(moveState);
		Messenger.AddListener<bool>(GameEvent.FreezeAllEnemy, OnFreeze);
		Messenger.AddListener(GameEvent.DealDamageAllEnemy, OnBeDealtDamage);
	}

	public virtual void InitializeStates()
	{
		moveState = new EnemyMoveState(this, movementSpeed, moveAnimationScale, attackRange);
		hitState = new CharacterHitState(this, hitTime);
		deathState = new CharacterDeathState(this, deathTime, score, exp, slowMotionTime, fx_die);
		attackState = new EnemyAttackMeleeState(this, attackDamage, chargeTime, attackRange, attackTime);
	}

	protected void OnFreeze(bool isFreeze)
	{
		// Freezing is ignored by a disabled, inactive or already frozen enemy, while a freeze that
		// reaches a dead enemy takes the unfreeze path below.
		if(isFreeze == true)
		{
			if(this.enabled == false || t_gameObject.activeInHierarchy == false)
				return;
		}

		if(isFreeze && this.isFreezed)
			return;

		if(isFreeze == true && currentState != deathState)
		{
			this.isFreezed = true;
			t_animator.enabled = false;
			t_renderer.material = material_freeze;
			if(freezeIceObj == null)
			{
				freezeIceObj = PoolingHelper.SpawnObject(ObjectPoolID.FreezeIce, t_transform.position);
				freezeIceObj.transform.SetParent(t_transform);
			}
		}
		else
		{
			t_renderer.material = material_normal;
			this.isFreezed = false;
			t_animator.enabled = true;
			if(currentHealth > 0)
			{
				ReturnStateAfterHit();
			}

			if(freezeIceObj != null)
			{
				freezeIceObj.SetActive(false);
				freezeIceObj = null;
			}
		}
	}

	private void OnBeDealtDamage()
	{
		if(t_gameObject.activeInHierarchy == false)
			return;
		
		// Each damage-all message deals 1 through the normal hit path, so the death and
		// invulnerability checks still apply.
		HitObject(1);
	}

	public void OnTriggerEnter(Collider other)
	{
		if(isFreezed)
			return;
		
		currentState.OnTriggerEnter(other);
	}

	public override void Update()
	{
		if(isFreezed)
			return;
		base.Update();
	}

	public virtual bool HitObject(int damage)
	{
		// While dead or invulnerable, a hit spawns nothing, deals nothing and returns false.
		if(currentState != deathState && invulnerableCD <= 0)
		{
			Transform fx;
			if(isFreezed)
			{
				fx = PoolingHelper.SpawnObject(ObjectPoolID.FX_IceBreak).transform;
			}
			else
			{
				fx = PoolingHelper.SpawnObject(ObjectPoolID.FX_Blood).transform;
			}
			
			fx.position = t_transform.position + Vector3.up;
			fx.rotation = t_transform.rotation;
			ChangeHealth(-damage);
			
			// A frozen kill shatters: ice death effect, deactivation, then unfreezing, which skips
			// the move state because health is no longer positive.
			if(currentHealth <= 0 && isFreezed)
			{
				PoolingHelper.SpawnObject(ObjectPoolID.FX_IceDeath, t_transform.position);
				SetActiveCharacter(false);
				OnFreeze(false);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// This applies damage directly, without the death, invulnerability and freeze checks or the
	/// hit effects of HitObject.
	/// </summary>
	public void TrueHitObject(int damage) {
		ChangeHealth(-damage);
	}

	public override void ReturnStateAfterHit()
	{
		ChangeState(moveState);
	}
}
