/*
 * Death state of the player. On entry it slows time, zooms the camera on the player, plays the
 * death sound and disables the box collider, which OnEndState re-enables. OnDead broadcasts
 * Player_Die.
 */
using BRIVONOR;
using UnityEngine;

public class PlayerDeathState : CharacterDeathState {
    public PlayerDeathState(BaseCharacter baseCharacter, float deathTime) : base (baseCharacter, deathTime, 0, 0, 0f, ObjectPoolID.None) {
        
    }

    public override void OnDead() {
        Messenger.Broadcast(GameEvent.Player_Die);
    }

    public override void OnStartState() {
        base.OnStartState();

        GameManager.instance.SlowMotion(1f, 0.4f);
        CameraHelper.ZoomCamera(0.1f, 0.4f, 1.8f, 0.5f, 0.4f, MainCharacter.GetPlayerPosition());
        AudioHelper.PlayAudio(AudioID.Player_Death);

        baseCharacter.GetBoxCollider().enabled = false;
    }

    public override void OnEndState() {
        base.OnEndState();
        baseCharacter.GetBoxCollider().enabled = true;
    }
}
