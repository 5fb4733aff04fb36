/*
 * Idle state of the player that turns input into transitions. While idle, a tap or swipe starts
 * the attack state, and a drag at least 0.3 units from the player starts the move state. Entering
 * sets the Idle animator trigger, and leaving clears it.
 */
using BRIVONOR;
using UnityEngine;

public class PlayerIdleState : ICharacterState {
    private static int animID_Idle = Animator.StringToHash("Idle");
    private readonly BaseCharacter baseCharacter;
    /// <summary>
    /// The listeners stay registered for the life of the state, so this flag keeps them from acting
    /// unless idle is the current state.
    /// </summary>
    private bool isIdling;

    public PlayerIdleState(BaseCharacter character) {
        baseCharacter = character;

        Messenger.AddListener<Vector3>(GameEvent.Control_Drag, OnControlDrag);
        Messenger.AddListener<Vector3>(GameEvent.Control_Tap, OnControlTap);
        Messenger.AddListener<Vector3>(GameEvent.Control_Swipe, OnControlTap);
    }

    private void OnControlTap(Vector3 mousePosition) {
        if (isIdling) {
            baseCharacter.ChangeState(baseCharacter.attackState);
        }
    }

    private void OnControlDrag(Vector3 dragPosition) {
        if (isIdling) {
            if (Vector3.Distance(baseCharacter.t_transform.position, dragPosition) < 0.3f) {
                return;
            }
            baseCharacter.ChangeState(baseCharacter.moveState);
        }
    }

    public void OnStartState() {
        isIdling = true;
        baseCharacter.GetAnimator().SetTrigger(animID_Idle);
    }

    public void OnUpdateState() {

    }

    public void OnEndState() {
        isIdling = false;
        baseCharacter.GetAnimator().ResetTrigger(animID_Idle);
    }

    public void OnTriggerEnter(Collider other) {

    }
}
