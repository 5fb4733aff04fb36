/*
 * Deactivates the object after objectLifeTime seconds of scaled time; the timer restarts on every
 * enable, so pooled reuse works.
 */
using UnityEngine;
using BRIVONOR;

public class FXObject : BaseMonoBehaviour
{
    public float objectLifeTime;
    private float objectTimeCD;

    public virtual void Update()
    {
        objectTimeCD -= Time.deltaTime;
        if (objectTimeCD < 0)
            t_gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        objectTimeCD = objectLifeTime;
    }
}
