/*
 * Fades a full-screen image through the Delay, FadeIn, Idle and FadeOut states, stepped in Update,
 * then deactivates itself, which also stops Update. A callback passed to Flash runs at the moment
 * of full opacity, so work can happen while the screen is covered. Every phase uses scaled time,
 * so a time scale of zero stalls the flash.
 */
using UnityEngine;
using BRIVONOR;
using UnityEngine.UI;

public class FlashScreen : Singleton<FlashScreen>
{
    public float delayTime;
    private float delayTimeCD;

    /// <summary>
    /// Both speeds are durations in seconds: progress gains deltaTime / fadeInSpeed each frame, so
    /// 0.5 reaches full opacity in half a second.
    /// </summary>
    public float fadeInSpeed;
    public float fadeOutSpeed;
    public float idleTime;
    private float idleTimeCD;
    /// <summary>
    /// While true, the Idle state holds at full opacity; AllowFlash clears it.
    /// </summary>
    private bool isWaitFlash;

    enum FlashState
    {
        Delay,
        FadeIn,
        FadeOut,
        Idle
    }
    private FlashState currentState = FlashState.FadeIn;
    private Callback callbackFunction;

    private float flashProgress;
    private Image imgFlash;

    public override void Awake()
    {
        base.Awake();
        imgFlash = GetComponent<Image>();
        imgFlash.enabled = false;
        t_gameObject.SetActive(false);
    }

    public void AllowFlash()
    {
        isWaitFlash = false;
    }

    /// <summary>
    /// Progress is not reset here, so the fade starts from where the last one ended, which is 0
    /// after a completed fade-out.
    /// </summary>
    public void Flash(Callback callback)
    {
        this.callbackFunction = callback;
        t_gameObject.SetActive(true);
        imgFlash.enabled = true;
        currentState = FlashState.Delay;
        delayTimeCD = delayTime;
        idleTimeCD = idleTime;
    }

    public void Flash(Callback callback, float delay, float fadeInTime, float idleTime, float fadeOutTime)
    {
        // A request is ignored while an earlier callback is still pending, that is, before that
        // flash reached full opacity.
        if (callbackFunction != null)
            return;

        this.delayTime = delay;
        this.fadeInSpeed = fadeInTime;
        this.fadeOutSpeed = fadeOutTime;
        this.idleTime = idleTime;
        isWaitFlash = false;
        Flash(callback);
    }

    void Update()
    {
        switch (currentState)
        {
            case FlashState.Delay:
                Delay();
                break;
            case FlashState.FadeIn:
                FlashFadeIn();
                break;
            case FlashState.Idle:
                FlashIdle();
                break;
            case FlashState.FadeOut:
                FlashFadeOut();
                break;
        }
    }

    void Delay()
    {
        if(delayTimeCD > 0)
        {
            delayTimeCD -= Time.deltaTime;
        }
        else
        {
            currentState = FlashState.FadeIn;
        }
    }

    void FlashFadeIn()
    {
        if (flashProgress < 1)
        {
            flashProgress += Time.deltaTime / fadeInSpeed;
            // Lerp clamps its factor, so alpha stays within 0..1 even when progress overshoots in
            // a frame.
            imgFlash.color = new Color(imgFlash.color.r, imgFlash.color.g, imgFlash.color.b, Mathf.Lerp(0, 1, flashProgress));
        }

        if (flashProgress >= 1)
        {
            flashProgress = 1;
            idleTimeCD = idleTime;
            currentState = FlashState.Idle;

            // The callback runs once, at full opacity, while the screen is covered. It is cleared
            // first, so that the callback may start another flash.
            if (callbackFunction != null)
            {
                Callback callback = callbackFunction;
                callbackFunction = null;
                callback();
            }
        }
    }

    void FlashIdle()
    {
        if (isWaitFlash == true)
            return;

        if (idleTimeCD > 0)
            idleTimeCD -= Time.deltaTime;

        if (idleTimeCD <= 0)
        {
            currentState = FlashState.FadeOut;
        }
    }

    void FlashFadeOut()
    {
        if (flashProgress > 0)
        {
            flashProgress -= Time.deltaTime / fadeOutSpeed;
            imgFlash.color = new Color(imgFlash.color.r, imgFlash.color.g, imgFlash.color.b, Mathf.Lerp(0, 1, flashProgress));
        }

        if (flashProgress <= 0)
        {
            flashProgress = 0;
            t_gameObject.SetActive(false);
        }
    }
}
