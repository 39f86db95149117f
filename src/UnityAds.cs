/*
 * Wraps Unity Ads for the Advertisment fallbacks. Start initializes the SDK with the game ID.
 * Rewarded and non-rewarded videos are shown through coroutines that yield each frame until their
 * placement is ready. Only a rewarded view reported as Finished refills energy through
 * SaveManager. Awake keeps the object across scene loads and sets the static reference.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
    //ADs
    public static UnityAds UnityAdsRef;
    string UnityAdsGameID = "YOUR_UNITY_ADS_GAME_ID";
    string Unity_NonRewardedPlacementID = "video";
    string Unity_RewardedPlacementID = "rewardedVideo";

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // Each new instance overwrites the reference, so it points to the most recently awakened
        // one.
        UnityAdsRef = this;
    }

    // Use this for initialization
    private void Start()
    {
        Advertisement.Initialize(UnityAdsGameID);
    }

    
    /// <summary>
    /// Shows the advertise when ready. Waits unitll advertisement Gets Loaded
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAdWhenReady()
    {
        // The loop yields every frame until the rewarded placement is ready.
        while (!Advertisement.IsReady(Unity_RewardedPlacementID))
        {
            yield return null;
        }
        var options = new ShowOptions();
        // Without this callback, a finished rewarded video would grant nothing.
        options.resultCallback = HandleShowResult;
        Advertisement.Show(Unity_RewardedPlacementID,options);
    }

    public void ShowRewardedAds()
    {
        // Each call starts its own waiting coroutine.
        StartCoroutine(ShowAdWhenReady());
    }
  

    public bool isAdsShowing()
    {
        return (Advertisement.isShowing);
    }

    public bool isRewardedVideoAvailable()
    {
        if (Advertisement.IsReady(Unity_RewardedPlacementID))
        {
            return (true);
        }
        return false;
    }

    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Skipped or failed results grant no energy.
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            SaveManager.SaveManagerRef.RefillEnergyBar(1);
        }
    }
    #region FULLSCREENBANNER_ADS
    public void ShowFullScreenUnityAds()
    {
        StartCoroutine(ShowFullScreenAdWhenReady());
    }
    IEnumerator ShowFullScreenAdWhenReady()
    {
        while (!Advertisement.IsReady(Unity_NonRewardedPlacementID))
        {
            yield return null;
        }

        // Shown without options, so this video has no result callback and gives no reward.
        Advertisement.Show(Unity_NonRewardedPlacementID);
    }
    public bool isFullScreenVideoAvailable()
    {
        if (Advertisement.IsReady(Unity_NonRewardedPlacementID))
        {
            return (true);
        }
        return false;
    }
    #endregion
}
