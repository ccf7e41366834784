// Stand-in for the AdMob plugin (AdMob): nothing is shown; what would show is printed.
using UnityEngine;
using UnityEngine.Advertisements;

public enum BannerSize { Banner, SmartBanner, MediumRectangle, LargeBanner }

public static class AdMob
{
    public static BannerPosition bannerPosition;
    public static BannerSize bannerSize;
    public static string bannerID;
    public static string interstitialID;

    public static void DestroyBanner() => Debug.Log("AdMob: banner " + bannerID + " (" + bannerSize + ", " + bannerPosition + ") destroyed");

    /// <summary>True when an interstitial id is set.</summary>
    public static bool IsInterstitialReady() => !string.IsNullOrEmpty(interstitialID);

    public static void ShowInterstitial()
    {
        if (IsInterstitialReady())
            Debug.Log("AdMob: interstitial " + interstitialID);
    }
}
