/*
 * Runs a charge-then-explode enemy attack. While the enemy charges, its own copy of the flash
 * material pulses its emission through a fade, return and pause cycle, and a circle sprite shows
 * the blast area. When the charge runs out, the base coroutine calls StartAttack. StartAttack hits
 * the player if in range and spawns the explosion effect. After the explode time, the enemy enters
 * its death state and is deactivated. On leaving the state, the collider is re-enabled, the circle
 * is hidden and the normal material is restored.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackExplodeState : EnemyAttackState
{
	public EnemyAttackExplodeState(BaseCharacter character, int damage, float chargeTime, float explodeRange, float explodeTime, Material flashMaterial, Material normalMaterial, SpriteRenderer sprCircle) : base(character, damage, chargeTime)
	{
		// The range is enlarged by half again, and this value drives both the circle's size and
		// the hit test; a range of 2 becomes 3.
		this.explodeRange = explodeRange * 1.5f;
		this.explodeTime = explodeTime;

		character_renderer = character.t_rendererObj.GetComponent<Renderer>();
		// Each enemy flashes its own copy, so the shared asset and the other enemies are untouched.
		this.flashMaterial = new Material(flashMaterial);
		this.normalMaterial = normalMaterial;
		this.sprCircle = sprCircle;
	}
	private int shaderID_emissive = Shader.PropertyToID("_Emission");

	private ExplodeState currentState;
	private float flashProgress;
	private float flashRateCD;

	private float flashRate = 0.05f;
	private float flashInTime = 0.07f;
	private float flashOutTime = 0.07f;

	private float explodeRange;
	private float explodeTime;
	private Renderer character_renderer;
	private Material flashMaterial;
	private Material normalMaterial;
	private SpriteRenderer sprCircle;

	public override void OnStartState()
	{
		base.OnStartState();
		character_renderer.material = flashMaterial;
		currentState = ExplodeState.FlashIn;

		// The scale is the diameter, twice the enlarged range, so a stored range of 3 gives a
		// scale of 6.
		sprCircle.transform.localScale = Vector3.one * explodeRange * 2;
		sprCircle.gameObject.SetActive(true);
	}

	public override void OnUpdateState()
	{
		// Unlike the base update, this one does not turn the enemy toward the player while it
		// charges.
		if(!isReadyToAttack)
		{
			chargeCD -= Time.deltaTime;
			if(chargeCD <= 0)
			{
				baseCharacter.StartCoroutine(IEStartAttack());
			}
		}
		// The flash cycle runs only until StartAttack sets the ready flag.
		if(!isReadyToAttack)
		{
			switch (currentState)
			{
				case ExplodeState.FlashIn: FlashIn(); break;
				case ExplodeState.FlashOut: FlashOut(); break;
				case ExplodeState.FlashWait: FlashWait(); break;
			}
		}
	}

	public override void OnEndState()
	{
		baseCharacter.GetBoxCollider().enabled = true;

		sprCircle.gameObject.SetActive(false);
		character_renderer.material = normalMaterial;
		base.OnEndState();
	}

	private void FlashIn()
	{
		if(flashProgress < 1)
		{
			// With flashInTime 0.07, progress climbs from 0 to 1 in about 0.07 seconds and is
			// clamped to 1 on the next call.
			flashProgress += Time.deltaTime / flashInTime;
		}
		else
		{
			flashProgress = 1;
			currentState = ExplodeState.FlashOut;
		}
		// Emission is one minus progress, so progress 0 gives white, 0.5 gives mid grey and 1
		// gives black.
		float flashColor = 1 - flashProgress;
		character_renderer.sharedMaterial.SetColor(shaderID_emissive, new Color(flashColor, flashColor, flashColor, 1));
	}

	private void FlashOut()
	{
		if(flashProgress > 0)
		{
			flashProgress -= Time.deltaTime / flashOutTime;
		}
		else
		{
			flashProgress = 0;
			currentState = ExplodeState.FlashWait;
			// The pause before the next pulse starts from flashRate, 0.05 seconds.
			flashRateCD = flashRate;
		}
		float flashColor = 1 - flashProgress;
		character_renderer.sharedMaterial.SetColor(shaderID_emissive, new Color(flashColor, flashColor, flashColor, 1));
	}

	private void FlashWait()
	{
		if(flashRateCD > 0)
		{
			flashRateCD -= Time.deltaTime;	
		}
		else
		{
			currentState = ExplodeState.FlashIn;
		}
	}

	public override void StartAttack()
	{
		character_renderer.sharedMaterial.color = Color.white;
		AudioHelper.PlayAudio(AudioID.Explode_Big);
		sprCircle.gameObject.SetActive(false);
		base.StartAttack();
		// The player is hit only if within the enlarged range at the moment of the blast.
		if(Vector3.Distance(MainCharacter.GetPlayerPosition(), character_transform.position) <= explodeRange)
		{
			MainCharacter.instance.TrueHitObject(attackDamage);
		}
		PoolingHelper.SpawnObject(ObjectPoolID.FX_Explode, character_transform.position);
		baseCharacter.StartCoroutine(IEExplode());
	}

	public override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		// Any trigger contact switches off the enemy's box collider, and OnEndState switches it
		// back on.
		baseCharacter.GetBoxCollider().enabled = false;
	}

	/// <summary>
	/// After explodeTime, the enemy moves to its death state and then its object is deactivated.
	/// </summary>
	private IEnumerator IEExplode()
	{
		yield return new WaitForSeconds(explodeTime);
		baseCharacter.ChangeState(baseCharacter.deathState);
		baseCharacter.t_gameObject.SetActive(false);
	}

	private enum ExplodeState
	{
		FlashIn,
		FlashOut,
		FlashWait,
	}
}
