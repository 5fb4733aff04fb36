/*
 * Hit reaction that fires the Hit trigger and restarts a hitTime countdown on each entry. When the
 * countdown ends, it asks the character, through ReturnStateAfterHit, to choose the next state.
 */
using UnityEngine;

public class CharacterHitState : ICharacterState
{
    BaseCharacter baseCharacter;
    float hitTime;
    float hitTimeCD;
    static int animID_Hit = Animator.StringToHash("Hit");
    public CharacterHitState(BaseCharacter baseCharacter, float hitTime)
    {
        this.baseCharacter = baseCharacter;
        this.hitTime = hitTime;
    }

    public virtual void OnStartState()
    {
        baseCharacter.GetAnimator().SetTrigger(animID_Hit);
        hitTimeCD = hitTime;
    }

    public virtual void OnUpdateState()
    {
        // Once the timer is negative, ReturnStateAfterHit is called every frame until the state
        // changes. The base version does nothing, so a character that does not override it stays
        // in this state.
        hitTimeCD -= Time.deltaTime;
        if(hitTimeCD < 0)
        {
            baseCharacter.ReturnStateAfterHit();
        }
    }

    public virtual void OnEndState()
    {
        baseCharacter.GetAnimator().ResetTrigger(animID_Hit);
    }

    public virtual void OnTriggerEnter(Collider other)
    {

    }
}
