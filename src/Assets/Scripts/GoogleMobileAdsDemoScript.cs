/*
 * Wraps the Google Mobile Ads calls for a bottom banner, an interstitial and a rewarded video,
 * reached through the SingletonMono Instance. Awake hooks two handlers onto the shared
 * rewarded-video object and OnDestroy unhooks them. A finished video either resumes a run
 * GameManager is keeping or adds the reward to the coins and refreshes three coin texts; a closed
 * one starts loading the next.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : SingletonMono<GoogleMobileAdsDemoScript>
{
    public string bannerId = "banner", interstitialId = "interstitial", rewardBasedVideoId = "rewardBasedVideo";
    private BannerView bannerView;
    private InterstitialAd interstitial;

    void Awake()
    {
        RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    void OnDestroy()
    {
        // The rewarded-video object is a shared instance; removing the handlers stops it calling
        // into this script once destroyed.
        RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    public void RequestBanner()
    {
        bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        // Nothing shows unless RequestInterstitial ran first and its ad has loaded.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void RequestRewardBasedVideo()
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), rewardBasedVideoId);
    }

    public void ShowRewardBasedVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
    }

    //Watched to the end: keep going after death, else the reward goes to the coins
    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        var manager = GameManager.Instance;
        if (manager.isKeep)
        {
            manager.InitKeep();
            return;
        }
        // The reward amount is a double; the cast drops any fraction, 2.9 giving 2.
        manager.UpdatePlayerCoin((int)args.Amount);
        manager.txtCoin.text = manager.coin.ToString();
        manager.startObj.GetComponent<StartHandler>().txtCoin.text = manager.coin.ToString();
        manager.shopObj.GetComponent<ShopHandler>().txtPlayerCost.text = manager.coin.ToString();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }
}
