/*
 * Static shortcuts that pass shake and zoom requests straight to the CameraScript singleton, so
 * callers need no reference to the camera object.
 */
using UnityEngine;
using BRIVONOR;

public static class CameraHelper
{
    #region Camera Shake
    public static void ShakeCamera(float duration, float magnitude)
    {
        CameraScript.instance.ShakeCamera(duration, magnitude);
    }

    public static void ZoomCamera(float delay, float zoomTime, float zoomSize, float zoomInTime, float zoomOutTime, Vector3 zoomPosition)
    {
        CameraScript.instance.ZoomCamera(delay, zoomTime, zoomSize, zoomInTime, zoomOutTime, zoomPosition);
    }
    #endregion
}
