/*
 * Revive state of the player. On entry it spawns a revive effect at the player and starts a screen
 * flash whose callback restores full health and switches to idle. Leaving the state broadcasts
 * DealDamageAllEnemy.
 */
using BRIVONOR;
using UnityEngine;

public class PlayerReviveState : ICharacterState {
    private MainCharacter mainCharacter;

    public PlayerReviveState(MainCharacter baseCharacter, float reviveTime) {
        this.mainCharacter = baseCharacter;
    }

    private void RevivePlayer() {
        mainCharacter.RevivePlayer();
        mainCharacter.ChangeState(mainCharacter.idleState);
    }

    public void OnStartState() {
        var effect = PoolingHelper.SpawnObject(ObjectPoolID.FX_Revive).transform;
        effect.position = mainCharacter.t_transform.position;

        FlashScreen.instance.Flash(RevivePlayer, 1.8f, 0.5f, 0.1f, 0.5f);
    }

    public void OnUpdateState() {
        
    }

    public void OnEndState() {
        Messenger.Broadcast(GameEvent.DealDamageAllEnemy);
    }

    public void OnTriggerEnter(Collider other) {
        
    }
}
