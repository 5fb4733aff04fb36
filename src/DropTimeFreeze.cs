/*
 * On pickup, flashes the screen and runs a coroutine on GameManager that broadcasts FreezeAllEnemy
 * true, waits freezeTime, then broadcasts false. The coroutine handle is static, so every freeze
 * drop shares it.
 */
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;
using UnityEngine;

public class DropTimeFreeze : DropObject {
    public static float freezeTime;
    private static Coroutine freezeCoroutine;

    public override void OnCollected() {
        base.OnCollected();

        FlashScreen.instance.Flash(null, 0f, 0.1f, 0f, 0.2f);

        // Stops an earlier freeze, so a new pickup restarts the freeze timer.
        if (freezeCoroutine != null)
            GameManager.instance.StopCoroutine(freezeCoroutine);
        freezeCoroutine = GameManager.instance.StartCoroutine(IEFreezeTime(freezeTime));
        SkillCDManager.instance.AddSkill(SkillType.Freeze, freezeTime);
    }

    /// <summary>
    /// Running on GameManager keeps the wait alive after this drop deactivates itself on
    /// collection, which would stop a coroutine it hosted.
    /// </summary>
    private IEnumerator IEFreezeTime(float time) {
        Messenger.Broadcast<bool>(GameEvent.FreezeAllEnemy, true);
        yield return new WaitForSeconds(time);
        Messenger.Broadcast<bool>(GameEvent.FreezeAllEnemy, false);
    }
}
