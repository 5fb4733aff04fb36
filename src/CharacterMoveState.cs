/*
 * Base movement state. Move turns the character toward a point and steps it there. On entry the
 * state plays the Move animation and scales the Animator speed to movementSpeed /
 * moveAnimationScale; for example, speed 3 with scale 1.5 gives 2. The previous Animator speed is
 * saved on entry and restored when the state ends.
 */
using UnityEngine;

public class CharacterMoveState : ICharacterState
{
    public float movementSpeed;
    private float moveAnimationScale;
    public readonly BaseCharacter baseCharacter;
    public readonly Transform character_transform;
    public readonly Transform renderer_transform;
    static int animID_Move = Animator.StringToHash("Move");
    float originalAnimationSpeed;
    public CharacterMoveState(BaseCharacter character, float speed, float moveAnimationScale)
    {
        this.moveAnimationScale = moveAnimationScale;
        baseCharacter = character;
        movementSpeed = speed;
        renderer_transform = baseCharacter.GetAnimator().transform;
        character_transform = baseCharacter.t_transform;
    }

    protected void Move(Vector3 movePosition)
    {
        baseCharacter.t_transform.LookAt(movePosition);
        // The step is movementSpeed * deltaTime; for example, speed 4 over 0.02 seconds moves 0.08
        // units. MoveTowards stops exactly at the target instead of overshooting it.
        baseCharacter.t_transform.position = Vector3.MoveTowards(baseCharacter.t_transform.position, movePosition, movementSpeed * Time.deltaTime);
    }

    public void AdjustAnimationSpeed()
    {
        baseCharacter.GetAnimator().speed = movementSpeed / moveAnimationScale;
    }

    public virtual void OnStartState()
    {
        baseCharacter.GetAnimator().Play(animID_Move);
        baseCharacter.GetAnimator().SetTrigger(animID_Move);

        // The speed is saved after Play but before AdjustAnimationSpeed, so OnEndState restores
        // the value from before this state.
        originalAnimationSpeed = baseCharacter.GetAnimator().speed;

        AdjustAnimationSpeed();
    }

    public virtual void OnUpdateState()
    {

    }

    public virtual void OnEndState()
    {
        baseCharacter.GetAnimator().speed = originalAnimationSpeed;

        baseCharacter.GetAnimator().ResetTrigger(animID_Move);
    }

    public virtual void OnTriggerEnter(Collider other)
    {

    }
}
