/*
 * Counts down a bomb's delay while its warm-up effect shows, then swaps to the explosion effect.
 * If the player is in range at that moment, it deals 1 damage, and it deactivates after
 * explodeTime.
 */
using UnityEngine;
using BRIVONOR;

public class GroundBombScript : BaseMonoBehaviour
{
    enum BombState
    {
        GetWarm,
        Explode
    }

    BombState currentState;

    [Header("Explode effect reference")]
    public GameObject warmEffect;
    public GameObject explodeEffect;
    public float explodeTime;
    private float explodeTimeCD;

    private float explodeDelay;
    private float explodeRange;

    /// <summary>
    /// Resets the timers, effects and state, so each pooled use starts in the warm-up phase.
    /// </summary>
    public void SetBomb(float delay, float range)
    {
        explodeDelay = delay;
        explodeRange = range;

        explodeTimeCD = explodeTime;
        warmEffect.SetActive(true);
        explodeEffect.SetActive(false);
        currentState = BombState.GetWarm;
    }

    void Update()
    {
        switch (currentState)
        {
            case BombState.Explode:
                Explode();
                break;
            case BombState.GetWarm:
                GetWarm();
                break;
        }
    }

    void GetWarm()
    {
        if (explodeDelay > 0)
            explodeDelay -= Time.deltaTime;
        else
        {
            currentState = BombState.Explode;
            warmEffect.SetActive(false);
            explodeEffect.SetActive(true);

            // Range is checked once, as a full 3D distance, so entering the area afterwards does
            // no harm.
            if(Vector3.Distance(t_transform.position, MainCharacter.GetPlayerPosition()) <= explodeRange)
            {
                MainCharacter.instance.HitObject(1);
            }

            AudioHelper.PlayAudio(AudioID.Explode_Mini);
        }
    }

    void Explode()
    {
        if (explodeTimeCD > 0)
            explodeTimeCD -= Time.deltaTime;
        else
        {
            t_gameObject.SetActive(false);
            explodeEffect.SetActive(false);
        }
    }
}
