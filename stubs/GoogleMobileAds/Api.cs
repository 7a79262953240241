// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: a plain replacement that shows no
// ads. An ad loads on the next frame unless the device is offline or there is no request; showing one reports
// its events as the SDK would, and the start prints what a player would have seen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
            public AdRequest Build() => request;
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public AdSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeTemplateAd { }

    static class AdLoader
    {
        public static void Load(AdRequest request, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            Engine.Later(() =>
            {
                if (request != null && Application.internetReachability != NetworkReachability.NotReachable) loaded();
                else failed(new AdFailedToLoadEventArgs { Message = request == null ? "No ad request" : "Network Error" });
            });
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { AdUnitId = adUnitId; Size = adSize; }
        public string AdUnitId { get; }
        public AdSize Size { get; }
        public AdRequest Request { get; private set; }
        public bool IsShown { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Request = request;
            AdLoader.Load(request, () => OnAdLoaded?.Invoke(this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public float GetHeightInPixels() => Size.Height * 2;
        public void SetPosition(AdPosition position) { }
        public void Show() => Shown(true);
        public void Hide() => Shown(false);
        public void Destroy() => Shown(false);

        void Shown(bool shown)
        {
            if (shown != IsShown) Engine.Notes.Add(shown ? "banner ad shown" : "banner ad hidden");
            IsShown = shown;
        }
    }

    // What the interstitial and the rewarded video share: a load, and a show that uses the load up.
    public abstract class FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public AdRequest Request { get; private set; }
        public bool IsLoaded() => loaded;

        protected void Load(AdRequest request)
        {
            Request = request;
            AdLoader.Load(request, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        protected bool UseLoad(string shown)
        {
            if (!loaded) return false;
            loaded = false;
            Engine.Notes.Add(shown);
            return true;
        }

        protected void Opening() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
        public void Destroy() => loaded = false;
    }

    public class InterstitialAd : FullScreenAd
    {
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
        public string AdUnitId { get; }
        public void LoadAd(AdRequest request) => Load(request);

        // The ad covers the screen until the player closes it, a frame later.
        public void Show()
        {
            if (!UseLoad("interstitial ad shown")) return;
            Opening();
            Engine.Later(Closed);
        }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load(request);

        // The player watches the video to the end: opening, reward and close follow on the next frames.
        public void Show()
        {
            if (!UseLoad("rewarded video shown")) return;
            Engine.Later(Opening, 1);
            Engine.Later(() => OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 }), 2);
            Engine.Later(Closed, 3);
        }
    }
}
