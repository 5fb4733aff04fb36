/*
 * Home menu actions for UI buttons. They include scene changes that reset the time scale, and a
 * Play action that leads to the tutorial until a saved flag says it was played. There is also an
 * ad before returning home, store and rating links, and a screenshot share. Sharing runs as a
 * coroutine guarded by isProcessing. It saves a PNG of the screen and, outside the editor, hands
 * it to an Android ACTION_SEND intent with the share message and a store link built in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class HomeControl : MonoBehaviour
{
    [Header("Game Sharing")]
    public string shareTitle;
    [TextArea]
    public string shareMessage;

    private string strStoreLink;
    private bool isProcessing;
    private string androidStoreURL = "https://play.google.com/store/apps/developer?id=Example+Game+Studio";
    private string iosStoreURL = "https://itunes.apple.com/us/developer/example-game-studio/idYOUR_DEVELOPER_ID";
    private string striOSAppID = "YOUR_IOS_APP_ID";

    // Use this for initialization
    void Start ()
    {
        strStoreLink = "http://play.google.com/store/apps/details?id=" + Application.identifier;
    }

    #region Utility
    public void PlayTutorial()
    {
        // Time.timeScale is global and survives a scene load, so a paused or slowed game would
        // otherwise carry over into the next scene.
        Time.timeScale = 1;
        SceneController.instance.LoadScene(SceneIndex.Tutorial);
    }

    public void PlayGame()
    {
        Time.timeScale = 1;
        // With no saved value the default false applies, so the first Play goes to the tutorial.
        if(DataManager.LoadBool(GameData.Game_PlayTutorial, false))
        {
            SceneController.instance.LoadScene(SceneIndex.MainGame);
        }
        else
        {
            PlayTutorial();
        }
    }

    public void GoToShop()
    {
        SceneController.instance.LoadScene(SceneIndex.Shop);
    }

    public void GoHomeAndWatchAds()
    {
        // When a rewarded video is ready, GoHome is its callback, so the scene change waits on the
        // ad. Otherwise an interstitial is requested and home loads at once.
        if(AdsHelper.IsRewardedVideoReady())
        {
            AdsHelper.ShowRewardedVideo(GoHome);
        }
        else
        {
            AdsHelper.ShowInterstitial();
            GoHome();
        }
    }

    public void GoHome()
    {
        Time.timeScale = 1;
        SceneController.instance.LoadScene(SceneIndex.Home);
    }

    public void GoToStore()
    {
        // Opens the developer's page on the Android store, not this app's page.
        Application.OpenURL(androidStoreURL);
    }
    #endregion

    #region Sharing
    public void RateApp()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void ShareScreenshot()
    {
        ShareImage();
    }

    public void ShareImage()
    {
        // A tap while a capture is running is ignored.
        if (!isProcessing)
        {
            StartCoroutine(IECaptureScreenshot());
        }
    }

    public IEnumerator IECaptureScreenshot()
    {
        isProcessing = true;

        // ReadPixels has to wait for the end of the frame so that the screen is fully rendered.
        yield return new WaitForEndOfFrame();
        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, true);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] dataToSave = tex.EncodeToPNG();
        // Texture2D memory is not freed by garbage collection, so the texture is destroyed as soon
        // as the PNG bytes exist.
        Destroy(tex);

        // File names go down to the second, so two captures within one second overwrite each
        // other.
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        File.WriteAllBytes(destination, dataToSave);

        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The saved file is passed as the intent's stream through a file path URI.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage + "\nDownload the game on Play store at: \n" + strStoreLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareTitle);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
        // The flag is cleared one frame after the share activity starts, which allows the next
        // capture.
        yield return new WaitForEndOfFrame();

        isProcessing = false;
    }

    void ShareScreenshotIOS()
    {
        string screenshotName = "screenshot.png";
        string screenshotPath = Application.persistentDataPath + "/" + screenshotName;

        if (File.Exists(screenshotPath))
        {
            File.Delete(screenshotPath);
        }

        Application.CaptureScreenshot(screenshotName);

        StartCoroutine(IEShareScreenshotIOS(screenshotPath));
    }

    IEnumerator IEShareScreenshotIOS(string screenshotPath)
    {
        while (!File.Exists(screenshotPath))
        {
            yield return new WaitForSeconds(0.05f);
        }
    }
    #endregion
}
