/*
 * Copies inspector-set ad IDs, banner layout, purchase IDs and store links into static fields of
 * other classes during Awake. It also fetches a remote JSON whose permission value sets the static
 * CB_Promotion flag, which AdsCaller reads before trying Chartboost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsIds : MonoBehaviour
{
    public static bool startAd = false;
	/// <summary>
	/// Static, so it survives scene loads but resets to 0 on each launch. AdsCaller reads and
	/// increments it.
	/// </summary>
	public static int adsCount = 0;

    public BannerPosition bannerPosition;
    public BannerSize bannerSize;

    public LitJson.JsonData itemData;
    public string CB_permissionUrl = "https://files.example/CBPermission.json";

    public string chartboostId, chartboostSignature;
    public string adMobBanner, adMobInterstitial;
    public string applovinSdkKey;
    public string unityAdsId;
    public static string storeUrl, reviewUrl, moreGames;

    public PurchaseID_Controller[] purchaseIDController;

    void OnValidate()
    {
        // Unity calls OnValidate in the editor when inspector values change, so these values reach
        // CBSettings without running the game.
        ChartboostSDK.CBSettings.setAppId(chartboostId, chartboostSignature);
    }

    IEnumerator CheckCB_Permission()
    {
        WWW www = new WWW(CB_permissionUrl);
        // The coroutine pauses here until the request completes.
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("CB_Permission: WWW error: " + www.error);
        }
        else
        {
            itemData = LitJson.JsonMapper.ToObject(www.text);
            // Expects {"CB_Permission":[{"Permission":...}]}. A missing key, or text that is not
            // "true" or "false", throws and ends the coroutine, leaving CB_Promotion unchanged.
            CB_Promotion = bool.Parse(itemData["CB_Permission"][0]["Permission"].ToString());
        }

    }
    /// <summary>
    /// Defaults to false, so AdsCaller skips Chartboost until the fetch completes with true.
    /// </summary>
    public static bool CB_Promotion = false;


    void Awake()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CB_Promotion = false;
        }
        else
        {
            // The fetch runs asynchronously, and Awake continues without waiting for it.
            StartCoroutine(CheckCB_Permission());
        }

        // Other classes see these values only after this Awake has run.
        AdMob.bannerPosition = bannerPosition;
        AdMob.bannerSize = bannerSize;
        Advertisement.Initialize(unityAdsId, false);

        MyIAPManager.purchaseIDController = purchaseIDController;
        AdMob.bannerID = adMobBanner;
        AdMob.interstitialID = adMobInterstitial;
        Lovin.sdkKey = applovinSdkKey;

        // storeUrl is a Play Store web URL. reviewUrl uses the market: scheme to open the store app.
        storeUrl = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        reviewUrl = "market://details?id=" + Application.identifier;
    }
}
