// Stand-in for the Chartboost Unity SDK (Chartboost, CBLocation, CBImpressionError, CBExternal; the SDK is not available here).
// A cached ad is available; showing it plays at once: an interstitial is displayed and closed, a rewarded video completes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, InternetUnavailable, NetworkFailure, NoAdFound, ImpressionAlreadyVisible }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public static class CBExternal
    {
        /// <summary>True when an ad on screen took the back press; ads here close at once, so never.</summary>
        public static bool onBackPressed() { return false; }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCloseInterstitial, didClickInterstitial, didDismissInterstitial, didDisplayInterstitial, didCacheInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        /// <summary>Reward the stand-in reports for a completed video.</summary>
        public static int RewardAmount = 1;
        /// <summary>Set by a test: caching an interstitial finds no ad (no fill, or offline) and fails to load.</summary>
        public static bool NoFill;

        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), videos = new HashSet<CBLocation>();

        public static void Create() { Debug.Log("Chartboost: created"); }
        public static bool isImpressionVisible() { return false; }

        public static void cacheInterstitial(CBLocation location)
        {
            if (NoFill)
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                return;
            }
            interstitials.Add(location);
            if (didCacheInterstitial != null) didCacheInterstitial(location);
        }

        public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Remove(location))
            {
                if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
                return;
            }
            Debug.Log("Chartboost: interstitial shown at " + location);
            if (didDisplayInterstitial != null) didDisplayInterstitial(location);
            if (didCloseInterstitial != null) didCloseInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location) { videos.Add(location); }
        public static bool hasRewardedVideo(CBLocation location) { return videos.Contains(location); }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!videos.Remove(location)) return;
            Debug.Log("Chartboost: rewarded video shown at " + location);
            if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, RewardAmount);
        }
    }
}
