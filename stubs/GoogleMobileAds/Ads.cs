// Stand-in for the ad network's SDK (GoogleMobileAds.Api), a service that is not rebuilt: it
// shows no ads and reaches no network. A loaded ad stays loaded until it is shown; showing
// prints "[ads] ..." and raises the events a real network raises, in their order.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;
        private bool isLoaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        /// <summary>
        /// Shown until hidden once loaded, as the SDK does.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            isLoaded = true;
            Console.WriteLine("[ads] banner " + adUnitId + " " + size.Width + "x" + size.Height + " loaded at " + position + ": shown");
        }

        public void Show()
        {
            Console.WriteLine("[ads] banner " + adUnitId + (isLoaded ? ": shown" : ": shown, nothing loaded"));
        }

        public void Hide()
        {
            Console.WriteLine("[ads] banner " + adUnitId + ": hidden");
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool isLoaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loads at once and raises nothing here, while the SDK fetches the ad over the network
            // and reports the result later.
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void Show()
        {
            if (!isLoaded) return;
            isLoaded = false;
            Console.WriteLine("[ads] interstitial " + adUnitId + " shown and closed");
            // The ad closes inside this call here, while in the SDK OnAdClosed comes only after
            // the user dismisses the ad.
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Releases the ad: it is no longer loaded and raises no more events.
        /// </summary>
        public void Destroy()
        {
            isLoaded = false;
            OnAdClosed = null;
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private string adUnitId;
        private bool isLoaded;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            if (request == null)
            {
                if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad request" });
                return;
            }
            isLoaded = true;
            // OnAdLoaded fires inside LoadAd here, while the SDK raises it later, after a network
            // fetch.
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        /// <summary>
        /// Plays the whole video at once: opening, started, rewarded, closed. The video is used up.
        /// </summary>
        public void Show()
        {
            if (!isLoaded) return;
            isLoaded = false;
            Console.WriteLine("[ads] rewarded video " + adUnitId + " watched to the end");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            // The reward is fixed here, while in the SDK its type and amount come from the ad
            // unit's settings.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
