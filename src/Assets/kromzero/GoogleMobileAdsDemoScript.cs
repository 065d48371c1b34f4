/*
 * Start subscribes to the shared rewarded video's reward and close events and requests a first ad.
 * ShowRewardBasedVideo plays a loaded ad, or logs and requests another if none is ready. A reward
 * calls KromnZero.showDeathPanel1, and a close calls showDeathPanel2.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public string rewardedVideoAdUnitId = "extra-life-video";

    RewardBasedVideoAd rewardBasedVideo;

    void Start()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        RequestRewardBasedVideo();
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            Debug.Log("Reward based video ad is not ready yet");
            RequestRewardBasedVideo();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        KromnZero.showDeathPanel1();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        KromnZero.showDeathPanel2();
        // A new request after each close readies an ad for the next show.
        RequestRewardBasedVideo();
    }
}
