/*
 * Pulses this icon's scale forever between its starting x scale and 1.1 times that, taking 0.3
 * seconds each way. The two states hand off to each other when progress reaches 1 or 0, and
 * currentState starts as ScaleOut, so the icon grows first.
 */
using UnityEngine;
using BRIVONOR;

public class NotificationIcon : BaseMonoBehaviour {

    private float maxSize;
    private float minSize;

    private enum States {
        ScaleOut,
        ScaleIn
    }

    private States currentState;

    private float progress;
    private float scaleTime = 0.3f;
    private float scaleRatio = 1.1f;

    void Start () {
        // Only the x scale is read; both axes then follow it, so an icon whose x and y scales
        // differ ends up uniform.
        minSize = t_transform.localScale.x;
        maxSize = minSize * scaleRatio;
    }

    void Update() {
        switch (currentState) {
            case States.ScaleIn:
                ScaleIn();
                break;

            case States.ScaleOut:
                ScaleOut();
                break;
        }
    }

    void ScaleIn() {
        if (progress > 0f) {
            // Progress can dip just below 0 for one frame before it is snapped back. Mathf.Lerp
            // clamps it, so the size never goes below minSize.
            progress -= Time.deltaTime / scaleTime;
        }
        else {
            progress = 0f;
            currentState = States.ScaleOut;
        }

        float currentSize = Mathf.Lerp(minSize, maxSize, progress);
        t_transform.SetScaleXY(currentSize, currentSize);
    }

    void ScaleOut() {
        if (progress < 1f) {
            progress += Time.deltaTime / scaleTime;
        }
        else {
            progress = 1f;
            currentState = States.ScaleIn;
        }

        float currentSize = Mathf.Lerp(minSize, maxSize, progress);
        t_transform.SetScaleXY(currentSize, currentSize);
    }
}
