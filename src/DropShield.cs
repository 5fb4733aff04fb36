/*
 * On pickup, shields the player for the static shieldTime and adds a Shield skill timer.
 */
using BRIVONOR;
using UnityEngine;

public class DropShield : DropObject {
    public static float shieldTime;

    public override void OnCollected() {
        base.OnCollected();

        MainCharacter.instance.ShieldOn(shieldTime);
        SkillCDManager.instance.AddSkill(SkillType.Shield, shieldTime);        
    }
}
