/*
 * Handles the final boss's death: it clears enemies from the field, plays the death effect and
 * animation, halves the game speed and starts a screen flash whose callback leads to the game's
 * end. One second after that callback, the end-game message is sent, the boss is deactivated and
 * normal speed is restored. Score, exp and death messages go out unless the owner is the main
 * character.
 */
using UnityEngine;

public class FinalBossDeathState : ICharacterState
{
	public FinalBossDeathState(BaseCharacter character, float deathTime, int score, int exp, ObjectPoolID deathEffect)
	{
		baseCharacter = character;
		this.deathTime = deathTime;
		this.score = score;
		this.exp = exp;
		this.deathEffect = deathEffect;
	}

	private static int animID_Death = Animator.StringToHash("Death");
	protected BaseCharacter baseCharacter;

	private float deathTime;
	private int score;
	private int exp;

	private ObjectPoolID deathEffect;

	public void OnStartState()
	{
		EnemySpawner.instance.ClearEnemyInField();
		PoolingHelper.SpawnObject(deathEffect, baseCharacter.t_transform.position);
		FlashScreen.instance.Flash(OnDead, 1, deathTime - 1, 0.1f, deathTime / 2);
		Time.timeScale = 0.5f;
		// This stops coroutines still running on the boss, such as pending attack reloads, before
		// the death plays.
		baseCharacter.StopAllCoroutines();
		baseCharacter.GetAnimator().SetTrigger(animID_Death);
		if(baseCharacter != MainCharacter.instance)
		{
			Messenger.Broadcast<int>(GameEvent.PlusScore, score);
			Messenger.Broadcast<int>(GameEvent.PlusExp, exp);
			Messenger.Broadcast<Vector3>(GameEvent.Enemy_Die, baseCharacter.t_transform.position);
		}
	}

	public void OnUpdateState()
	{
	}

	public void OnEndState()
	{
		baseCharacter.GetAnimator().ResetTrigger(animID_Death);
	}

	public void OnTriggerEnter(Collider other) { }	

	public virtual void OnDead()
	{
		baseCharacter.StartCoroutine(IEOnDead());
	}

	private System.Collections.IEnumerator IEOnDead()
	{
		// WaitForSeconds uses scaled time, so at a time scale of 0.5 this lasts about two real
		// seconds.
		yield return new WaitForSeconds(1);
		Messenger.Broadcast(GameEvent.EndGame);
		baseCharacter.SetActiveCharacter(false);
		Time.timeScale = 1;
	}
}
