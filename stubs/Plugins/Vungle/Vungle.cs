// Stand-in for the Vungle ad service: plain, it never shows an ad by itself. An ad counts as
// available only where a test says so, playAd only records the request, and the ad-viewed and
// closed events are raised only by a test's call to FinishAd.
using System;
using UnityEngine;

public static class Vungle
{
    public static event Action<double, double, bool> onAdViewedEvent;
    public static event Action onCloseProductSheetEvent;

    public static bool AdAvailable;
    public static int AdsRequested { get; private set; }

    public static void init(string androidAppId, string iosAppId) { Debug.Log("Vungle.init"); }
    public static bool isAdvertAvailable() { return AdAvailable; }
    public static void playAd(bool incentivized, string user) { AdsRequested++; Debug.Log("Vungle.playAd: no ad is shown here"); }

    /// <summary>For tests: reports a requested ad as watched and closed.</summary>
    public static void FinishAd(double timeWatched, double totalDuration)
    {
        if (onAdViewedEvent != null) onAdViewedEvent(timeWatched, totalDuration, false);
        if (onCloseProductSheetEvent != null) onCloseProductSheetEvent();
    }
}
