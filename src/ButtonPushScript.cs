/*
 * Plays a click and grows a UI element by 10 percent in X and Y while pressed, shrinking it back
 * on release. Pointer events set the state, and Update moves one shared progress value toward 1
 * over 0.08 s or toward 0 over 0.15 s, so a release mid-growth shrinks from the current size. Once
 * Big or Normal is reached, Update returns early until the next pointer event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using BRIVONOR;

public class ButtonPushScript : BaseMonoBehaviour,
IPointerDownHandler,
IPointerUpHandler,
IPointerEnterHandler,
IPointerExitHandler
{
    private enum ScaleState
    {
        Big,
        ScaleUp,
        ScaleDown,
        Normal
    }

    float scaleRatio = 1.1f;
    float scaleUpTime = 0.08f;
    float scaleDownTime = 0.15f;

    float originalScale;
    float extendedScale;

    ScaleState currentState = ScaleState.Normal;

    bool isStopUpdate;
    float progress = 0;

    public override void Awake()
    {
        base.Awake();
        // The X scale is the base for both axes; Z is left as it is.
        originalScale = this.t_transform.localScale.x;
        extendedScale = originalScale * scaleRatio;
    }

    void Update()
    {
        if (isStopUpdate)
            return;

        switch (currentState)
        {
            case ScaleState.Big:
                Big();
                break;
            case ScaleState.Normal:
                Normal();
                break;
            case ScaleState.ScaleDown:
                ScaleDown();
                break;
            case ScaleState.ScaleUp:
                ScaleUp();
                break;
        }
    }

    void Big()
    {
        isStopUpdate = true;
    }

    void Normal()
    {
        isStopUpdate = true;
    }

    void ScaleUp()
    {
        if (progress < 1)
        {
            // At 60 fps each step adds about 0.21, so the target is reached in about five frames;
            // progress may pass 1 for a frame, but Mathf.Lerp clamps t, so the scale never exceeds
            // extendedScale.
            progress += Time.deltaTime / scaleUpTime;
        }
        else
        {
            progress = 1;
            currentState = ScaleState.Big;
        }

        float scale = Mathf.Lerp(originalScale, extendedScale, progress);
        t_transform.SetScaleXY(scale, scale);
    }

    void ScaleDown()
    {
        if (progress > 0)
        {
            progress -= Time.deltaTime / scaleDownTime;
        }
        else
        {
            progress = 0;
            currentState = ScaleState.Normal;
        }

        float scale = Mathf.Lerp(originalScale, extendedScale, progress);
        t_transform.SetScaleXY(scale, scale);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isStopUpdate = false;
        currentState = ScaleState.ScaleDown;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioHelper.PlayAudio(AudioID.Click);
        isStopUpdate = false;
        currentState = ScaleState.ScaleUp;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
