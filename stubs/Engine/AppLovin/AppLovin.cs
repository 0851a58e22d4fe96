// Stand-in for the AppLovin Unity SDK and its event listener (AppLovin, AppLovinEventListener; the SDK is not available here).
// Loaded ads are available; showing one plays at once: shown, (rewarded: reward), closed.
using System;
using UnityEngine;

public static class AppLovinEventListener
{
    public static event Action onInterstitialClosed, onInterstitialLoadFiled, onInterstitialShow, onReceiveReward;

    internal static void Raise(Action e) { if (e != null) e(); }
    internal static void Shown(bool rewarded)
    {
        Raise(onInterstitialShow);
        if (rewarded) Raise(onReceiveReward);
        Raise(onInterstitialClosed);
    }
    internal static void LoadFailed() { Raise(onInterstitialLoadFiled); }
}

public static class AppLovin
{
    static bool interstitialLoaded, rewardedLoaded;

    public static void SetSdkKey(string key) { Debug.Log("AppLovin: sdk key set"); }
    public static void PreloadInterstitial() { interstitialLoaded = true; }
    public static void LoadRewardedInterstitial() { rewardedLoaded = true; }
    public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

    /// <summary>The SDK loads the next interstitial by itself, so a preloaded one stays available.</summary>
    public static void ShowInterstitial()
    {
        if (!interstitialLoaded) { AppLovinEventListener.LoadFailed(); return; }
        Debug.Log("AppLovin: interstitial shown");
        AppLovinEventListener.Shown(false);
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded) { AppLovinEventListener.LoadFailed(); return; }
        rewardedLoaded = false;
        Debug.Log("AppLovin: rewarded video shown");
        AppLovinEventListener.Shown(true);
    }
}
