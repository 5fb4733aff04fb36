/*
 * Moves a projectile along its forward axis each frame. It deactivates for reuse when it enters a
 * trigger collider or gets more than 5 units beyond the game field.
 */
using UnityEngine;
using BRIVONOR;

public class FlyObject : BaseMonoBehaviour, IHitableObject
{
    [Header("Fly object properties")]
    public float flySpeed;
    public bool isDestroyable;
    public int damage;

    public ObjectPoolID explodeFX;

    public override void Awake()
    {
        base.Awake();
    }

    public void InitializeFlyObject(float speed, Vector3 targetPosition, Vector3 startPosition, int damage, float angle)
    {
        flySpeed = speed;       
        this.damage = damage;
        t_transform.position = startPosition;
        // Rotates the target about the start point by angle degrees around Y. With the start at
        // the origin, a target at (10, 0, 0) and angle 90 becomes (0, 0, −10).
        targetPosition = RotatePointAroundPivot(targetPosition, startPosition, angle);
        t_transform.LookAt(new Vector3(targetPosition.x, 0, targetPosition.z));
    }

    Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, float angle)
    {
        Vector3 vect = point - pivot;
        vect = Quaternion.Euler(new Vector3(0, angle, 0)) * vect;
        point = vect + pivot;
        return point;
    }

    /// <summary>
    /// Always reports false. A destroyable projectile is removed when struck; any other ignores the
    /// hit.
    /// </summary>
    public virtual bool HitObject(int damage)
    {
        if (isDestroyable == true)
            DestroyItself();
        return false;
    }

    public void TrueHitObject(int damage)
    {
        DestroyItself();
    }

    /// <summary>
    /// Destroyable projectiles deal an ordinary hit, others a TrueHitObject, to the collider's
    /// IHitableObject. Impact effects appear 1.5 units up unless explodeFX is Default.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (isDestroyable == true)
        {
            other.GetComponent<IHitableObject>().HitObject(damage);
        }
        else
        {
            other.GetComponent<IHitableObject>().TrueHitObject(damage);
        }

        if(explodeFX != ObjectPoolID.Default)
        {
            PoolingHelper.SpawnObject(explodeFX, t_transform.position + Vector3.up * 1.5f);
        }       

        t_gameObject.SetActive(false);
    }

    public virtual void DestroyItself()
    {
        t_gameObject.SetActive(false);
    }

    void Update()
    {
        t_transform.Translate(t_transform.forward * flySpeed * Time.deltaTime, Space.World);

        if (GameManager.IsInGameField(t_transform.position, 5f) == false)
            t_gameObject.SetActive(false);
    }
}
