/*
 * Sets up and shows Google Mobile Ads banner, interstitial and reward-based video ads alongside
 * Chartboost interstitials and rewarded video, and grants in-game currency when a rewarded video
 * completes. Awake publishes the instance in the static self field, Start preloads an interstitial
 * and the rewarded videos, and each Show method either displays a loaded ad or starts a new load
 * instead. Reward handlers subscribed in FirstRequestGoldVideo credit Managers.Player and open the
 * reward panel, and OnDestroy removes them.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds whichever instance awoke most recently and lets other code
    /// reach this component without a scene lookup.
    /// </summary>
    public static ADManager self;

    public BannerView bannerView;
    public InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    public string uidBottomAd = "ca-app-pub-0000000000000000/0000000001";
    public string uidInterstitialAd = "ca-app-pub-0000000000000000/0000000002";
    public string uidGoldVideoAd = "ca-app-pub-0000000000000000/0000000003";

    private void Awake()
    {
        self = this;
        Time.timeScale = 1;
    }
    // Use this for initialization
    void Start ()
	{
         if (Application.platform == RuntimePlatform.Android){
            Screen.sleepTimeout = SleepTimeout.NeverSleep; 
        }
        RequestInterstitial();

        // Reward handlers are subscribed here, once at start; RequestGoldVideo only reloads ads
        // and does not subscribe again.
        FirstRequestGoldVideo();
    }


    public void QuestAdmobBanner() {
        // Destroying the previous banner before creating a new one keeps at most one banner
        // referenced by this field.
        if (bannerView != null) bannerView.Destroy();
        bannerView = null;
        
        bannerView = new BannerView(uidBottomAd, AdSize.Banner, AdPosition.BottomRight);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
    }


    public void DestoryAdmobBanner() {
          if (bannerView != null) bannerView.Destroy();
          bannerView = null;  
    }
    


    public void RequestInterstitial() {
        interstitial = new InterstitialAd(uidInterstitialAd);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        Chartboost.cacheInterstitial(CBLocation.Pause);
        Chartboost.cacheInterstitial(CBLocation.Quit);
    }


    public void ShowInterstitial() {
        DestoryAdmobBanner();
        // When no ad is loaded, nothing is shown on this call; it only starts a fresh load, so the
        // ad appears only on a later call.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
           
        }
        else {
            interstitial = new InterstitialAd(uidInterstitialAd);
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
    }



    public void FirstRequestGoldVideo() {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += AddGold;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, uidGoldVideoAd);

        Chartboost.cacheRewardedVideo (CBLocation.ItemStore);
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    public void RequestGoldVideo() {
        AdRequest request = new AdRequest.Builder().Build();
        RewardBasedVideoAd.Instance.LoadAd(request, uidGoldVideoAd);

        Chartboost.cacheRewardedVideo (CBLocation.ItemStore);
    }


    public void ShowGoldVideo() {
        DestoryAdmobBanner();

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else {
            RequestGoldVideo();
        }
    }


    /// <summary>
    /// Handler for the reward-based video's OnAdRewarded event; it always grants 500 of goldId,
    /// ignoring the reward argument, then shows a one-entry reward panel with that same item and
    /// count.
    /// </summary>
    public void AddGold(object sender, Reward reward) {
        try
        {
            Managers.Player.AddItem(PlayerManager.goldId, 500);

            int[] itemIds = {PlayerManager.goldId };
            int[] counts = { 500 };

            MainUI.m_Instance.m_RewardDetailPanel.GetComponent<RewardDetailController>().Init(itemIds, counts);
            MainUI.m_Instance.OnRewardDetailPanel();
        }
        catch (Exception)
        {

        }
    }



    /// <summary>
    /// Grants a fixed 5000 of silverId for any location and ignores the reward value passed in.
    /// </summary>
    private void didCompleteRewardedVideo(CBLocation location, int reward) {
        Managers.Player.AddItem(PlayerManager.silverId, 5000);

        int[] itemIds = { PlayerManager.silverId };
        int[] counts = {5000};

        MainUI.m_Instance.m_RewardDetailPanel.GetComponent<RewardDetailController>().Init(itemIds, counts);
        MainUI.m_Instance.OnRewardDetailPanel();
    }

    public void ShowChartboostGoldVideo() {
        DestoryAdmobBanner();

        if (Chartboost.hasRewardedVideo(CBLocation.ItemStore))
        {
            Chartboost.showRewardedVideo(CBLocation.ItemStore);
        }
        else {
            Chartboost.cacheRewardedVideo(CBLocation.ItemStore);
        }
    }



    public void OnDestroy()
    {
        // Removes the same two handlers added in FirstRequestGoldVideo, so the shared events no
        // longer point at this destroyed component.
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        RewardBasedVideoAd.Instance.OnAdRewarded -= AddGold;
    }
}
