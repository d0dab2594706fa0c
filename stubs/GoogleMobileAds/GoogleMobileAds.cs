// Stand-in for AdMob (GoogleMobileAds): no ad service is reached. A load makes an ad ready, a show
// is recorded; a rewarded video is never watched to its end by itself: only a test's own call to
// RaiseAdRewarded reports one.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { BottomRight }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        public bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        /// <summary>Takes the banner off the screen; here nothing is drawn.</summary>
        public void Destroy() { }
    }

    /// <summary>A full-screen ad: ready once loaded, used up by a show.</summary>
    public abstract class FullScreenAd
    {
        bool m_Loaded;
        public int timesShown;

        protected void Load() { m_Loaded = true; }
        public bool IsLoaded() { return m_Loaded; }

        public void Show()
        {
            if (!m_Loaded)
                return;
            m_Loaded = false;
            timesShown++;
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Load(); }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        /// <summary>For tests only: the service reports the video watched to its end.</summary>
        public void RaiseAdRewarded(Reward reward)
        {
            if (OnAdRewarded != null)
                OnAdRewarded(this, reward);
        }
    }
}
