/*
 * Ranged enemy attack built on EnemyAttackState's charge. While charging, it shows a held-arrow
 * object, but only for an EnemyBowman. StartAttack plays a sound chosen by projectile type, hides
 * the held arrow and spawns a fan of pooled projectiles aimed at the player's current position. A
 * coroutine on the character then returns it to moveState after reloadTime.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackBowState : EnemyAttackState
{
    float arrowSpeed;
    float reloadTime;
    int numberOfArrow;
    float spreadAngle;
    ObjectPoolID arrowObjectID;

    GameObject characterArrowObj;
    public EnemyAttackBowState(BaseCharacter character, int damage, float chargeTime, float arrowSpeed, float reloadTime, ObjectPoolID arrowObj, int numArrow, int spreadAngle) : base(character, damage, chargeTime)
    {
        this.arrowSpeed = arrowSpeed;
        this.reloadTime = reloadTime;
        this.arrowObjectID = arrowObj;
        this.numberOfArrow = numArrow;
        this.spreadAngle = spreadAngle;

        // This is an exact type match, so a subclass of EnemyBowman gets no held-arrow object.
        if (baseCharacter.GetType() == typeof(EnemyBowman))
        {
            characterArrowObj = ((EnemyBowman)baseCharacter).arrowRenderer;
        }
    }

    public override void OnStartState()
    {
        base.OnStartState();
        if(characterArrowObj != null)
        {
            characterArrowObj.SetActive(true);
        }
    }

    public override void OnEndState()
    {
        base.OnEndState();
        if (characterArrowObj != null)
        {
            characterArrowObj.SetActive(false);
        }
    }

    public override void StartAttack()
    {
        base.StartAttack();

        // Only the arrow and the two fireball projectiles play a sound; any other pool ID fires
        // silently.
        if(arrowObjectID == ObjectPoolID.Arrow)
        {
            AudioHelper.PlayAudio(AudioID.Attack_Bow);
        }
        else if(arrowObjectID == ObjectPoolID.Fireball_Blue || arrowObjectID == ObjectPoolID.Fireball_Red)
        {
            AudioHelper.PlayAudio(AudioID.Attack_Fireball);
        }

        if(characterArrowObj != null)
        {
            characterArrowObj.SetActive(false);
        }

        // The fan is centered on the player. For example, 3 arrows with a 10° spread fire at -10,
        // 0 and 10 degrees.
        float startAngle = ((numberOfArrow - 1) / 2f) * -spreadAngle;
        // With an even count the fan straddles the aim line; for example, 4 arrows with a 10
        // degree spread fire at -15, -5, 5 and 15 degrees. A single arrow fires at 0.
        for(int i = 0; i < numberOfArrow; ++i)
        {
            CreateArrow(startAngle + i*spreadAngle);
        }

        // The reload runs on the character, so the death state's StopAllCoroutines cancels it
        // before it can switch the character back to moveState.
        baseCharacter.StartCoroutine(IEReload());
    }

    IEnumerator IEReload()
    {
        yield return new WaitForSeconds(reloadTime);
        baseCharacter.ChangeState(baseCharacter.moveState);
    }

    void CreateArrow(float angle)
    {
        GameObject arrowObj = PoolingHelper.SpawnObject(arrowObjectID);

        Vector3 playerPosition = MainCharacter.GetPlayerPosition();
        arrowObj.GetComponent<FlyObject>().InitializeFlyObject(arrowSpeed, playerPosition, character_transform.position, attackDamage, angle);
    }
}
