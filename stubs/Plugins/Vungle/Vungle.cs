// Stand-in for the Vungle ad service: plain. An ad is always available, and playAd plays it: on the
// next frame the whole ad counts as watched (onAdViewedEvent), then its sheet closes
// (onCloseProductSheetEvent). It pays nothing itself; the game's own handlers do.
using System;
using UnityEngine;

public static class Vungle
{
    const double AdSeconds = 30;

    public static event Action<double, double, bool> onAdViewedEvent;
    public static event Action onCloseProductSheetEvent;

    public static void init(string androidAppId, string iosAppId) { Debug.Log("Vungle.init"); }
    public static bool isAdvertAvailable() { return true; }
    public static void playAd(bool incentivized, string user)
    {
        Debug.Log("Vungle.playAd");
        new GameObject("VungleAd").AddComponent<Ad>();
    }

    /// <summary>An ad being played; it ends on the frame after it starts.</summary>
    class Ad : MonoBehaviour
    {
        void Update()
        {
            Destroy(gameObject);
            if (onAdViewedEvent != null) onAdViewedEvent(AdSeconds, AdSeconds, false);
            if (onCloseProductSheetEvent != null) onCloseProductSheetEvent();
        }
    }
}
