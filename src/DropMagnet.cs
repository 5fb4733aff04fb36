/*
 * On pickup, turns on the player's magnet for magnetTime, scaling range and item speed by one plus
 * the static boosts, and adds a Magnet skill timer.
 */
using BRIVONOR;
using UnityEngine;

public class DropMagnet : DropObject {
    public static float magnetRangeUp;
    public static float itemMoveSpeedUp;
    public static float magnetTime;

    public override void OnCollected() {
        base.OnCollected();

        MainCharacter.instance.MagnetOn(magnetTime, 1 + magnetRangeUp, 1 + itemMoveSpeedUp);
        SkillCDManager.instance.AddSkill(SkillType.Magnet, magnetTime);
    }
}
