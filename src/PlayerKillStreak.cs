/*
 * Start subscribes to Enemy_Die and disables the component, so Update runs only after a kill
 * enables it. Update then steps a three-state cycle: counting kills until the window lapses,
 * holding the banner, then a final delay. After that delay the state returns to counting and the
 * component disables itself. Kills that arrive while the banner is holding or delaying are
 * ignored, so they start no new chain.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts enemy deaths within killStreakTime of each other and, once the chain ends at two or
/// more, shows a banner and awards bonus score.
/// </summary>
public class PlayerKillStreak : MonoBehaviour {

    private enum KillStreakState
    {
        CalculateKillStreak,
        WaitToFadeOut,
        FadeOut
    }

    [Header("Kill Streak Properties")]
    public float killStreakTime;
    public float fadeOutTime;
    private float fadeOutTimeCD;
    public float waitFadeOutTime;
    private float waitFadeOutTimeCD;

    private KillStreakState currentState;
    private float killStreakCD;
    private int currentKillStreak;

    [Header("Kill streak images")]
    public Sprite imgDoubleKill;
    public Sprite imgTripleKill;
    public Sprite imgUltraKill;
    public Sprite imgRampage;
    public Sprite imgMonsterKill;
    public Image imgKillStreak;

    /// <summary>
    /// Hashed once so Play can use the integer id instead of the state name.
    /// </summary>
    private static int animID_KillStreak = Animator.StringToHash("Kill Streak");

    private Animator t_animator;
	void Start () {
        t_animator = GetComponent<Animator>();
        Messenger.AddListener<Vector3>(GameEvent.Enemy_Die, OnEnemyDie);
        // The animator stays off until SetKillStreak enables it, so the banner animation does not
        // play at scene start.
        t_animator.enabled = false;
        this.enabled = false;
	}

    void OnEnemyDie(Vector3 unused) {
            if (currentState != KillStreakState.CalculateKillStreak)
            {
                return;
            }
            
            currentKillStreak ++;
            // Each kill refills the window, so a chain continues while gaps stay under
            // killStreakTime. With 1.5 s, kills at 0, 1.0 and 2.2 s count as three, and the chain
            // ends at about 3.7 s.
            killStreakCD = killStreakTime;
            this.enabled = true;
    }



    void SetKillStreak() {
        t_animator.enabled = true;
        // Rebind resets the animator and Play starts the clip at time 0, so the banner restarts
        // even when the previous one was mid-animation.
        t_animator.Rebind();
        t_animator.Play(animID_KillStreak, 0, 0f);

        // Case 1 never runs from CalculateKillStreak, which requires two or more; six or more
        // kills all share the final banner.
        switch(currentKillStreak) {
            case 1:
                break;

            case 2:
                imgKillStreak.sprite = imgDoubleKill;
                AudioHelper.PlayAudio(AudioID.Game_DoubleKill);
                // Bonus scores rise with the streak: 10, 25, 50, 80, and 125 for six or more.
                Messenger.Broadcast<int>(GameEvent.PlusScore, 10);
                break;

            case 3:
                imgKillStreak.sprite = imgTripleKill;
                AudioHelper.PlayAudio(AudioID.Game_TripleKill);
                Messenger.Broadcast<int>(GameEvent.PlusScore, 25);
                break;

            case 4:
                imgKillStreak.sprite = imgUltraKill;
                AudioHelper.PlayAudio(AudioID.Game_UltraKill);
                Messenger.Broadcast<int>(GameEvent.PlusScore, 50);
                break;

            case 5:
                imgKillStreak.sprite = imgRampage;
                AudioHelper.PlayAudio(AudioID.Game_Rampage);
                Messenger.Broadcast<int>(GameEvent.PlusScore, 80);
                break;

            default:
                imgKillStreak.sprite = imgMonsterKill;
                AudioHelper.PlayAudio(AudioID.Game_MonsterKill);
                Messenger.Broadcast<int>(GameEvent.PlusScore, 125);
                break;
        }
    }
	
    void Update () {
        switch(currentState) {
            case KillStreakState.CalculateKillStreak:
                CalculateKillStreak();
                break;

            case KillStreakState.WaitToFadeOut:
                WaitToFadeOut();
                break;

            case KillStreakState.FadeOut:
                FadeOut();
                break;
        }
	}

    void CalculateKillStreak() {
        if (killStreakCD > 0f) {
            killStreakCD -= Time.deltaTime;
        }

        // The check is strictly below zero. The window therefore ends on the first frame the
        // countdown passes 0, which is at most one frame after killStreakTime.
        if (killStreakCD < 0f) {
            if (currentKillStreak >= 2) {
                SetKillStreak();
                currentState = KillStreakState.WaitToFadeOut;
                waitFadeOutTimeCD = waitFadeOutTime;
            }

            // The count resets whether or not a banner played, so a single kill awards nothing.
            currentKillStreak = 0;
        }
    }

    /// <summary>
    /// Holds the banner for waitFadeOutTime before the fade phase starts.
    /// </summary>
    void WaitToFadeOut() {
        if (waitFadeOutTimeCD > 0f) {
            waitFadeOutTimeCD -= Time.deltaTime;
        }
        else {
            currentState = KillStreakState.FadeOut;
            fadeOutTimeCD = fadeOutTime;
        }
    }

    /// <summary>
    /// Runs for fadeOutTime. Then the state goes back to counting and the component disables itself
    /// until the next kill.
    /// </summary>
    void FadeOut() {
        if (fadeOutTimeCD > 0f) {
            fadeOutTimeCD -= Time.deltaTime;
        }
        else {
            fadeOutTimeCD = 0f;
            currentState = KillStreakState.CalculateKillStreak;
            this.enabled = false;
        }
    }
}
