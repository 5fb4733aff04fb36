/*
 * Singleton for sharing and rating. ShareImage captures the current screen to a timestamped PNG
 * under the persistent data path. Outside the editor, it passes that file to an Android
 * ACTION_SEND intent with the configured title, the message and a store link built in Awake from
 * the app identifier. isProcessing lets only one capture run at a time, and RateGame opens the
 * app's store page.
 */
using UnityEngine;
using BRIVONOR;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class SocialHelper : Singleton<SocialHelper> {
    [Header("Game Sharing")]
    public string shareTitle;
    [TextArea]
    public string shareMessage;

    private string strStoreLink;
    private bool isProcessing;

    public override void Awake()
    {
        base.Awake();

        strStoreLink = "http://play.google.com/store/apps/details?id=" + Application.identifier;
    }

    #region Sharing
    public void ShareImage()
    {
        // Calls made while a capture is in progress are dropped.
        if (!isProcessing)
        {
            StartCoroutine(IECaptureScreenshot());
        }
    }

    public IEnumerator IECaptureScreenshot()
    {
        isProcessing = true;

        // Reading pixels must wait until rendering for the frame is finished; earlier, the texture
        // could hold an incomplete image.
        yield return new WaitForEndOfFrame();
        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, true);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] dataToSave = tex.EncodeToPNG();
        // Texture2D is not released by garbage collection, so it is destroyed once the PNG bytes
        // exist.
        Destroy(tex);

        // The name has one-second resolution, so two captures in the same second write the same
        // file.
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        File.WriteAllBytes(destination, dataToSave);

        if(!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage + "\nDownload the game on Play store at: \n" + strStoreLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareTitle);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
        // isProcessing stays set for one more frame after the share activity is started.
        yield return new WaitForEndOfFrame();

        isProcessing = false;
    }

    public void RateGame()
    {
        // The market scheme asks Android to open the store app directly at this app's page.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    #endregion
}
