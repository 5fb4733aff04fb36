/*
 * Base MonoBehaviour for characters. It holds health, slots for ICharacterState objects that
 * subclasses fill, and Animator, collider and renderer references cached in Awake. Update hands
 * each frame to the current state. ChangeState ends the old state, starts the new one and records
 * it, then hides the shadow and health bar for the death state and shows them for any other state.
 * ChangeHealth adds damage or healing, refreshes the bar and moves the character to death or hit;
 * a hit also opens a timed invulnerability window that blinks the renderer and blocks further
 * damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;

public class BaseCharacter : BaseMonoBehaviour {
    public GameObject shadowObj;
    [Header("Health")]
    public int totalHealth;
    protected int currentHealth;

    [Header("Invulnerable State")]
    [Space]
    public float invulnerableTime;
    public float flashRate;
    protected float invulnerableCD;
    [HideInInspector]
    public ICharacterState currentState;
    [HideInInspector]
    public ICharacterState moveState;
    [HideInInspector]
    public ICharacterState idleState;
    [HideInInspector]
    public ICharacterState attackState;
    [HideInInspector]
    public ICharacterState hitState;
    [HideInInspector]
    public ICharacterState deathState;
    [HideInInspector]
    public ICharacterState reviveState;


    protected Animator t_animator;
    protected BoxCollider t_boxCollider;
    [HideInInspector]
    public GameObject t_rendererObj;
    private CharacterHealthBar t_healthBar;
    [Header("Animation Speed")]
    public float moveAnimationScale = 1;

    #region Basic
    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        t_healthBar = GetComponentInChildren<CharacterHealthBar>();

        t_animator = GetComponentInChildren<Animator>();
        t_boxCollider = GetComponent<BoxCollider>();
        // A SkinnedMeshRenderer must exist among the children; its GameObject is what
        // SetActiveCharacter hides and what the invulnerability window blinks.
        t_rendererObj = GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
    }

    void Start()
    {
        currentHealth = totalHealth;
    }

    public virtual void InitializeCharacter()
    {
        SetActiveCharacter(true);

        // Health is reset here as well as in Start, so a character reused through
        // InitializeCharacter starts again at totalHealth.
        currentHealth = totalHealth;
        if(t_healthBar != null)
        {
            t_healthBar.SetHealthBar(currentHealth, totalHealth);
        }

        // moveState has to be assigned beforehand, since ChangeState calls OnStartState on it.
        ChangeState(moveState);
    }

    #endregion
    public bool IsAlive()
    {
        // Being alive means only that the component is enabled; the death state clears this
        // through SetActiveCharacter(false) once its timer runs out.
        if (!enabled)
        {
            return false;
        }

        return true;
    }

    public void SetActiveCharacter(bool isActive)
    {
        t_boxCollider.enabled = isActive;
        t_rendererObj.SetActive(isActive);
        enabled = isActive;
    }

    public virtual void ChangeState(ICharacterState newState)
    {
        if (currentState != null)
        {
            currentState.OnEndState();
        }

        // The new state starts before currentState is reassigned, so during its OnStartState
        // currentState still names the old state.
        newState.OnStartState();
        currentState = newState;
        if(currentState == deathState)
        {
            shadowObj.SetActive(false);
            if(t_healthBar != null)
            {
                t_healthBar.t_gameObject.SetActive(false);
            }
        }
        else
        {
            shadowObj.SetActive(true);
            if (t_healthBar != null)
            {
                t_healthBar.t_gameObject.SetActive(true);
            }
        }
    }

    public ICharacterState GetCurrentState()
    {
        return currentState;
    }

    public virtual void Update()
    {
        if (currentState != null)
        {
            currentState.OnUpdateState();
        }
    }

    public virtual void ReturnStateAfterHit()
    {

    }

    public Animator GetAnimator()
    {
        return t_animator;
    }

    public BoxCollider GetBoxCollider()
    {
        return t_boxCollider;
    }

    public virtual void ChangeHealth(int healthReceive)
    {
        // Only damage is dropped while invulnerableCD is above zero; healing is applied at any
        // time.
        if(healthReceive < 0 && invulnerableCD > 0)
        {
            return;
        }

        currentHealth += healthReceive;
        if(t_healthBar != null)
        {
            t_healthBar.SetHealthBar(currentHealth, totalHealth);
        }
        if (currentHealth <= 0)
        {
            ChangeState(deathState);
        }
        else if (healthReceive < 0)
        {
            ChangeState(hitState);
            // The coroutine body runs up to its first yield at once, so invulnerableCD is set
            // before ChangeHealth returns. With invulnerableTime 1 and flashRate 0.1, the renderer
            // toggles about ten times in that second.
            StartCoroutine(IEInvulnerableTime());
        }
    }

    protected IEnumerator IEInvulnerableTime()
    {
        invulnerableCD = invulnerableTime;
        float flashCD = flashRate;
        while (invulnerableCD > 0f)
        {
            invulnerableCD -= Time.deltaTime;
            flashCD -= Time.deltaTime;
            if (flashCD < 0f)
            {
                t_rendererObj.SetActive(!t_rendererObj.activeInHierarchy);

                flashCD = flashRate;
            }
            yield return new WaitForEndOfFrame();
        }

        // Forcing the renderer visible here means an odd number of toggles never leaves the
        // character hidden.
        t_rendererObj.SetActive(true);
    }
}
