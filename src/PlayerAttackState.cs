/*
 * Dash-attack state of the player. Tap and swipe messages keep updating the dash target even
 * outside this state. On entry, the player faces the target and dashes toward a point dashDistance
 * away, clamped to the field, returning to idle on arrival. Each landed hit on an enemy adds a
 * combo and plays a random hit sound.
 */
using BRIVONOR;
using System.Collections;
using UnityEngine;

public class PlayerAttackState : CharacterAttackState {
    public float dashDistance;
    public float dashSpeed;

    private Vector3 dashPosition;
    private Vector3 finalDashPosition;
    private Collider character_collider;
    private GameObject attackTrail;

    public PlayerAttackState(BaseCharacter character, int damage, float dashDistance, float dashSpeed, GameObject attackTrail) : base(character, damage) {
        this.dashDistance = dashDistance;
        this.dashSpeed = dashSpeed;
        character_collider = character.GetComponent<Collider>();
        this.attackTrail = attackTrail;

        Messenger.AddListener<Vector3>(GameEvent.Control_Tap, OnControlTap);
        Messenger.AddListener<Vector3>(GameEvent.Control_Swipe, OnControlSwipe);
    }

    private void OnControlTap(Vector3 tapPosition) {
        dashPosition = tapPosition;
    }

    private void OnControlSwipe(Vector3 swipeDirection) {
        swipeDirection = new Vector3(swipeDirection.x, 0, swipeDirection.z);
        dashPosition = character_transform.position + swipeDirection;
    }

    public override void OnStartState() {
        base.OnStartState();

        AudioHelper.PlayAudio(AudioID.Attack_Dash);

        attackTrail.SetActive(true);
        baseCharacter.GetAnimator().Play(animID_attack);

        Vector3 direction = (dashPosition - character_transform.position).normalized;
        // The dash length does not depend on how far away the target is: a tap 2 units away with
        // dashDistance 5 still dashes 5 units.
        finalDashPosition = character_transform.position + (direction * dashDistance);
        finalDashPosition = GameManager.GetPositionInGameField(finalDashPosition);

        character_transform.LookAt(dashPosition);

        baseCharacter.StartCoroutine(IERefreshCollider());
    }

    public override void OnUpdateState() {
        // Each frame, Lerp covers dashSpeed * deltaTime of the remaining gap, so the dash slows
        // near its end; dashSpeed 10 at 60 fps closes about a sixth per frame.
        character_transform.position = Vector3.Lerp(character_transform.position, finalDashPosition, dashSpeed * Time.deltaTime);
        if (Vector3.Distance(character_transform.position, finalDashPosition) <= 0.1f) {
            baseCharacter.ChangeState(baseCharacter.idleState);
        }
    }

    public override void OnEndState() {
        attackTrail.SetActive(false);
    }

    public override void OnTriggerEnter(Collider other) {
        if (other.tag == GameTag.Enemy) {
            // Enemies reached in the last 0.3 units of the dash are not hit.
            if (Vector3.Distance(character_transform.position, finalDashPosition) <= 0.3f) {
                return;
            }

            if (other.GetComponent<IHitableObject>().HitObject(attackDamage)) {
                Messenger.Broadcast(GameEvent.AttackCombo);
                AudioHelper.PlayRandomAudio(new AudioID[] { AudioID.Attack_Hit1, AudioID.Attack_Hit2, AudioID.Attack_Hit3 });
            }
        }
    }

    /// <summary>
    /// Re-enabling the collider after a frame lets enemies already touching the player register a
    /// new trigger entry at the start of the dash.
    /// </summary>
    private IEnumerator IERefreshCollider() {
        character_collider.enabled = false;
        yield return new WaitForEndOfFrame();
        character_collider.enabled = true;
    }
}
