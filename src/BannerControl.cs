/*
 * Owns one static AdMob banner: it builds the ad request from the stored area and consent choice,
 * tracks whether a banner has loaded, and shows or hides it at the bottom of the screen. Other
 * panels call ShowBannerAd and HideBannerAd. ShowBannerAd holds back while settings or the leave
 * dialog is open, while the rate dialog is open in scene 0, while CanShowBannerAd is false, or
 * when noads is 1. While ShowBlackBanner is set, OnGUI paints a texture strip over the banner
 * area. Nothing is requested while CurrentArea is -1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class BannerControl : MonoBehaviour
{
    public static BannerControl instance;

    public static BannerView bannerView;
    /// <summary>
    /// Set by the load event and not cleared anywhere here, so it stays true across later requests.
    /// </summary>
    public static bool IsLoaded;


    /// <summary>
    /// Cleared by transitions and checked by ShowBannerAd and the opening handler to hold the
    /// banner back.
    /// </summary>
    public static bool CanShowBannerAd=true;

    private float BannerHeight;
    public bool ShowBlackBanner;
    public Texture bannerBG;
    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }
    }

    void OnGUI()
    {
        // Draws a strip BannerHeight pixels tall across the bottom edge; BannerHeight stays 0
        // until the first RequestBanner.
        if (ShowBlackBanner)
        {
            if (!bannerBG)
            {
                Debug.LogError("Assign a Texture in the inspector.");
                return;
            }

            GUI.DrawTexture(
                new Rect(0, Screen.height-BannerHeight, Screen.width, BannerHeight),
                bannerBG, ScaleMode.StretchToFill, true, 10.0f
            );
        }
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so a banner is requested unless noads has been given
        // another value.
        if (PlayerPrefs.GetInt("noads") == 0)
        {
            RequestBanner();
        }
    }

    public void RequestBanner()
    {
        // -1 means no location has been chosen yet; the ask-location Confirm button calls this
        // again once one is.
        if (GameManager.instance.Settings.CurrentArea==-1)
        {
            return;
        }

        string adUnitId;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (LinksManager.instance.isTesting == true)
            {
                adUnitId = "ca-app-pub-3940256099942544/6300978111";
            }
            else
            {
                adUnitId = LinksManager.instance.BannerId;
            }
        }
        else
        {
            adUnitId = "unexpected_platform";
        }

        // Only one banner lives at a time: the old view is destroyed before the static reference
        // is replaced.
        if (bannerView != null)
            bannerView.Destroy();
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

         // Strip height is the banner's pixel height plus a 10-pixel margin, plus another 100 when
         // the non-Android branch set the unit id.
         BannerHeight = bannerView.GetHeightInPixels() + 10f;

        if (adUnitId == "unexpected_platform")
            BannerHeight += 100f;

        bannerView.OnAdLoaded += HandleOnAdLoaded;
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        bannerView.OnAdOpening += HandleOnAdOpened;
        bannerView.OnAdClosed += HandleOnAdClosed;

        AdRequest request = null;

        // Area 0 gets a default request; area 1 adds the npa extra, which asks AdMob for
        // non-personalized ads, unless PersonalizedAds is set. Any other area leaves request null
        // and no ad is loaded.
        if(GameManager.instance.Settings.CurrentArea == 0)
        {
            request = new AdRequest.Builder()
            .Build();
        }

        else if(GameManager.instance.Settings.CurrentArea == 1)
        {
            if(GameManager.instance.Settings.PersonalizedAds==true)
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
            return;

        bannerView.LoadAd(request);

        // IsLoaded reflects an earlier load event, so after the first successful load each new
        // request shows the banner at once instead of waiting for its own load.
        if (IsLoaded==true)
        {
            
            ShowBlackBanner = true;
            bannerView.SetPosition(AdPosition.Bottom);
            bannerView.Show();
           
        }

            
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus && IsLoaded == true)
        {
            bannerView.SetPosition(AdPosition.Bottom);
        }

    }

    void OnApplicationPause(bool pause)
    {
        if (IsLoaded == true)
        {
            bannerView.SetPosition(AdPosition.Bottom);
        }

    }
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        IsLoaded = true;
        bannerView.SetPosition(AdPosition.Bottom);
        // While any of the three popups is open the banner is left as it is; otherwise
        // CanShowBannerAd is re-allowed and the banner hidden until ShowBannerAd is called.
        if ((SettingsScript.instance.BG.activeSelf == true) || (RateTheAppScript.instance.BG.activeSelf==true)||(LeaveTheAppScript.instance.BG.activeSelf==true))
        {
            
            return;
        }
        CanShowBannerAd = true;
        bannerView.Hide();
        


    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        // Hides the banner when it opens while banners are held back or ads have been removed.
        if((CanShowBannerAd==false)||(PlayerPrefs.GetInt("noads")==1))
        {
            bannerView.Hide();
        }

        bannerView.SetPosition(AdPosition.Bottom);
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleOnAdLeftApplication(object sender, EventArgs args)
    {
    }

    public static void ShowBannerAd()
    {
        if (bannerView == null)
        {
            return;
        }
       // The checks run in order and each early return leaves the banner as it is; only the noads
       // case actively hides it.
       if(SettingsScript.instance.BG.activeSelf==true)
        {
            return;
        }

        if(PlayerPrefs.GetInt("noads")==1)
        {
            HideBannerAd();
            return;
        }
        if(SceneManager.GetActiveScene().buildIndex==0)
        {
            if(RateTheAppScript.instance.BG.activeSelf==true)
            {
                return;
            }
        }

        if (LeaveTheAppScript.instance.BG.activeSelf == true)
        {
            return;
        }
       
        if (CanShowBannerAd==false)
        {
            return;
        }

        // Before any banner has loaded, a new request is made if the device has network access,
        // and nothing is shown on this call.
        if(IsLoaded==false)
        {
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                CanShowBannerAd = true;
                instance.RequestBanner();

            }
            return;
        }
        instance.ShowBlackBanner = true;
        
        bannerView.SetPosition(AdPosition.Bottom);
        bannerView.Show();

    }

    public static void HideBannerAd()
    {
        if (bannerView == null)
        {
            return;
        }
        // Clears the black strip together with the banner.
        instance.ShowBlackBanner = false;
        bannerView.Hide();
        
        return;
    }

  
}
