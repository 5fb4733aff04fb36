/*
 * Handles a character's death. On entry it can start slow motion and spawn a pooled effect at the
 * character's position. It then stops every coroutine on the character and fires the Death
 * trigger. For any character other than the player, it also broadcasts score, exp and the death
 * position. Each frame it counts down deathTime, then calls OnDead, which by default deactivates
 * the collider, renderer and component.
 */
using UnityEngine;

public class CharacterDeathState : ICharacterState
{
    protected BaseCharacter baseCharacter;
    float deathTime;
    float deathTimeCD;
    bool isAlreadyDead;

    int score;
    int exp;

    ObjectPoolID deathEffect;
    float slowMotionTime;

    static int animID_Death = Animator.StringToHash("Death");
    public CharacterDeathState(BaseCharacter character, float deathTime, int score, int exp, float slowMotionTime = 0, ObjectPoolID deathEffect = ObjectPoolID.None)
    {
        baseCharacter = character;
        this.deathTime = deathTime;
        this.score = score;
        this.exp = exp;
        this.slowMotionTime = slowMotionTime;
        this.deathEffect = deathEffect;
    }

    public virtual void OnStartState()
    {
        if (slowMotionTime != 0)
        {
            GameManager.instance.SlowMotion(slowMotionTime, 0.09f);
        }
        if (deathEffect != ObjectPoolID.None)
        {
            PoolingHelper.SpawnObject(deathEffect, baseCharacter.t_transform.position);
        }
        // This ends any coroutine running on the character, such as an invulnerability blink or a
        // bow reload that would otherwise send it back to moveState.
        baseCharacter.StopAllCoroutines();

        deathTimeCD = deathTime;
        isAlreadyDead = false;

        baseCharacter.GetAnimator().SetTrigger(animID_Death);
        // The player's death adds no score or exp and sends no enemy-death message.
        if(baseCharacter != MainCharacter.instance)
        {
            Messenger.Broadcast<int>(GameEvent.PlusScore, score);
            Messenger.Broadcast<int>(GameEvent.PlusExp, exp);
            Messenger.Broadcast<Vector3>(GameEvent.Enemy_Die, baseCharacter.t_transform.position);
        }
    }

    public void OnUpdateState()
    {
        // The flag makes OnDead run once per entry. OnStartState resets it, so entering the state
        // again re-arms it. For example, a deathTime of 1.5 calls OnDead about 1.5 seconds after
        // entry.
        if (isAlreadyDead) return;

        deathTimeCD -= Time.deltaTime;
        if (deathTimeCD <= 0)
        {
            isAlreadyDead = true;
            OnDead();
        }
    }

    public virtual void OnEndState()
    {
        baseCharacter.GetAnimator().ResetTrigger(animID_Death);
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    public virtual void OnDead()
    {
        baseCharacter.SetActiveCharacter(false);
    }
}
