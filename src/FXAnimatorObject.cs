/*
 * Restarts the named Animator state from time 0 each time the pooled object is enabled, on top of
 * FXObject's timed self-disable.
 */
using UnityEngine;

public class FXAnimatorObject : FXObject
{
    public string animationName;

    private int animationID;
    private Animator t_animator;

    public override void Awake()
    {
        base.Awake();
        animationID = Animator.StringToHash(animationName);

        t_animator = GetComponent<Animator>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        t_animator.Play(animationID, 0, 0);
    }
}
