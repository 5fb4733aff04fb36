/*
 * Charging dash attack. StartAttack faces the player and aims the dash dashDistance along that
 * direction, clamped by GameManager into the game field, and can parent a dash effect to the
 * character. Once isReadyToAttack is set, each update eases the character toward that point. Near
 * the end it spawns an end effect once and switches back to moveState. Trigger contacts deal
 * damage only during the dash.
 */
using UnityEngine;

public class EnemyAttackDashState : EnemyAttackState {
    float dashDistance;
    float dashSpeed;
    Vector3 finalDashPosition;

    ObjectPoolID dashFX;
    ObjectPoolID endDashFX;
    bool isPlayedEndDashFX;
    public EnemyAttackDashState(BaseCharacter character, int damage, float chargeTime, float dashDistance, float dashSpeed, ObjectPoolID dashFX, ObjectPoolID endDashFX = ObjectPoolID.None, int replaceAttackAnimID = 0) : base(character, damage, chargeTime)
    {
        this.dashDistance = dashDistance;
        this.dashSpeed = dashSpeed;
        this.dashFX = dashFX;
        this.endDashFX = endDashFX;
        // A value of 0 keeps the inherited Attack trigger hash.
        if(replaceAttackAnimID != 0)
        {
            animID_attack = replaceAttackAnimID;
        }
    }

    public override void OnUpdateState()
    {
        base.OnUpdateState();
        if (isReadyToAttack == false) return;
        // Lerp covers a fixed fraction of the remaining distance each frame; for example,
        // dashSpeed 5 at 0.02 seconds closes 10 percent. The position approaches the target
        // without reaching it, hence the 0.1 threshold.
        character_transform.position = Vector3.Lerp(character_transform.position, finalDashPosition, dashSpeed * Time.deltaTime);

        float distance = Vector3.Distance(character_transform.position, finalDashPosition);

        if(distance <= 0.1f)
        {
            // The rest of this update still runs after the state change, so the end effect can
            // spawn in the same frame.
            baseCharacter.ChangeState(baseCharacter.moveState);
        }

        // The flag is reset in StartAttack, so the end effect appears once per dash.
        if(distance < 2f && isPlayedEndDashFX == false && endDashFX != ObjectPoolID.None)
        {
            Transform dashFX_Transform = PoolingHelper.SpawnObject(endDashFX).transform;
            dashFX_Transform.position = finalDashPosition;
            dashFX_Transform.rotation = character_transform.rotation;
            isPlayedEndDashFX = true;
        }
    }

    public override void OnTriggerEnter(Collider other)
    {
        if (isReadyToAttack == true)
        {
            float dis = Vector3.Distance(character_transform.position, finalDashPosition);

            // Contacts within half a unit of the target deal no damage.
            if (dis < 0.5f)
            {
                return;
            }

            // The collider's object must carry an IHitableObject component for this call to
            // succeed.
            other.GetComponent<IHitableObject>().HitObject(attackDamage);
            AudioHelper.PlayRandomAudio(AudioID.Attack_Hit1, AudioID.Attack_Hit2, AudioID.Attack_Hit3);
        }
    }

    public override void StartAttack()
    {
        base.StartAttack();
        isPlayedEndDashFX = false;
        AudioHelper.PlayAudio(AudioID.Attack_Dash);
        // If the enemy stands on the player's position, normalized yields zero and the dash target
        // is its own position.
        Vector3 direction = (MainCharacter.GetPlayerPosition() - character_transform.position).normalized;
        character_transform.LookAt(MainCharacter.GetPlayerPosition());


        finalDashPosition = character_transform.position + direction * dashDistance;
        finalDashPosition = GameManager.GetPositionInGameField(finalDashPosition);

        if(dashFX != ObjectPoolID.None)
        {
            Transform dashFX_Transform = PoolingHelper.SpawnObject(dashFX).transform;
            dashFX_Transform.SetParent(character_transform);
            dashFX_Transform.localPosition = Vector3.zero;
            dashFX_Transform.localRotation = Quaternion.identity;
        }
    }
}
