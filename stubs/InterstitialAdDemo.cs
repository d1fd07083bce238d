// Stand-in for the interstitial-ad plugin's script, an ad service that can't be had here: it keeps at
// most one cached ad and shows nothing but a log line.
using UnityEngine;

public static class InterstitialAdDemo
{
    static bool cached;

    public static void cacheAdClicked()
    {
        Debug.Log(cached ? "Interstitial ad already cached" : "Interstitial ad cached");
        cached = true;
    }

    public static void showAdClicked()
    {
        Debug.Log(cached ? "Interstitial ad shown" : "Cache an interstitial ad first");
        cached = false;
    }
}
