// Stand-in for the AdColony Unity SDK (AdColony, AdColonyAd; the SDK is not available here).
// Configured zones have a video available; a video shown through ShowV4VC plays at once and is reported finished and rewarded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdColonyAd
{
    public string zoneId;
    public bool shown;
    public string toString() { return "AdColonyAd zone=" + zoneId + " shown=" + shown; }
}

public static class AdColony
{
    public static event Action<bool, string, int> OnV4VCResult;
    public static event Action<bool> OnVideoFinished;
    public static event Action<AdColonyAd> OnVideoFinishedWithInfo;
    public static event Action<bool, string> OnAdAvailabilityChange;

    /// <summary>Currency name and amount the stand-in reports for a V4VC video.</summary>
    public static string RewardName = "coins";
    public static int RewardAmount = 1;

    static readonly HashSet<string> zones = new HashSet<string>();
    static string customId;

    public static void SetCustomID(string id) { customId = id; }

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        foreach (string zone in zoneIds)
            if (zones.Add(zone) && OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone);
    }

    public static bool IsV4VCAvailable(string zoneId) { return zones.Contains(zoneId); }

    public static bool ShowV4VC(bool popup, string zoneId)
    {
        if (!zones.Contains(zoneId)) return false;
        Debug.Log("AdColony: video shown in zone " + zoneId + " for " + customId);
        if (OnVideoFinished != null) OnVideoFinished(true);
        if (OnVideoFinishedWithInfo != null) OnVideoFinishedWithInfo(new AdColonyAd { zoneId = zoneId, shown = true });
        if (OnV4VCResult != null) OnV4VCResult(true, RewardName, RewardAmount);
        return true;
    }
}
