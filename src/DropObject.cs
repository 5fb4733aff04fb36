/*
 * Moves and expires a dropped item. InitializeDropObject sets a launch velocity and resets the
 * timers. Each Update applies drag and gravity, moves, spins and bounces the item, clamps it to
 * the game field, and then runs the lifetime and pickup checks. Subclasses override OnCollected to
 * apply their effect after the base sound.
 */
using BRIVONOR;
using UnityEngine;

public class DropObject : BaseMonoBehaviour {
    [Range(0, 1)]
    [Header("Item transform")]
    public float bounceMagnitude;
    public float dragMagnitude;
    public float rotateSpeed;

    [Header("Item life time")]
    public float availableTime;
    private float availableTimeCD;

    public float uncollectableTime;

    public float fadeOutTime;
    public float flashRate;
    private float flashRateCD;

    [Header("Audio")]
    public AudioID collectAudioID;

    public static float magnetRange;
    public static float originalMagnetRange;
    public static float moveSpeed;
    public static float originalMoveSpeed;
    private static float collectRange = 2f;

    public override void Awake() {
        base.Awake();
        // The first child holds the visuals, so blinking can toggle it without stopping this
        // object's Update.
        renderer_gameObject = t_transform.GetChild(0).gameObject;
    }

    private GameObject renderer_gameObject;
    private Vector3 currentFlyForce;
    private bool isStopY;

    public void InitializeDropObject(Vector3 startForce) {
        currentFlyForce = startForce;
        isStopY = false;
        flashRateCD = 0f;
        availableTimeCD = availableTime;
        renderer_gameObject.SetActive(true);
    }

    private void Update() {
        float x = 0, y = 0, z = 0;
        // Drag/Slow down
        if (Mathf.Abs(currentFlyForce.x) > 0.1f || Mathf.Abs(currentFlyForce.z) > 0.1f) {
            Vector2 xzDirection = new Vector2(currentFlyForce.x, currentFlyForce.z);
            // Drag removes dragMagnitude * deltaTime from the horizontal speed along its own
            // direction; once both x and z are at most 0.1, the else branch zeroes them.
            xzDirection += (xzDirection * -1).normalized * dragMagnitude * Time.deltaTime;
            x = xzDirection.x;
            z = xzDirection.y;
        } else {
            x = 0;
            z = 0;
        }

        // Set gravity
        if (!isStopY)
            y = currentFlyForce.y + Physics.gravity.y * Time.deltaTime;
        currentFlyForce.Set(x, y, z);

        t_transform.position += currentFlyForce * Time.deltaTime;
        t_transform.RotateAroundY(rotateSpeed * Time.deltaTime);

        // On a downward crossing below y = 0, the vertical speed is reversed and scaled by
        // bounceMagnitude (0 to 1), so -5 with 0.5 becomes 2.5; below 0.2 the item snaps to the
        // ground and y stays 0 from then on.
        if (t_transform.position.y < 0 && currentFlyForce.y < 0) {
            currentFlyForce.Set(currentFlyForce.x, -currentFlyForce.y * bounceMagnitude, currentFlyForce.z);
            if (currentFlyForce.y < 0.2f) {
                t_transform.SetY(0);
                isStopY = true;
            }
        }

        t_transform.position = GameManager.GetPositionInGameField(t_transform.position);

        CheckObjectAvailable();
        CheckObjectCollected();
    }

    private void CheckObjectCollected() {
        // availableTime - availableTimeCD is the time since InitializeDropObject; with
        // uncollectableTime 0.5, pickup and magnet pull start half a second after spawning.
        if (availableTime - availableTimeCD < uncollectableTime) return;
        
        if (Vector3.Distance(t_transform.position, MainCharacter.GetPlayerPosition()) < collectRange) {
            var eatFX = PoolingHelper.SpawnObject(ObjectPoolID.FX_CollectItem).transform;

            eatFX.position = MainCharacter.GetPlayerPosition();
            eatFX.parent = MainCharacter.instance.t_transform;
            OnCollected();
            t_gameObject.SetActive(false);
        }

        if (Vector3.Distance(t_transform.position, MainCharacter.GetPlayerPosition()) < magnetRange) {
            t_transform.position = Vector3.MoveTowards(t_transform.position, MainCharacter.GetPlayerPosition(), moveSpeed * Time.deltaTime);
        }
    }

    private void CheckObjectAvailable() {
        availableTimeCD -= Time.deltaTime;
        // In the last fadeOutTime seconds, the visuals toggle every flashRate seconds; once the
        // timer passes zero, the item is deactivated.
        if (availableTimeCD <= fadeOutTime) {
            if (flashRateCD <= 0) {
                renderer_gameObject.SetActive(!renderer_gameObject.activeInHierarchy);
                flashRateCD = flashRate;
            }
            flashRateCD -= Time.deltaTime;

            if (availableTimeCD < 0) {
                t_gameObject.SetActive(false);
            }
        }
    }

    public virtual void OnCollected() {
        if (collectAudioID != AudioID.None) {
            AudioHelper.PlayAudio(collectAudioID);
        }
    }
}
