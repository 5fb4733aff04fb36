/*
 * Pauses an enemy by switching its Animator off when the state is entered and back on when it
 * ends, which freezes its pose. The state does nothing per frame or on trigger.
 */
using UnityEngine;
using BRIVONOR;

public class CharacterFreezeState : ICharacterState
{
    ICharacterState lastState;
    EnemyCharacter enemyCharacter;
    public CharacterFreezeState(EnemyCharacter character)
    {
        Messenger.AddListener<bool>(GameEvent.FreezeAllEnemy, OnFreeze);
        enemyCharacter = character;
    }

    void OnFreeze(bool isFreeze)
    {
    }

    public void OnStartState()
    {
        enemyCharacter.GetAnimator().enabled = false;
    }

    public void OnUpdateState()
    {

    }

    public void OnEndState()
    {
        enemyCharacter.GetAnimator().enabled = true;
    }

    public void OnTriggerEnter(Collider other)
    {

    }
}
