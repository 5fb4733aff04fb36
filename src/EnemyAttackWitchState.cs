/*
 * Runs a ranged attack: after the charge it fires a fan of projectiles aimed at the player and
 * waits the reload time. It then returns to the move state and teleports the enemy to a random
 * point on the game field, with out and in effects. It adapts to its owner: for an EnemyBowman it
 * shows and hides the held arrow object around the attack, and for a boss EnemyWitch it spawns a
 * pre-attack effect on entry.
 */
using UnityEngine;
using System.Collections;

public class EnemyAttackWitchState : EnemyAttackState
{
	public EnemyAttackWitchState(BaseCharacter character, int damage, float chargeTime, float arrowSpeed, float reloadTime, ObjectPoolID arrowObj, int numArrow, int spreadAngle, ObjectPoolID teleIn, ObjectPoolID teleOut) : base(character, damage, chargeTime)
	{
		this.arrowSpeed = arrowSpeed;
		this.reloadTime = reloadTime;
		this.arrowObjectID = arrowObj;
		this.numberOfArrow = numArrow;
		this.spreadAngle = spreadAngle;
		this.teleIn = teleIn;
		this.teleOut = teleOut;
	    // These are exact type checks, so a subclass of either class takes neither branch.
	    if(baseCharacter.GetType() == typeof(EnemyBowman))
        {
            characterArrowObj = ((EnemyBowman)baseCharacter).arrowRenderer;
        }
        else if(baseCharacter.GetType() == typeof(EnemyWitch))
        {
            isDoPreExplode = ((EnemyWitch)baseCharacter).isBoss;
        }
	}

	private float arrowSpeed;
	private float reloadTime;

	private int numberOfArrow;
	private float spreadAngle;
	private ObjectPoolID arrowObjectID;
	private ObjectPoolID teleIn;
	private ObjectPoolID teleOut;
	private GameObject characterArrowObj;
    private bool isDoPreExplode;

	public override void OnStartState()
	{
		base.OnStartState();
        if(isDoPreExplode)
        {
            PoolingHelper.SpawnObject(ObjectPoolID.FX_PreAttackNecromancer, character_transform.position);
        }
		// This stays null for any owner but an EnemyBowman, so only bowmen show the arrow object.
		if(characterArrowObj != null)
		{
			characterArrowObj.SetActive(true);
		}
	}

	public override void OnEndState()
	{
		base.OnEndState();
		if(characterArrowObj != null)
		{
			characterArrowObj.SetActive(false);
		}
	}

	public override void StartAttack()
	{
		AudioHelper.PlayAudio(AudioID.Attack_Fireball);
		base.StartAttack();
		if(characterArrowObj != null)
		{
			characterArrowObj.SetActive(false);
		}
		// The spread is centred on the player; for 3 arrows at 20 degrees the base is -20, giving
		// -20, 0 and 20, and 4 arrows give -30 to 30.
		float baseAngle = (numberOfArrow - 1) / 2f * -spreadAngle;
		for(int i = 0; i < numberOfArrow; i++)
		{
			CreateArrow(baseAngle + i * spreadAngle);
		}

		baseCharacter.StartCoroutine(IEReload());
	}

	private IEnumerator IEReload()
	{
		yield return new WaitForSeconds(reloadTime);
		// The move state is entered first; the teleport then replaces the position with a random
		// point, y fixed at 0 and the rectangle's y range used for z.
		baseCharacter.ChangeState(baseCharacter.moveState);

		Rect gameField = GameManager.instance.gameField;

		PoolingHelper.SpawnObject(teleOut, character_transform.position);
		character_transform.position = new Vector3(Random.Range(gameField.xMin,gameField.xMax), 0, Random.Range(gameField.yMin, gameField.yMax));
		PoolingHelper.SpawnObject(teleIn, character_transform.position);
		
	}

	private void CreateArrow(float angle)
	{
		GameObject flyObj = PoolingHelper.SpawnObject(arrowObjectID);
		Vector3 movePosition = MainCharacter.GetPlayerPosition();
		// Each projectile starts at the enemy, takes the player's position at creation time as its
		// target and is given its angle offset.
		flyObj.GetComponent<FlyObject>().InitializeFlyObject(arrowSpeed, movePosition, character_transform.position, attackDamage, angle);
	}
}
