// Stand-in for the Chartboost SDK: no ad service is reached. A cache makes an ad ready at its
// location and stays (the SDK caches again after a show); a show is recorded in shown; a rewarded
// video is never watched to its end by itself: only a test's own call to
// RaiseDidCompleteRewardedVideo reports one.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Pause = new CBLocation("Pause");
        public static readonly CBLocation Quit = new CBLocation("Quit");
        public static readonly CBLocation ItemStore = new CBLocation("Item Store");

        readonly string m_Name;
        CBLocation(string name) { m_Name = name; }
        public override string ToString() { return m_Name; }
    }

    public static class Chartboost
    {
        static readonly HashSet<string> s_Cached = new HashSet<string>();
        /// <summary>What was shown, in order: "Interstitial Quit", "RewardedVideo Item Store".</summary>
        public static readonly List<string> shown = new List<string>();

        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheInterstitial(CBLocation location) { s_Cached.Add("Interstitial " + location); }
        public static void showInterstitial(CBLocation location) { Show("Interstitial " + location); }
        public static void cacheRewardedVideo(CBLocation location) { s_Cached.Add("RewardedVideo " + location); }
        public static bool hasRewardedVideo(CBLocation location) { return s_Cached.Contains("RewardedVideo " + location); }
        public static void showRewardedVideo(CBLocation location) { Show("RewardedVideo " + location); }

        static void Show(string ad)
        {
            if (s_Cached.Contains(ad))
                shown.Add(ad);
        }

        /// <summary>For tests only: the service reports the video watched to its end.</summary>
        public static void RaiseDidCompleteRewardedVideo(CBLocation location, int reward)
        {
            if (didCompleteRewardedVideo != null)
                didCompleteRewardedVideo(location, reward);
        }

        internal static void Reset()
        {
            s_Cached.Clear();
            shown.Clear();
        }
    }
}
