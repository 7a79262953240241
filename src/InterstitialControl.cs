/*
 * Keeps one static AdMob interstitial ready: it requests an ad on start unless ads were removed,
 * shows it on demand, and requests a replacement each time one is closed. Requests follow the same
 * area and consent rules as the banner, and nothing is requested while CurrentArea is -1. When no
 * ad is loaded and the device is online, showInterstitialAd instead makes a fresh request that
 * shows itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class InterstitialControl : MonoBehaviour
{
    public static InterstitialControl instance;
    public static InterstitialAd interstitial;

    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }
    }
    void Start()
    {
        if(PlayerPrefs.GetInt("noads")==0)
        RequestInterstitial();
    }

    public static void showInterstitialAd()
    {
        // An ad is shown only when loaded and noads is 0; showing resets GameManager's Clicks
        // count to 0.
        if (interstitial.IsLoaded()&&PlayerPrefs.GetInt("noads")==0)
        {
            GameManager.instance.Clicks = 0;
            interstitial.Show();
        }

        else
        {
            // A loaded ad with noads set falls through both branches, so nothing happens.
            if(interstitial.IsLoaded() == false && Application.internetReachability != NetworkReachability.NotReachable)
            {
                instance.RequestInterstitial(true);
            }
        }
    }

    public void RequestInterstitial(bool withShow=false)
    {
        // Area -1 means no location chosen; the ask-location Confirm button calls this again once
        // one is.
        if (GameManager.instance.Settings.CurrentArea == -1)
        {
            return;
        }

        string adUnitId;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (LinksManager.instance.isTesting == true)
            {
                adUnitId = "ca-app-pub-3940256099942544/1033173712";
            }
            else
            {
                adUnitId = LinksManager.instance.InterstitialId;
            }
        }
        else
        {
            adUnitId = "unexpected_platform";
        }

        // Each call destroys and replaces the static instance, so handlers attach to the newest ad only.
        if (interstitial != null)
            interstitial.Destroy();
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = null;

        // Area 0 builds a default request; area 1 adds the npa extra for non-personalized ads
        // unless PersonalizedAds is set; any other value leaves request null and stops below after
        // logging.
        if (GameManager.instance.Settings.CurrentArea == 0)
        {
            request = new AdRequest.Builder()
            .Build();
        }

        else if (GameManager.instance.Settings.CurrentArea == 1)
        {
            if (GameManager.instance.Settings.PersonalizedAds == true)
            {
                request = new AdRequest.Builder()
                .Build();
            }
            else
            {
                request = new AdRequest.Builder()
            .AddExtra("npa", "1")
            .Build();
            }
        }

        if (request == null)
        {
            Debug.LogError("Error on selecting the request");
            return;
        }

        // An exception thrown by LoadAd is logged rather than propagated, and the method carries
        // on to attach the handlers.
        try
        {
            // Load the interstitial with the request.
            interstitial.LoadAd(request);
        }
        catch
        {
            Debug.LogError("NoInternet");
        }

        // showInterstitialAd's fallback passes true here.
        if(withShow)
        {
            interstitial.Show();
        }
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

   
    

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
        // Requesting here keeps a fresh ad loading for the next showInterstitialAd call.
        RequestInterstitial();
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }
}
