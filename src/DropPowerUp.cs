/*
 * On pickup, gives the player a Frenzy boost for powerUpTime, multiplying dash speed, dash
 * distance and movement by one plus each static boost, and adds its skill timer.
 */
using BRIVONOR;
using UnityEngine;

public class DropPowerUp : DropObject {
    public static float dashSpeedUp = 0;
    public static float dashDistanceUp;
    public static float movementUp;
    public static float powerUpTime;

    public override void OnCollected() {
        base.OnCollected();

        MainCharacter.instance.PowerUp(powerUpTime, 1f + dashSpeedUp, 1f + dashDistanceUp, 1f + movementUp);
        SkillCDManager.instance.AddSkill(SkillType.Frenzy, powerUpTime);
    }
}
