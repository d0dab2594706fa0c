/*
 * Checks the menu's ad flow: the banner the menu loads, an interstitial that removes the banner
 * and loads a successor, and rewarded videos from AdMob and Chartboost. The videos pay only when
 * the SDK's reward event is raised by hand. Each test begins on a freshly started game from
 * GameTest, and currency is counted from what that start left.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void TheMenuShowsTheBannerAndAnInterstitialTakesItsPlace()
    {
        Assert.True(ADManager.self.bannerView.loaded);
        InterstitialAd shown = ADManager.self.interstitial;
        ADManager.self.ShowInterstitial();
        Assert.Equal(1, shown.timesShown);
        Assert.Null(ADManager.self.bannerView);
        // None is loaded now: the next call only asks for another.
        ADManager.self.ShowInterstitial();
        Assert.Equal(1, shown.timesShown);
        Assert.NotSame(shown, ADManager.self.interstitial);
        Assert.True(ADManager.self.interstitial.IsLoaded());
    }

    [Fact]
    public void AReportedAdMobVideoGrants500GoldInTheRewardPanel()
    {
        AssertShows("MainUI/FirstPanel/GoogleShop1/m_SilverNum = 5000");
        AssertShows("MainUI/FirstPanel/GoogleShop2/m_GoldNum = 500");
        AssertShows("MainUI/FirstPanel/GoogleShop2/m_NeedMoney = 0");
        int gold = Owned(PlayerManager.goldId);
        int shown = RewardBasedVideoAd.Instance.timesShown;
        // Shop item 2 is the AdMob video: buying shows it but pays nothing until the reward event
        // raised next.
        Do("GoogleShopItem#2.Buy");
        Assert.Equal(shown + 1, RewardBasedVideoAd.Instance.timesShown);
        RewardBasedVideoAd.Instance.RaiseAdRewarded(new Reward());
        Assert.Equal(gold + 500, Managers.Player.money);
        Assert.True(MainUI.m_Instance.m_RewardDetailPanel.activeSelf);

        // The menu of the first run unhooked itself when it went: one grant per video.
        Restart();
        RewardBasedVideoAd.Instance.RaiseAdRewarded(new Reward());
        // The total rises by one more 500 only, so just the new menu's handler answered.
        Assert.Equal(gold + 1000, Managers.Player.money);
    }

    [Fact]
    public void AReportedChartboostVideoGrants5000Silver()
    {
        int silver = Owned(PlayerManager.silverId);
        Do("GoogleShopItem#1.Buy");
        Assert.Contains("RewardedVideo Item Store", Chartboost.shown);
        // Shop item 1 goes to Chartboost instead; completing its video at the item store location
        // pays the 5000 silver.
        Chartboost.RaiseDidCompleteRewardedVideo(CBLocation.ItemStore, 0);
        Assert.Equal(silver + 5000, Managers.Player.silver);
        Assert.True(MainUI.m_Instance.m_RewardDetailPanel.activeSelf);
    }

    [Fact]
    public void AVideoShownAndNotReportedGrantsNothing()
    {
        int gold = Owned(PlayerManager.goldId), silver = Owned(PlayerManager.silverId);
        int shown = RewardBasedVideoAd.Instance.timesShown;
        Do("MainUI.OnGetAdReward", "wait=2", "GoogleShopItem#2.Buy", "GoogleShopItem#2.Buy", "wait=2");
        // The second tap within a second starts nothing; the first loaded the next video.
        Assert.Equal(shown + 1, RewardBasedVideoAd.Instance.timesShown);
        Assert.Equal(gold, Managers.Player.money);
        Assert.Equal(silver, Managers.Player.silver);
        Assert.False(MainUI.m_Instance.m_RewardDetailPanel.activeSelf);
    }
}
