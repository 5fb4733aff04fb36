/*
 * Base attack state that stores what attacks need: the owner, its Animator's transform, its root
 * transform, the damage and the hashed Attack trigger. Every hook is empty, left for subclasses to
 * fill.
 */
using UnityEngine;

public class CharacterAttackState : ICharacterState {
    protected BaseCharacter baseCharacter;
    protected Transform renderer_transform;
    protected Transform character_transform;
    protected int attackDamage;
    /// <summary>
    /// This is an instance field, not static, so a subclass can swap the trigger per character, as
    /// EnemyAttackDashState does.
    /// </summary>
    protected int animID_attack = Animator.StringToHash("Attack");
    public CharacterAttackState(BaseCharacter character, int damage)
    {
        baseCharacter = character;
        // GetAnimator() is only filled in BaseCharacter.Awake, so this state must be built after
        // that runs.
        renderer_transform = baseCharacter.GetAnimator().transform;
        character_transform = baseCharacter.t_transform;
        attackDamage = damage;
    }

    public virtual void OnStartState()
    {
        
    }

    public virtual void OnUpdateState()
    {

    }

    public virtual void OnEndState()
    {

    }

    public virtual void OnTriggerEnter(Collider other)
    {

    }
}
