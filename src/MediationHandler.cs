/*
 * Loads and shows one rewarded video and one interstitial through the Google Mobile Ads plug-in,
 * and is reached through the static Instance that Awake sets. Awake also requests the first
 * interstitial. The rewarded video loads only when RequestRewardBasedVideo is called, and
 * ShowRewardBasedVideo does nothing until it has loaded.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Requests and shows the rewarded video and the interstitial through the ad service.
/// </summary>
public class MediationHandler : MonoBehaviour
{
    public static MediationHandler Instance;
    public string rewardedVideoAdUnitId;
    public string interstitialAdUnitId;
    public RewardBasedVideoAd rewardBasedVideo;
    public InterstitialAd interstitial;

    void Awake()
    {
        Instance = this;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        interstitial = new InterstitialAd(interstitialAdUnitId);
        RequestInterstitial();
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    void RequestInterstitial()
    {
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        // The next interstitial is requested whether or not one was just shown.
        RequestInterstitial();
    }
}
