using UnityEngine;
using System.Collections;
using BRIVONOR;

public class CameraScript : Singleton<CameraScript> {
    // The camera's resting place: a shake and a zoom both start from it and go back to it.
    private Vector3 originalPosition;

    void Start()
    {
        originalPosition = t_transform.position;
        // The aspect ratio maps onto 0..1 from 1.33 (4:3) to 1.77 (16:9); Lerp clamps ratios
        // outside that range. A 4:3 screen gets fov 53 and pitch 56.5, a 16:9 screen gets fov 45
        // and pitch 53.
        var ratio = Camera.main.aspect;

        var ratio_value = Mathf.Lerp(0, 1, (ratio - 1.33f) / (1.77f - 1.33f));
        var fov = Mathf.Lerp(45f, 53f, 1 - ratio_value);
        var pitch = Mathf.Lerp(53, 56.5f, 1 - ratio_value);

        Camera.main.fieldOfView = fov;
        Camera.main.transform.SetLocalRotationX(pitch);
    }

    #region Camera Shake
    public void ShakeCamera(float duration, float magnitude)
    {
        // Stopping everything first keeps an earlier shake from running on over this one. Note that
        // this also stops a running zoom; the shake ends at the resting place.
        StopAllCoroutines();
        StartCoroutine(IEShake(duration, magnitude));
    }

    public void ZoomCamera(float delay, float zoomTime, float zoomSize, float zoomInTime, float zoomOutTime, Vector3 zoomPosition)
    {
        StartCoroutine(IEZoom(delay, zoomTime, zoomSize, zoomInTime, zoomOutTime, zoomPosition));
    }

    IEnumerator IEZoom(float delay, float zoomTime, float zoomSize, float zoomInTime, float zoomOutTime, Vector3 zoomPosition)
    {
        yield return new WaitForSeconds(delay);
        Vector3 originalCamPosition = originalPosition;
        // Moves the camera the share 1 - 1/zoomSize of the way to the target, so a zoomSize of 2
        // goes halfway and 1 does not move at all.
        Vector3 maxZoomCamPosition = Vector3.Lerp(originalCamPosition, zoomPosition, 1 - (1 / zoomSize));
        float zoomInTimeCD = zoomInTime;
        while (zoomInTimeCD > 0)
        {
            zoomInTimeCD -= Time.deltaTime;

            // t goes from 1 to 0, so the camera moves from the original position to the zoomed
            // position.
            t_transform.position = Vector3.Lerp(maxZoomCamPosition, originalCamPosition, zoomInTimeCD / zoomInTime);

            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(zoomTime);
        float zoomOutTimeCD = zoomOutTime;
        while (zoomOutTimeCD > 0)
        {
            zoomOutTimeCD -= Time.deltaTime;

            // t goes from 1 to 0, so the camera moves from the zoomed position back to the
            // original.
            t_transform.position = Vector3.Lerp(originalCamPosition, maxZoomCamPosition, zoomOutTimeCD / zoomOutTime);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator IEShake(float duration, float magnitude)
    {
        float elapsed = 0f;
        var originalCamPos = originalPosition;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // Full strength for the first 75% of the duration, then a linear fall to 0. At 87.5%
            // the damper is 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            t_transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }
        // The resting place is restored exactly, so no random offset is left behind.
        t_transform.position = originalCamPos;
    }
    #endregion
}
