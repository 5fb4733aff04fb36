/*
 * Counts consecutive hits: each AttackCombo message adds one, restarts the countdown from
 * comboTime and updates the "x" label. Update runs the countdown down and fades the panel over the
 * last fadeOutTime seconds. Once the countdown drops below zero, it resets the count and hides the
 * panel.
 */
using BRIVONOR;
using UnityEngine;
using UnityEngine.UI;

public class ComboBar : MonoBehaviour
{
    public float comboTime;
    public float fadeOutTime;

    private float comboCD;
    private int currentCombo;
    private CanvasGroup t_canvasGroup;
    private Animator t_animator;
    private Text txtCombo;

    private static int animID_Combo = Animator.StringToHash("Combo");

    private void Start() {
        t_canvasGroup = GetComponent<CanvasGroup>();
        t_animator = GetComponent<Animator>();
        txtCombo = GetComponentInChildren<Text>();

        Messenger.AddListener(GameEvent.AttackCombo, OnAttackCombo);
    }

    private void OnAttackCombo() {
        // From the second hit on, the animator is rebound, the combo clip restarts from its first
        // frame and the panel becomes fully visible; the first hit only updates the count and
        // text.
        if (currentCombo != 0) {
            t_animator.Rebind();
            t_animator.Play(animID_Combo, 0, 0);
            t_canvasGroup.alpha = 1;
        }

        ++currentCombo;
        comboCD = comboTime;
        txtCombo.text = "x" + currentCombo.ToString();
        CameraHelper.ShakeCamera(0.2f, 0.15f);
    }

    private void Update() {
        if (comboCD < 0) {
            currentCombo = 0;
            t_canvasGroup.alpha = 0f;
            return;
        }

        comboCD -= Time.deltaTime;
        if (comboCD < fadeOutTime && currentCombo != 1) {
            t_canvasGroup.alpha = comboCD / fadeOutTime;
        }
    }
}
