/*
 * Shows Google Mobile Ads rewarded videos and interstitials, and falls back to the UnityAds
 * singleton when a Google ad is not loaded. Awake keeps one persistent instance as the shared
 * reference. Start initializes the SDK, requests both ad types and subscribes to the rewarded
 * video events. Failed loads and closed ads arm per-type timers that Update counts down before
 * requesting again, and failure counters cap how many retries are armed. TextString collects a
 * running trace of ad events, and a completed rewarded video refills energy through SaveManager.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.UI;

public class Advertisment : MonoBehaviour
{
    /// <summary>
    /// Replaced on every RequestInterstitial call, which destroys the previous ad object first.
    /// </summary>
    private InterstitialAd interstitial;
    /// <summary>
    /// The shared RewardBasedVideoAd.Instance, assigned in Start, so every method that reads it
    /// depends on Start having run.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
    public Text TextString;
    /// <summary>
    /// Seconds counted by Update while isRewardedAdFailedTimerRunning is set; reaching FetchTime
    /// triggers a new rewarded request.
    /// </summary>
    private float NextAdFetchTimer;
    private bool isRewardedAdFailedTimerRunning;
    private float InterstitialAdFetchTimer;
    private bool isInterstitialAdFailedTimerRunning;
    /// <summary>
    /// Rewarded retry delay: set to 25 s by a failed load and to 2 s by a closed ad.
    /// </summary>
    private float FetchTime = 25f;
    private float InterstitialFetchTimeLimit = 10.0f;
    /// <summary>
    /// Once a counter reaches ADsMaxFailedCountLimit no further retry is armed; the rewarded count
    /// is reset only when a Google rewarded video is shown, and the interstitial count only when an
    /// interstitial is shown.
    /// </summary>
    private int RewardedAdsFailedCount = 0;
    private int InterstitialAdsFailedCount = 0;
    private int ADsMaxFailedCountLimit = 10;
    private bool isShownad;
    /// <summary>
    /// Used only by RequestInterstitial; the rewarded request uses its own local.
    /// </summary>
    private AdRequest request;
    public static Advertisment AdvertismentManagerRef = null;

    //Google Mediation settings
    string Game_appId = "ca-app-pub-0000000000000000~0000000000";
    string Rewarded_Mediation_adUnitId = "ca-app-pub-0000000000000000/0000000000";
    string FullScreen_Mediation_UnitId = "ca-app-pub-0000000000000000/0000000001";

    void Awake()
    {      
        DontDestroyOnLoad(transform.gameObject);
        // Only the first instance survives scene loads and becomes the shared reference; a copy from a
        // reloaded scene goes, so that the shared rewarded video has one listener.
        if (AdvertismentManagerRef == null) //if there is no reference make this ref
        {
            AdvertismentManagerRef = this;
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
    
    private void Start()
    {
        // Returns early on any instance that is not the shared reference, so a duplicate never
        // initializes the SDK or subscribes the handlers a second time.
        if (AdvertismentManagerRef != this) return;
        MobileAds.Initialize(Game_appId);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        //load reward ads
        RequestRewardBasedVideo();
 
        //load interstatials
        RequestInterstitial();
        //subscribe to the rewarded video events
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailed;
        // TextString must be assigned in the inspector, since every handler appends to it.
        TextString.text += ", Initialized";
    }

    private void Update()
    {
        // The two countdowns run independently; for example, after a rewarded failure at 60 fps,
        // about 1500 frames pass before the 25 s delay expires.
        if(isRewardedAdFailedTimerRunning)
        {
            NextAdFetchTimer += Time.deltaTime;
            if(NextAdFetchTimer >= FetchTime)
            {
                NextAdFetchTimer = 0f;
                // Clearing the flag together with the timer makes each expiry send exactly one
                // request.
                isRewardedAdFailedTimerRunning = false;
                RequestRewardBasedVideo();
            }
        }
        if(isInterstitialAdFailedTimerRunning)
        {
            InterstitialAdFetchTimer += Time.deltaTime;
            if(InterstitialAdFetchTimer >= InterstitialFetchTimeLimit)
            {
                InterstitialAdFetchTimer = 0f;
                isInterstitialAdFailedTimerRunning = false;
                RequestInterstitial();
            }
        }
    }


    private void RequestRewardBasedVideo()
    {
       AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, Rewarded_Mediation_adUnitId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        TextString.text += ", LoadedCallback";
        // Cancels any pending retry but leaves the failure count unchanged.
        isRewardedAdFailedTimerRunning = false;
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {       
        // Grants one unit of energy through SaveManager.
        SaveManager.SaveManagerRef.RefillEnergyBar(1);
        TextString.text += ", RewardedENERGY";
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // After a video is consumed, the next one is fetched 2 s later through the Update
        // countdown.
        FetchTime = 2f;
        isRewardedAdFailedTimerRunning = true;
        NextAdFetchTimer = 0f;
        TextString.text += ", ClosedCallback";
    }

    public void HandleRewardBasedVideoFailed(object sender, AdFailedToLoadEventArgs args)
    {
        // Example: failures 1 to 9 each arm a 25 s retry; the 10th gives 10 < 10 false, so loading
        // stops after ten attempts in all.
        RewardedAdsFailedCount++;
        FetchTime = 25f;
        if(RewardedAdsFailedCount < ADsMaxFailedCountLimit)
        {
            isRewardedAdFailedTimerRunning = true;
            NextAdFetchTimer = 0f;
        }
        TextString.text += ", FailedCallback: " + args.Message;       
    }

    /// <summary>
    /// Public manual reload; it does not touch the retry timer or the failure count.
    /// </summary>
    public void RequestRewardedAds()
    {
                RequestRewardBasedVideo();           
                TextString.text += ", RequestRewardedVideoAds";             
    }
    
    public void ShowRewardedAds()
    {
      // Prefers a loaded Google video, then a ready Unity Ads rewarded video; if neither is
      // available, nothing is shown.
      if (this.rewardBasedVideo.IsLoaded()) 
      {   
           TextString.text += ", Show";
           this.rewardBasedVideo.Show();
           isRewardedAdFailedTimerRunning = false;
           RewardedAdsFailedCount = 0;
      }
         else if (UnityAds.UnityAdsRef.isRewardedVideoAvailable()) 
            {
                    UnityAds.UnityAdsRef.ShowRewardedAds();
             }    
    }

    public bool isRewardedAdLoaded ()
    {
        return (this.rewardBasedVideo.IsLoaded());
    }
   

    /// <summary>
    /// Clears the retry flag, discards the old ad, then builds, loads and subscribes a new ad
    /// object, so its handlers belong only to the current interstitial.
    /// </summary>
    public void RequestInterstitial()
    {
        isInterstitialAdFailedTimerRunning = false;
        TextString.text += ", RequestInterstitial";
        if (interstitial != null) {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(FullScreen_Mediation_UnitId);
        request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdFailedToLoad += InterstitialFailed;
        interstitial.OnAdLoaded += InterstitialisLoaded;
        interstitial.OnAdClosed += InterstitialClosed;
    }

    public void ShowFullScreen()
    {
        ShowInterstitialAd();
    }

    /// <summary>
    /// Returns true in both branches; the fallback starts a Unity Ads coroutine that waits until
    /// the non-rewarded video is ready.
    /// </summary>
    public bool ShowInterstitialAd()
    {
        if (interstitial.IsLoaded())
        {
            TextString.text += ", ShowInterstitialAd";
            Debug.Log("ShowInterstitialAd");
            interstitial.Show();
            InterstitialAdsFailedCount = 0;
            // The next load starts when the shown ad closes (InterstitialClosed), not while it is on screen.
            return (true);
        }
        else 
        {
            UnityAds.UnityAdsRef.ShowFullScreenUnityAds();
            return true;
        }
    }

    public bool isInterstitialsLoaded()
    {
        return (this.interstitial.IsLoaded());
    }

    public void InterstitialFailed(object sender, AdFailedToLoadEventArgs args)
    {
        // Retries every 10 s; as with rewarded ads, the tenth failure in a row arms no further
        // retry.
        InterstitialAdsFailedCount++;
        if (InterstitialAdsFailedCount < ADsMaxFailedCountLimit)
        {
            isInterstitialAdFailedTimerRunning = true;
            InterstitialAdFetchTimer = 0f;
        }
        TextString.text += ", Failed : " + args.Message;
    }
    /// <summary>
    /// Stops a pending retry countdown, since an ad is now available.
    /// </summary>
    public void InterstitialisLoaded(object sender, EventArgs args)
    {
        //Handle the interstitial loaded event.
        isInterstitialAdFailedTimerRunning = false;
        InterstitialAdFetchTimer = 0f;
        TextString.text += ", InterstitialisLoaded";
        Debug.Log(("InterstitialLoaded  to Loaded"));
    }
    public void InterstitialClosed(object sender, EventArgs args)
    {
        // Loading a replacement here also destroys the closed ad inside RequestInterstitial.
        RequestInterstitial();
    }
}
