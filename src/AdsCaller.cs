/*
 * Decides, each time this object is enabled, whether to show an interstitial for its inspector-set
 * location, and then tries several ad providers in a fixed fallback order until one reports an ad
 * ready. OnEnable checks network reachability, the persisted "RemoveAds" and "AdsShow" prefs, and
 * the static AdsIds.adsCount that it shares with AdsIds as a per-session counter. Each Show method
 * wraps its provider chain in try/catch. When an AppLovin ad is not preloaded, the method requests
 * a preload so a later call may find one.
 */
using UnityEngine;
using System;

public class AdsCaller : MonoBehaviour
{
    public enum AdLocation
    {
        MainMenu,
        Selection,
        Pause,
        GameEnd
    }
    public AdLocation adLocation;

    void OnEnable()
    {
        // When offline, no branch below runs, so adsCount is not incremented for offline game ends
        // either.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        switch (adLocation)
        {
            case AdLocation.MainMenu:
                // GetInt("AdsShow") with no default returns 0 when the key is unset, so menu ads
                // stay off until GameEnd sets it. adsCount > 0 also needs an earlier Selection or
                // GameEnd enable in this launch, because the static counter starts at 0.
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0 && PlayerPrefs.GetInt("AdsShow") > 0 && AdsIds.adsCount > 0)
                {
                    ShowMainMenuAd();
                }
                break;
            case AdLocation.Selection:
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0 && PlayerPrefs.GetInt("AdsShow") > 0)
                {
                    // The counter grows before the show attempt, so it counts even when no
                    // provider has an ad ready.
                    AdsIds.adsCount++;
                    ShowSelectionAd();
                }
                break;
            case AdLocation.Pause:
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0 && PlayerPrefs.GetInt("AdsShow") > 0)
                {
                    ShowPauseAd();
                }
                break;
            case AdLocation.GameEnd:
                // Trace with "AdsShow" unset: on the first game end adsCount is 0, so no ad shows
                // and adsCount becomes 1. On the second, 1 >= 1, so "AdsShow" is saved as 1 and
                // the chain runs. From then on, the other locations pass their "AdsShow" check
                // across launches.
                if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
                {
                    if (AdsIds.adsCount >= 1 || PlayerPrefs.GetInt("AdsShow") > 0)
                    {
                        PlayerPrefs.SetInt("AdsShow", 1);
                        ShowGameEndAd();
                    }
                    // This runs whether or not an ad was shown, but only while ads are not
                    // removed.
                    AdsIds.adsCount++;
                }
                break;
            default:
                break;
        }
    }

    public void ShowMainMenuAd()
    {
        try
        {
            // Chartboost is tried only when AdsIds has set the remote permission flag. Otherwise
            // the order is AdMob, then AppLovin, then Unity Ads.
            if (AdsIds.CB_Promotion && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.MainMenuEnd))
            {
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.MainMenuEnd);
            }
            else
            {
                // Caches a Chartboost ad so a later enable may find one ready.
                if (AdsIds.CB_Promotion)
                    ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.MainMenuEnd);
                if (AdMob.IsInterstitialReady())
                {
                    AdMob.ShowInterstitial();
                }
                else if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    // The AppLovin preload is requested before Unity Ads is tried, so a later call
                    // can still find an AppLovin ad even if Unity Ads shows one now.
                    AppLovin.PreloadInterstitial();
                    if (UnityEngine.Advertisements.Advertisement.IsReady())
                    {
                        UnityEngine.Advertisements.Advertisement.Show();
                    }
                    else
                    {
                        Debug.Log("Ad Not Available");
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception from an SDK call is logged and swallowed, so OnEnable returns
            // normally.
            Debug.LogException(e);
        }
    }

    public void ShowSelectionAd()
    {
        try
        {
            // This uses the same fallback order as ShowMainMenuAd, but it checks the Static
            // location first.
            if (AdsIds.CB_Promotion && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Static))
            {
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Static);
            }
            else
            {
                if (AdsIds.CB_Promotion)
                    ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.MainMenuEnd);
                if (AdMob.IsInterstitialReady())
                {
                    AdMob.ShowInterstitial();
                }
                else if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    AppLovin.PreloadInterstitial();
                    if (UnityEngine.Advertisements.Advertisement.IsReady())
                    {
                        UnityEngine.Advertisements.Advertisement.Show();
                    }
                    else
                    {
                        Debug.Log("Ad Not Available");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void ShowPauseAd()
    {
        try
        {
            // Pause never tries Chartboost. Its order is AppLovin, then Unity Ads, then AdMob.
            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
            }
            else
            {
                AppLovin.PreloadInterstitial();
                if (UnityEngine.Advertisements.Advertisement.IsReady())
                {
                    UnityEngine.Advertisements.Advertisement.Show();
                }
                else if (AdMob.IsInterstitialReady())
                {
                    AdMob.ShowInterstitial();
                }
                else
                {
                    Debug.Log("Ad Not Available");
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void ShowGameEndAd()
    {
        try
        {
            // At game end the order is Chartboost (if permitted), then Unity Ads, then AppLovin,
            // then AdMob.
            if (AdsIds.CB_Promotion && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.GameLoopEnd))
            {
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameLoopEnd);
            }
            else
            {
                if (AdsIds.CB_Promotion)
                    ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.GameLoopEnd);
                if (UnityEngine.Advertisements.Advertisement.IsReady())
                {
                    UnityEngine.Advertisements.Advertisement.Show();
                }
                else if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                else
                {
                    AppLovin.PreloadInterstitial();
                    if (AdMob.IsInterstitialReady())
                    {
                        AdMob.ShowInterstitial();
                    }
                    else
                    {
                        Debug.Log("Ad Not Available");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
