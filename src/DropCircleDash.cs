/*
 * On pickup, plays the base collect sound, then makes the player circle-dash using the shared
 * static range.
 */
using UnityEngine;

public class DropCircleDash : DropObject {
    public static float circleDashRange;

    public override void OnCollected() {
        base.OnCollected();

        MainCharacter.instance.PerformCircleDash(circleDashRange);
        Debug.Log("Dash");
    }
}
