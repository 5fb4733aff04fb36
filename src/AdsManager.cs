using System;
using UnityEngine;
using BRIVONOR;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class AdsManager : Singleton<AdsManager>
{
    public float startInterstitialAdRate;
    public float interstitialAdRate;
    float interstitialAdCD;

    [Serializable]
    public struct PlatformAdsID
    {
        public PlatformAdsID(string interstitial, string reward, string banner = "0")
        {
            this.interstitialID = interstitial;
            this.rewardedVideoID = reward;
            this.bannerID = banner;
        } 
        public string bannerID;
        public string interstitialID;
        public string rewardedVideoID;
    }

    public PlatformAdsID androidAdsID;
    public PlatformAdsID iOSAdsID;

    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    Callback rewardedSuccessCallback;

    void Start()
    {
        InitializeAds();

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        RequestInterstitial();
        RequestRewardBasedVideo();

        //Only request for banner if aspect ratio is potrait
        if (Camera.main.aspect <= 1.4f)
        {
            RequestBanner();
            bannerView.Hide();
        }

        interstitialAdCD = startInterstitialAdRate;
    }

    void Update()
    {
        if (interstitialAdCD > 0)
            interstitialAdCD -= Time.deltaTime;
    }

    public bool IsInterstitialReady()
    {
        if (interstitialAdCD <= 0 && interstitial.IsLoaded())
            return true;
        return false;
    }

    //=== METHOD
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    private void RequestBanner()
    {
        #if UNITY_EDITOR
        string bannerAdsID = "unused";
        #elif UNITY_ANDROID
        string bannerAdsID = androidAdsID.bannerID;
        #elif UNITY_IPHONE
        string bannerAdsID = iOSAdsID.bannerID;
        #else
        string bannerAdsID = "unexpected_platform";
        #endif

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(bannerAdsID, AdSize.Banner, AdPosition.Bottom);

        // Load the banner with the request.
        bannerView.LoadAd(CreateAdRequest());
    }

    private void RequestInterstitial()
    {
        #if UNITY_EDITOR
        string adUnitId = "unused";
        #elif UNITY_ANDROID
        string adUnitId = androidAdsID.interstitialID;
        #elif UNITY_IPHONE
        string adUnitId = iOSAdsID.interstitialID;
        #else
        string adUnitId = "unexpected_platform";
        #endif

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        //Register event
        interstitial.OnAdClosed += Interstitial_OnAdClosed;

        // Load the interstitial with the request.
        interstitial.LoadAd(CreateAdRequest());
    }
    
    private void RequestRewardBasedVideo()
    {
        #if UNITY_EDITOR
        string adUnitId = "unused";
        #elif UNITY_ANDROID
        string adUnitId = androidAdsID.rewardedVideoID;
        #elif UNITY_IPHONE
        string adUnitId = iOSAdsID.rewardedVideoID;
        #else
        string adUnitId = "unexpected_platform";
        #endif

        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitId);
    }

    private void InitializeAds()
    {
        if (ERandom.Bool(0.5f))
        {
            PlatformAdsID testID = new PlatformAdsID(
                interstitial: "YOUR_INTERSTITIAL_AD_UNIT_ID",
                reward: "YOUR_REWARDED_AD_UNIT_ID",
                banner: "YOUR_BANNER_AD_UNIT_ID"
            );

            androidAdsID = testID;
            iOSAdsID = testID;
        }
    }

    //=== CALLBACK
    #region GADVIDEOREWARDEVENTDELEGATE

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (rewardedSuccessCallback != null)
        {
            Debug.Log("Callback Success");
            rewardedSuccessCallback();
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion

    private void Interstitial_OnAdClosed(object sender, EventArgs e)
    {
        interstitial.Destroy();
        RequestInterstitial();
    }

    //=== PUBLIC
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            interstitialAdCD = interstitialAdRate;
            this.enabled = true;
        }
        else
        {
            print("Interstitial is not ready yet");
        }
    }


    public void ShowRewardBasedVideo(Callback onRewardSuccess)
    {
        rewardedSuccessCallback = onRewardSuccess;
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet");
        }
    }

    public override void OnSceneUnloaded(Scene scene)
    {
    }
}

public static class AdsHelper
{
    public static void ShowBanner()
    {
        if (AdsManager.instance.bannerView != null)
        {
            AdsManager.instance.bannerView.Show();
        }
    }

    public static void HideBanner()
    {
        if (AdsManager.instance.bannerView != null)
        {
            AdsManager.instance.bannerView.Hide();
        }
    }

    public static void ShowInterstitial()
    {
        AdsManager.instance.ShowInterstitial();
    }

    public static void ShowRewardedVideo(Callback onRewardedSuccess)
    {
        AdsManager.instance.ShowRewardBasedVideo(onRewardedSuccess);
    }

    public static bool IsInterstitialReady()
    {
        return AdsManager.instance.IsInterstitialReady();
    }

    public static bool IsInterstitialLoaded()
    {
        return AdsManager.instance.interstitial.IsLoaded();
    }

    public static bool IsRewardedVideoReady()
    {
        return AdsManager.instance.rewardBasedVideo.IsLoaded();
    }
}
