/*
 * Manages banner, interstitial and rewarded video ads from Google Mobile Ads, plus rewarded video
 * from Unity Ads, and passes each earned reward to MasterControl. Awake calls Init. When
 * PrefInfo.IsUsingAd() is true, Init requests an interstitial and a banner and then shows the
 * banner. It always loads an AdMob rewarded video and initializes Unity Ads with unityID.
 * ShowRewardedAd tries the Unity "rewardedVideo" placement first and falls back to AdMob when it
 * isn't ready; both paths grant the reward through OnRewarded. Interstitials are requested again
 * after each show, and failed loads retry after two seconds while countInitFullBanner allows.
 */
using System;
using UnityEngine.Advertisements;
using UnityEngine;
using Random = UnityEngine.Random;

using UnityEngine.SceneManagement; 
using GoogleMobileAds.Api;


public  class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Target of OnRewarded; it must be assigned in the scene, or every finished rewarded ad throws
    /// when it tries to grant the reward.
    /// </summary>
    public MasterControl masterControl; 
    
    /// <summary>
    /// Holds the first AdsManager to wake; later ones never replace it, but they still run Init in
    /// their own Awake.
    /// </summary>
    private static AdsManager instance; 
    public static AdsManager Instance
    {
        get { return instance; }
    }
    private BannerView bannerView; 
    private InterstitialAd interstitial;
    /// <summary>
    /// Set to the SDK's shared RewardBasedVideoAd.Instance on every LoadRewardBasedAd call, so all
    /// loads go through one object.
    /// </summary>
    RewardBasedVideoAd rewardBasedVideoAd;  
    public string bannerID = ""; 
    public string fullBannerID = ""; 
    public string rewardID = ""; 
    public string unityID; 
    int countInitBanner;
    /// <summary>
    /// Set after the first LoadRewardBasedAd so handlers are attached to the shared rewarded-ad
    /// object once, even though loading repeats after every close or failed show.
    /// </summary>
    bool eventLoaded;
    int count;
    /// <summary>
    /// Interstitial load attempts left before retries stop. From 2, a first failure leaves 1 and
    /// retries; a second failure leaves 0 and stops. Any successful load resets it to 2.
    /// </summary>
    int countInitFullBanner = 2; 

    private void Awake()
    {
        if (instance == null)
        {
            instance = this; 
        }
        Init(); 
    }

    public void Init()
    {
        Debug.Log("INIT AD"); 
        if (PrefInfo.IsUsingAd())
        {
            // Each request has its own try so a throw from one doesn't skip the other requests or
            // the Unity Ads setup below.
            try
            {
                RequestInterstitial();
            }
            catch
            {
            }
            try
            {
                RequestBanner();
            }
            catch
            {
            }

            // RequestBanner hides the banner right after asking for it, so this call is what makes
            // it visible.
            ShowBanner(); 
        }

        // Rewarded video and Unity Ads are set up whatever IsUsingAd returns, so rewarded ads can
        // still be offered when other ads are off.
        try
        {
            LoadRewardBasedAd();
        }
        catch
        {
            Debug.Log("LOi 2412121251124"); 
        }


        try

        {
            Advertisement.Initialize(unityID); 
        }
        catch
        {
            Debug.Log("LOi 241251124"); 
        }
    }

    public  void HideBanner()
    {
        // Does nothing until RequestBanner has created a banner.
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void ShowBanner()
    {
        // Checks the ad preference on each call, so a banner already loaded stays hidden once ads
        // are turned off.
        if (PrefInfo.IsUsingAd())
        {
            if (bannerView != null)

            {
                Debug.Log("SHOW BANNER"); 
                bannerView.Show();
            }
        }
    }


    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// Returns true only when an AdMob video was loaded and shown; the reward comes later through
    /// HandleRewardBasedVideoRewarded. Otherwise it shows a "not available" message, re-initializes
    /// Unity Ads, requests a new AdMob video and returns false.
    /// </summary>
    public bool ShowRewardAdmob()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            Debug.Log("SHOW REWARDED AD MOB AD!!!!!");
            rewardBasedVideoAd.Show();

            return true;
        }
        Controller.Instance.messagePanel.SetUp("NOT AVAILABLE", "Try again later", "Or check your connection and wait a few seconds"); 
        Controller.Instance.messagePanel.Active();

        Debug.Log("REINIT UNITY AD"); 
        Advertisement.Initialize(unityID);
        LoadRewardBasedAd();
        return false;
    }

    public void LoadRewardBasedAd()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();

        rewardBasedVideoAd.LoadAd(request, rewardID);

        // Without this guard every reload would add another set of handlers, and one rewarded
        // event would call OnRewarded several times.
        if (!eventLoaded)
        {
            eventLoaded = true;
            rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
       

        // Requests the next rewarded video as soon as one closes, so the next ShowRewardAdmob can
        // find one loaded.
        LoadRewardBasedAd(); 
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The only AdMob path that grants a reward; closing a video without this event grants
        // nothing.
        OnRewarded();
        Debug.Log("ON AD REWARED: :ADMOB"); 
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void RequestBanner()
    {
        
      
        // Creates a standard-size banner at the bottom of the screen. It loads while hidden and
        // appears only through ShowBanner.
        bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;

        bannerView.LoadAd(CreateAdRequest());
        bannerView.Hide(); 
      
    }

    /// <summary>
    /// Also called by name through Invoke strings in this class, so renaming it means changing
    /// those strings too.
    /// </summary>
    private void RequestInterstitial()
    {
        Debug.Log("LOAD LOAD INTERSITITIAL"); 

        interstitial = new InterstitialAd(fullBannerID);

        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.LoadAd(CreateAdRequest());

    }

    public void ShowInterstitial()
    {
        // With ads on and an interstitial ready, it shows it and requests a replacement two
        // seconds later. If one exists but isn't loaded yet, it requests again on the next Invoke.
        // With ads off and one loaded, nothing happens.
        if (PrefInfo.IsUsingAd() && interstitial.IsLoaded())
        {
            interstitial.Show();
            Invoke("RequestInterstitial", 2f);
        }
        else if (interstitial != null && !interstitial.IsLoaded())
        {
            Invoke("RequestInterstitial", 0f);
        }
    }


    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }


    public  void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");

        // A success restores the full retry budget for later failures.
        countInitFullBanner = 2;
    }

    public void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
        print("HandleInterstitialFAILTOLOAD Loaded event received");
        countInitFullBanner--;
        if (countInitFullBanner > 0)
        {
            Invoke("RequestInterstitial", 2f);
        }
    }
    public void ShowUnityAds()
    {
        // Unity Ads is tried first. AdMob serves only when the "rewardedVideo" placement isn't
        // ready.
        if (Advertisement.IsReady("rewardedVideo")) //Check our Ad is ready to use
        {

            Debug.Log("SHOW UNITY AD");
            var options = new ShowOptions
            {
                resultCallback = HandleAdResult

            };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Show admob");
            ShowRewardAdmob();
        }
    }

    /// <summary>
    /// Only a Finished result grants the reward. Skipped and Failed give nothing and request
    /// nothing.
    /// </summary>
    void HandleAdResult(ShowResult result)
    {
        {
            switch (result)
            {
                case ShowResult.Finished:
                    {

                        OnRewarded();

                        break;
                    }
                case ShowResult.Skipped:
                    {

                        break;
                    }
                case ShowResult.Failed:
                    {




                        break;
                    }


            }
        }
    }

    void OnRewarded()
    {
        masterControl.OnRewardedAd();
    }

    /// <summary>
    /// Public entry point for a rewarded ad; the outcome arrives later through OnRewarded, not as a
    /// return value.
    /// </summary>
    public void ShowRewardedAd()
    {
        ShowUnityAds();
    }

}
