/*
 * Persistent singleton around MediationHandler's rewarded video: it subscribes to the video's
 * events, shows a confirm popup when a video is loaded or a fallback popup while a new one is
 * requested, and on a reward calls whatever OnVideoComplete currently holds. Callers set
 * OnVideoComplete and call RewardVideoPlay; CloseAndPlayAdVideo then closes the popup and shows
 * the video.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class RewardAdsManager : MonoBehaviour
{
    public static RewardAdsManager Instance;
    public Action OnVideoComplete;
    public Action OnVideoFailed;
    public GameObject[] AdPopups;
    public GameObject blockScreen;
    private GameObject ActivePopup;
    bool isVideoAvailable;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Removing the handlers before adding them keeps each one attached once on the shared
        // video object, even if it was attached before.
        AdDisable();
        AdEnable();
        DontDestroyOnLoad(gameObject);
        // When more than one object is tagged RewardManager, the object running this Awake
        // unsubscribes and destroys itself, so a copy loaded with a later scene gives way to the
        // one kept by DontDestroyOnLoad; Instance still points at the first.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("RewardManager");
        if (objs.Length > 1)
        {
            for (int j = 0; j < objs.Length; j++)
            {
                if (j != 0)
                {
                    AdDisable();
                    Destroy(gameObject);
                }
            }
        }
    }

    void AdEnable()
    {
        if (MediationHandler.Instance != null)
        {
            MediationHandler.Instance.RequestRewardBasedVideo();
            MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += RewardedVideoAdResultComplete;
            MediationHandler.Instance.rewardBasedVideo.OnAdClosed += RewardedVideoAdResultIncomplete;
            MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += RewardedVideoAdAvailable;
            MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += RewardedVideoAdFetchFailed;
            // Both failure handlers hang on OnAdFailedToLoad, so a load failure logs twice.
            MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += RewardedVideoAdShowFailed;
        }
    }

    void AdDisable()
    {
        if (MediationHandler.Instance != null)
        {
            MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= RewardedVideoAdResultComplete;
            MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= RewardedVideoAdResultIncomplete;
            MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= RewardedVideoAdAvailable;
            MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= RewardedVideoAdFetchFailed;
            MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= RewardedVideoAdShowFailed;

        }
    }

    public void RewardVideoPlay()
    {
        // blockScreen covers the screen while either popup is open; ActivePopup records which one
        // so CloseRewardAdPopup closes it, and CloseRewardAdPopup before any RewardVideoPlay finds
        // it null.
        if (IsAvailable())
        {
            blockScreen.SetActive(true);
            ActivePopup = AdPopups[0];
            AdPopups[0].popUp(0, 1, 0.75f);
        }
        else {
            // With no video loaded, a new load is requested and AdPopups[1] shown instead, so
            // AdPopups needs two entries.
            MediationHandler.Instance.RequestRewardBasedVideo();
            ActivePopup = AdPopups[1];
            blockScreen.SetActive(true);
            AdPopups[1].popUp(0, 1, 0.75f);
        }
    }

    public void CloseRewardAdPopup() {
        blockScreen.SetActive(false);
        ActivePopup.popUp(1, 0, 0.75f);
    }

	public void CloseAndPlayAdVideo() {
		CloseRewardAdPopup ();
        ShowRewardedAd();
    }

    private void ShowRewardedAd()
    {
        Debug.Log("RewardAd - ShowRewardedAd - Begin");
        if (MediationHandler.Instance == null) {
            Debug.Log("RewardAd - ShowRewardedAd - MediationHandler Instance = null");
            return;
        }
        Debug.Log("RewardAd - ShowRewardedAd - End");
        MediationHandler.Instance.ShowRewardBasedVideo();
    }

    public bool IsAvailable()
    {
        // The loaded state is read from the video object itself, and is false when no
        // MediationHandler exists.
        return (MediationHandler.Instance != null) ? MediationHandler.Instance.rewardBasedVideo.IsLoaded() : false;
    }

    void RewardedVideoAdResultComplete(object n, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);
        if (OnVideoComplete != null)
        {
            // This runs only on OnAdRewarded; closing the video without a reward only logs.
            OnVideoComplete();
        }
    }

    void RewardedVideoAdResultIncomplete(object n, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);
        
    }
    
    void RewardedVideoAdAvailable(object n, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);

        isVideoAvailable = true;
    }

    void RewardedVideoAdFetchFailed(object n, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);

    }

    void RewardedVideoAdShowFailed(object n, EventArgs adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);

    }
}
