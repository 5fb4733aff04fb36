/*
 * Player character. Awake reads saved upgrade levels into health, damage and agility-scaled
 * speeds, registers the static instance, builds the six states from those stats, starts idle and
 * hides the object. Update runs the base state machine, then counts down the shield, power-up and
 * magnet timers and undoes each when it runs out. Damage goes through HitObject or TrueHitObject
 * into ChangeHealth, where a shield absorbs losses and applied changes are broadcast.
 */
using BRIVONOR;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainCharacter : BaseCharacter, IHitableObject {
    public static MainCharacter instance;

    [Header("Player properties")]
    public float movementSpeed;
    public float dashDistance;
    public float dashSpeed;
    public float hitTime;
    public int attackDamage;
    public float deathTime;
    public float reviveTime;

    public float movementPercentPerLv;
    public float dashSpeedPercentPerLv;
    public float dashDistancePercentPerLv;

    [Header("Object References")]
    [Space]
    public GameObject shieldEffect;
    public GameObject powerUpEffect;
    public GameObject magnetEffect;
    public GameObject circleDashEffect;
    public GameObject attackTrail;
    public GameObject directionIndicator;

    [Space]
    public LayerMask attackLayer;


    private bool isShieldOn;
    private float shieldTimeRemain;
    private bool isPowerUp;
    private float powerUpTimeRemain;
    private bool isMagnetOn;
    private float magnetTimeRemain;

    public override void Awake() {
        base.Awake();

        // Stats must be computed before the states are built, because the states take movement
        // speed, damage, dash distance and dash speed at construction.
        InitializePlayerStats();

        if (instance == null) {
            instance = this;
        } else {
            Debug.LogWarning("There is more than one main character in scene");
        }

        // Clears the static reference when its scene unloads so a later scene does not keep
        // pointing at a destroyed player.
        SceneManager.sceneUnloaded += OnSceneUnloaded;

        moveState = new PlayerMoveState(this, movementSpeed, moveAnimationScale);
        attackState = new PlayerAttackState(this, attackDamage, dashDistance, dashSpeed, attackTrail);
        idleState = new PlayerIdleState(this);
        hitState = new CharacterHitState(this, hitTime);
        deathState = new PlayerDeathState(this, deathTime);
        reviveState = new PlayerReviveState(this, reviveTime);

        ChangeState(idleState);

        // The player starts deactivated and must be activated before it appears.
        t_gameObject.SetActive(false);
    }

    public override void ReturnStateAfterHit() {
        ChangeState(idleState);
    }

    private void InitializePlayerStats() {
        int healthLv = DataManager.GetInt(GameData.ItemUpgrade_Health);
        // Each level adds one: health level 2 gives totalHealth 3, and damage level 0 gives damage
        // 1.
        totalHealth = 1 + healthLv;
        int damageLv = DataManager.GetInt(GameData.ItemUpgrade_Damage);
        attackDamage = 1 + damageLv;

        int agilityLv = DataManager.GetInt(GameData.ItemUpgrade_Agility);
        // Agility grows each value linearly from its inspector base: speed 5 at 10% per level and
        // level 3 gives 5 + 3 * 0.1 * 5 = 6.5.
        movementSpeed += agilityLv * movementPercentPerLv * movementSpeed;
        dashDistance += agilityLv * dashDistancePercentPerLv * dashDistance;
        dashSpeed += agilityLv * dashSpeedPercentPerLv * dashSpeed;
    }

    public override void Update() {
        base.Update();

        CheckPowerUp();
    }

    public void RevivePlayer() {
        ChangeHealth(totalHealth - currentHealth);
        // Revive restores full health, health bar included, and starts a period of invulnerability.
        StartCoroutine(IEInvulnerableTime());
        Messenger.Broadcast(GameEvent.Player_ChangeHealth, currentHealth);
    }

    public override void ChangeHealth(int healthReceive) {
        // A shield blocks any loss of health and spawns a hit effect on the player; healing still
        // passes through.
        if (healthReceive < 0 && isShieldOn) {
            if (isShieldOn) {
                var effect = PoolingHelper.SpawnObject(ObjectPoolID.FX_ShieldBeAttacked).transform;
                effect.SetParent(t_transform);
                effect.localPosition = Vector3.zero;
            }
            return;
        }

        base.ChangeHealth(healthReceive);

        Messenger.Broadcast(GameEvent.Player_ChangeHealth, currentHealth);
    }

    private void OnTriggerEnter(Collider other) {
        currentState.OnTriggerEnter(other);
    }

    public bool HitObject(int damage) {
        // Ordinary hits count only while idle or moving and return true; other states ignore them
        // and return false. Blood appears only when the player is unshielded and not invulnerable,
        // but ChangeHealth is called in both cases.
        if (currentState == idleState || currentState == moveState) {
            if (!isShieldOn && invulnerableCD <= 0) {
                var bloodFX = PoolingHelper.SpawnObject(ObjectPoolID.FX_Blood).transform;
                bloodFX.position = t_transform.position + Vector3.up;
                bloodFX.rotation = t_transform.rotation;
            }
            ChangeHealth(-damage);
            return true;
        }
        return false;
    }

    public void TrueHitObject(int damage) {
        // Unlike HitObject, invulnerability blocks this up front, it also lands during the attack
        // dash, it spawns no blood and it returns nothing.
        if (invulnerableCD > 0) return;
        if (currentState == idleState || currentState == moveState || currentState == attackState) {
            ChangeHealth(-damage);
        }
    }


    #region Power ups
    private void CheckPowerUp() {
        if (isShieldOn) {
            // Each timer counts down while positive; on the frame after it reaches zero or below,
            // the effect is switched off.
            if (shieldTimeRemain > 0f) {
                shieldTimeRemain -= Time.deltaTime;
            } else {
                ShieldOff();
            }
        }

        if (isPowerUp) {
            if (powerUpTimeRemain > 0f) {
                powerUpTimeRemain -= Time.deltaTime;
            } else {
                PowerDown();
            }
        }

        if (isMagnetOn) {
            if (magnetTimeRemain > 0f) {
                magnetTimeRemain -= Time.deltaTime;
            } else {
                MagnetOff();
            }
        }
    }

    public void ShieldOn(float shieldTime) {
        shieldTimeRemain = shieldTime;
        isShieldOn = true;
        shieldEffect.SetActive(true);
    }

    private void ShieldOff() {
        isShieldOn = false;
        shieldEffect.SetActive(false);
    }

    public void PowerUp(float powerUpTime, float dashSpeedUp, float dashDistanceUp, float movementUp) {
        isPowerUp = true;
        powerUpTimeRemain = powerUpTime;

        PlayerAttackState attackState = (PlayerAttackState)this.attackState;
        PlayerMoveState moveState = (PlayerMoveState)this.moveState;

        powerUpEffect.SetActive(true);

        // Boosts scale the agility-adjusted base values rather than the current ones, so repeated
        // pickups do not compound: movement 6.5 with movementUp 1.5 gives 9.75, and PowerDown
        // writes 6.5 back.
        moveState.movementSpeed = movementSpeed * movementUp;
        attackState.dashSpeed = dashSpeed * dashSpeedUp;
        attackState.dashDistance = dashDistance * dashDistanceUp;
    }

    private void PowerDown() {
        isPowerUp = false;

        PlayerAttackState attackState = (PlayerAttackState)this.attackState;
        PlayerMoveState moveState = (PlayerMoveState)this.moveState;
        powerUpEffect.SetActive(false);

        moveState.movementSpeed = movementSpeed;
        attackState.dashSpeed = dashSpeed;
        attackState.dashDistance = dashDistance;
    }

    public void MagnetOn(float magnetTime, float magnetRangeUp, float moveSpeedUp) {
        isMagnetOn = true;
        magnetTimeRemain = magnetTime;
        magnetEffect.SetActive(true);
        // These statics are read by every drop, so the magnet affects all items at once; each
        // multiplier applies to the original value, so a second magnet does not compound.
        DropObject.magnetRange = DropObject.originalMagnetRange * magnetRangeUp;
        DropObject.moveSpeed = DropObject.originalMoveSpeed * moveSpeedUp;
    }

    private void MagnetOff() {
        isMagnetOn = false;
        magnetEffect.SetActive(false);
        DropObject.magnetRange = DropObject.originalMagnetRange;
        DropObject.moveSpeed = DropObject.originalMoveSpeed;
    }

    public void PerformCircleDash(float range) {
        circleDashEffect.SetActive(true);
        // Every collider within range on attackLayer takes attackDamage and adds one combo,
        // whether or not its HitObject reports a hit.
        Collider[] enemies = Physics.OverlapSphere(t_transform.position, range, attackLayer);
        foreach (Collider enemy in enemies) {
            enemy.GetComponent<IHitableObject>().HitObject(attackDamage);
            Messenger.Broadcast(GameEvent.AttackCombo);
        }
    }
    #endregion

    private void OnSceneUnloaded(Scene scene) {
        // The first scene unload of any scene clears the instance and unsubscribes, so this
        // handler runs once.
        instance = null;
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
    }

    public static Vector3 GetPlayerPosition() {
        return instance.t_transform.position;
    }

    private void OnEnable() {
        // Every time the player is re-enabled, it restarts in idle.
        ChangeState(idleState);
    }
}
