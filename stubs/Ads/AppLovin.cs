// Stand-in for the AppLovin plugin (AppLovin): nothing is shown; what would show is printed, and its
// events reach the listener object through SendMessage("onAppLovinEventReceived", event).
using UnityEngine;

public static class AppLovin
{
    // The network's reward setting, sent as REWARDAPPROVEDINFO|amount|currency.
    const int rewardAmount = 1;
    const string rewardCurrency = "coins";

    static string sdkKey, listenerName;
    static bool initialized, interstitialLoaded, rewardedLoaded;

    public static void SetSdkKey(string key) => sdkKey = key;

    /// <summary>Starts a session with the key set; nothing loads without a non-empty key.</summary>
    public static void InitializeSdk()
    {
        initialized = !string.IsNullOrEmpty(sdkKey);
        interstitialLoaded = rewardedLoaded = false;
    }

    public static void SetUnityAdListener(string gameObjectName) => listenerName = gameObjectName;

    public static void PreloadInterstitial()
    {
        if (!initialized)
            return;
        interstitialLoaded = true;
        Send("LOADEDINTER");
    }

    public static bool HasPreloadedInterstitial() => interstitialLoaded;

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Debug.Log("AppLovin: interstitial (key " + sdkKey + ")");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial()
    {
        if (initialized)
            rewardedLoaded = true;
    }

    public static bool IsIncentInterstitialReady() => rewardedLoaded;

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded)
            return;
        rewardedLoaded = false;
        Debug.Log("AppLovin: rewarded video (key " + sdkKey + ")");
        Send("VIDEOBEGAN");
        Send("REWARDAPPROVEDINFO|" + rewardAmount + "|" + rewardCurrency);
        Send("VIDEOSTOPPED");
    }

    static void Send(string ev)
    {
        if (listenerName != null)
            GameObject.Find(listenerName)?.SendMessage("onAppLovinEventReceived", ev);
    }
}
