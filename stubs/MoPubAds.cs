// Stand-in for the MoPub ad network: it shows no ad and prints each call with its ad unit id.
using UnityEngine;

public static class MoPubAds
{
    public const string _interstitialOnSelectionId = "interstitial-on-selection";
    public const string _interstitialOnStartId = "interstitial-on-start";

    public static void loadAd(string adUnitId) => Debug.Log("MoPubAds.loadAd " + adUnitId);
    public static void showAd(string adUnitId) => Debug.Log("MoPubAds.showAd " + adUnitId);
    public static void hideBanner() => Debug.Log("MoPubAds.hideBanner");
}
