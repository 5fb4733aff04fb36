/*
 * Move state of the player, driven by drag messages. While it is active, each drag moves toward
 * the drag point, and the state returns to idle when the drag stops or the point comes within 0.1
 * units. The direction indicator shows only in this state.
 */
using BRIVONOR;
using UnityEngine;

public class PlayerMoveState : CharacterMoveState {
    private bool isMoving;
    private GameObject directionIndicator;

    public PlayerMoveState(BaseCharacter character, float speed, float moveAnimationScale) : base(character, speed, moveAnimationScale) {
        Messenger.AddListener<Vector3>(GameEvent.Control_Drag, OnControlDrag);
        Messenger.AddListener(GameEvent.Control_StopDrag, OnStopDrag);
        directionIndicator = character.GetComponent<MainCharacter>().directionIndicator;
    }

    private void OnControlDrag(Vector3 dragPosition) {
        if (!isMoving) return;
        // This 0.1 threshold is below idle's 0.3 start threshold, so a drag between 0.1 and 0.3
        // units keeps a move going but would not start one from idle.
        if (Vector3.Distance(baseCharacter.t_transform.position, dragPosition) < 0.1f) {
            baseCharacter.ChangeState(baseCharacter.idleState);
            return;
        }
        Move(dragPosition);
    }

    private void OnStopDrag() {
        if (!isMoving) return;

        baseCharacter.ChangeState(baseCharacter.idleState);
    }

    public override void OnStartState() {
        base.OnStartState();
        directionIndicator.SetActive(true);
        isMoving = true;
    }

    public override void OnUpdateState() {
        base.OnUpdateState();
    }

    public override void OnEndState() {
        base.OnEndState();
        directionIndicator.SetActive(false);
        isMoving = false;
    }

    public override void OnTriggerEnter(Collider other) {

    }
}
