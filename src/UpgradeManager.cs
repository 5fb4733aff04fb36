/*
 * At Start, reads each purchased item upgrade level and writes the derived values into static
 * fields on the drop classes, all before gameplay uses them. An item at level 0 is removed from
 * ItemSpawner, so it never drops. Revive time is the only value that does not depend on owning an
 * item.
 */
using UnityEngine;
using BRIVONOR;

public class UpgradeManager : Singleton<UpgradeManager> {

    [Header("Magnet Item")]
    public float magnetRange;
    public float itemMoveSpeed;
    public float magnetRangeUp;
    public float itemMoveSpeedUp;
    public float startMagnetTime;
    public float magnetTimePerLevel;

    [Space]
    [Header("Power Up Item")]
    public float dashSpeedUp;
    public float dashDistanceUp;
    public float movementUp;
    public float startPowerUpTime;
    public float powerUpTimeEachLevel;

    [Space]
    [Header("Shield Item")]
    public float startShieldTime;
    public float shieldTimeEachLevel;

    [Space]
    [Header("Time Freeze Item")]
    public float startFreezeTime;
    public float freezeTimeEachLevel;

    [Space]
    [Header("Circle Dash Item")]
    public float startCircleDashRange;
    public float circleDashRangeEachLevel;

    [Space]
    [Header("Revive Time")]
    public int startReviveTime;
    public int reviveTimeEachLevel;

    void Start () {
        InitializeItemPowerUp();
        InitializeShield();
        InitializeMagnet();
        InitializeTimeFreeze();
        InitializeCircleDash();
        InitializeReviveTime();
	}

    void InitializeMagnet() {
        int level = DataManager.GetInt(GameData.ItemUpgrade_CoinMagnet, 0);

        if (level == 0) {
            ItemSpawner.instance.RemoveItemSpawn(ObjectPoolID.Item_Magnet);
            return;
        }

        // Level 1 gets the start value and each further level adds one step. With a start of 5 and
        // 1 per level, level 3 gives 5 + 2*1 = 7. The shield, freeze, power-up and circle dash
        // timings use the same formula.
        DropMagnet.magnetTime = startMagnetTime + (level - 1) * magnetTimePerLevel;
        DropMagnet.itemMoveSpeedUp = itemMoveSpeedUp;
        DropMagnet.magnetRangeUp = magnetRangeUp;

        DropObject.magnetRange = magnetRange;
        DropObject.moveSpeed = itemMoveSpeed;

        // The base range and speed are also written to the original fields, so the live values and
        // the base values start out equal.
        DropObject.originalMagnetRange = magnetRange;
        DropObject.originalMoveSpeed = itemMoveSpeed;
    }

    void InitializeItemPowerUp() {
        int level = DataManager.GetInt(GameData.ItemUpgrade_SuperPower, 0);

        if (level == 0) {
            ItemSpawner.instance.RemoveItemSpawn(ObjectPoolID.Item_PowerUp);
            return;
        }

        DropPowerUp.powerUpTime = startPowerUpTime + (level-1) * powerUpTimeEachLevel;
        DropPowerUp.dashSpeedUp = dashSpeedUp;
        DropPowerUp.dashDistanceUp = dashDistanceUp;
        DropPowerUp.movementUp = movementUp;
    }

    void InitializeShield() {
        int level = DataManager.GetInt(GameData.ItemUpgrade_Shield, 0);

        if (level == 0) {
            ItemSpawner.instance.RemoveItemSpawn(ObjectPoolID.Item_Shield);
            return;
        }

        DropShield.shieldTime = startShieldTime + (level - 1) * shieldTimeEachLevel;
    }

    void InitializeTimeFreeze() {
        int level = DataManager.GetInt(GameData.ItemUpgrade_TimeFreeze, 0);

        if (level == 0) {
            ItemSpawner.instance.RemoveItemSpawn(ObjectPoolID.Item_TimeFreeze);
            return;
        }

        DropTimeFreeze.freezeTime = startFreezeTime + (level - 1) * freezeTimeEachLevel;
    }

    void InitializeCircleDash() {
        int level = DataManager.GetInt(GameData.ItemUpgrade_BladeSwing, 0);

        if (level == 0) {
            ItemSpawner.instance.RemoveItemSpawn(ObjectPoolID.Item_CircleDash);
            return;
        }

        DropCircleDash.circleDashRange = startCircleDashRange + (level - 1) * circleDashRangeEachLevel;
    }

    void InitializeReviveTime() {
        int level = DataManager.GetInt(GameData.ItemUpgrade_ReviveTime, 0);
        // This uses level rather than level - 1, so level 0 still gets startReviveTime and each
        // level adds one step. With a start of 3 and 1 per level, level 2 gives 5.
        int time = startReviveTime + level * reviveTimeEachLevel;

        ResultTable.instance.reviveTime = time;
    }
}
