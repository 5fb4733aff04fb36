/*
 * Floating text shown for pickups. SetMoneyText places it at startPosY above the given x and z,
 * sets the text at full alpha, and restarts a two-phase sequence. The text rises at floatSpeed for
 * floatTime seconds, then its alpha fades from 1 to 0 over fadeOutTime seconds, after which the
 * object deactivates.
 */
using BRIVONOR;
using UnityEngine;

public class MoneyText : BaseMonoBehaviour {

    private TextMesh t_textMesh;
    public float startPosY;
    public float floatSpeed;
    public float floatTime;
    private float floatTimeCD;

    public float fadeOutTime;
    private float fadeOutTimeCD;

    private MoneyTextState currentState;

    public override void Awake() {
        base.Awake();
        t_textMesh = GetComponent<TextMesh>();
    }

    public void SetMoneyText(string text, Vector3 position) {
        t_transform.position = new Vector3(position.x, startPosY, position.z);
        t_textMesh.text = text;

        currentState = MoneyTextState.FloatUp;
        floatTimeCD = floatTime;
        fadeOutTimeCD = fadeOutTime;
        t_textMesh.color = new Color(t_textMesh.color.r, t_textMesh.color.g, t_textMesh.color.b, 1f);
    }

    private void Update() {
        switch (currentState) {
            case MoneyTextState.FloatUp:
                FloatUp();
                break;

            case MoneyTextState.FadeOut:
                FadeOut();
                break;
        }
    }

    private void FloatUp() {
        if (floatTimeCD > 0) {
            floatTimeCD -= Time.deltaTime;

            t_transform.TranslateY(floatSpeed * Time.deltaTime);
        } else {
            floatTimeCD = floatTime;
            currentState = MoneyTextState.FadeOut;
        }
    }

    private void FadeOut() {
        if (fadeOutTimeCD > 0) {
            // Alpha is the share of the fade still left, so 0.25 s left of 0.5 s gives 0.5; the
            // countdown runs after the colour is set, so the last visible frame keeps a small
            // positive alpha.
            t_textMesh.color = new Color(t_textMesh.color.r, t_textMesh.color.g, t_textMesh.color.b, fadeOutTimeCD / fadeOutTime);

            fadeOutTimeCD -= Time.deltaTime;
        } else {
            t_gameObject.SetActive(false);
        }
    }

    private enum MoneyTextState {
        FloatUp, FadeOut
    }
}
