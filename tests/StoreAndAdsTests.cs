/*
 * Exercises in-app purchases, rewarded videos and interstitial ads. Purchases go through
 * UnityPurchasing, where testStorePays decides whether the store pays, or are handed straight to
 * MyIAPManager.ProcessPurchase. Receipt builds a JSON receipt naming an app id and a product, and
 * Deliver wraps it in a Product and PurchaseEventArgs. This lets the app id and product checks be
 * tested without the store UI. The ad tests set AdsShow, AdsIds.adsCount, connectivity and Lovin
 * messages, then read the log to see which network showed an ad.
 */
using System.Globalization;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class StoreAndAdsTests : Game
{
    /// <summary>
    /// Only appId and product vary between receipts; the other fields are fixed.
    /// </summary>
    static string Receipt(string appId, string product) =>
        "{\"Store\":\"StandIn\",\"AppId\":\"" + appId + "\",\"ProductId\":\"" + product + "\",\"TransactionId\":\"t1\",\"PurchaseDate\":\"2026-01-01T00:00:00Z\"}";

    /// <summary>
    /// Returns the manager's result, so a test can see that even a rejected receipt is reported as
    /// Complete.
    /// </summary>
    static PurchaseProcessingResult Deliver(string product, ProductType type, string appId)
    {
        var bought = new Product(new ProductDefinition(product, type), "t1", Receipt(appId, product));
        return Object.FindObjectOfType<MyIAPManager>().ProcessPurchase(new PurchaseEventArgs(bought));
    }

    [Fact]
    public void CoinStoreSlidesAndAPaidPackAddsItsCoins()
    {
        PlayerPrefs.SetInt("Total_Coins", 100);
        StartGame();
        Click("Store");
        // StoreRight slides the packs to x −450 in about two seconds and disables itself at that
        // end.
        Click("StoreRight");
        Wait(2.2f);
        Assert.Equal(-450, Find("StorePanel/Packs").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.False(Enabled("StoreRight"));
        Assert.True(Enabled("StoreLeft"));
        // Without testStorePays the purchase is declined and coins stay at 100. With it, Pack2
        // adds 2000, and the header catches up to 2100 within 0.2 s.
        Click("Pack2");
        Assert.Contains("declined", Log);
        Assert.Equal(100, Pref("Total_Coins"));
        UnityPurchasing.testStorePays = true;
        Click("Pack2");
        Assert.Equal(2100, Pref("Total_Coins"));
        Wait(0.2f);
        Assert.Equal("2100", TextOf("Header/Coins/Value"));
    }

    [Fact]
    public void RemoveAdsAndUnlockAllSaveTheFlagDropTheBannerAndHideTheButton()
    {
        StartGame();
        // RemoveAds saves its flag only when paid, then logs the banner call and hides the button.
        // UnlockAll in the store also sets RemoveAds.
        Click("RemoveAds");
        Assert.Equal(0, Pref("RemoveAds"));
        UnityPurchasing.testStorePays = true;
        Click("RemoveAds");
        Assert.Equal(1, Pref("RemoveAds"));
        Assert.Contains("banner admob-banner-id", Log);
        Assert.False(Shown("RemoveAds"));
        PlayerPrefs.SetInt("RemoveAds", 0);
        Click("Store");
        Click("UnlockAll");
        Assert.Equal(1, Pref("RemoveAds"));
        Assert.Contains("Unlock All Purchased", Log);
    }

    [Fact]
    public void ReceiptsForAnotherAppOrAnotherProductGrantNothing()
    {
        StartGame();
        Click("Store");
        // After Pack1 is clicked, a coins500 receipt for another app is completed but logged as
        // invalid, and a coins2000 receipt grants nothing. Only the matching coins500 receipt adds
        // 500.
        Click("Pack1");
        Assert.Equal(PurchaseProcessingResult.Complete, Deliver("com.example.game.coins500", ProductType.Consumable, "com.other.app"));
        Assert.Contains("Invalid receipt", Log);
        Deliver("com.example.game.coins2000", ProductType.Consumable, "com.example.game");
        Assert.Equal(0, Pref("Total_Coins"));
        Deliver("com.example.game.coins500", ProductType.Consumable, "com.example.game");
        Assert.Equal(500, Pref("Total_Coins"));
    }

    [Fact]
    public void RestoreGrantsNothing()
    {
        StartGame();
        Click("Store");
        // Restore logs that it is unsupported on this platform. On iPhone with a paying test store
        // it runs but still leaves RemoveAds at 0.
        Click("RestorePurchases");
        Assert.Contains("Not supported on this platform", Log);
        Application.platform = RuntimePlatform.IPhonePlayer;
        UnityPurchasing.testStorePays = true;
        Click("RestorePurchases");
        Assert.Contains("paid by the test", Log);
        Assert.Equal(0, Pref("RemoveAds"));
    }

    [Fact]
    public void RewardedOffersCountVideosAndPayAtTheirGoal()
    {
        StartGame(0.1f);
        Load("_MainMenu");
        Click("WatchVideo");
        // Video2 needs two views: the first shows 1/2 and pays nothing, and the second pays 150,
        // resets the counter to 0/2 and clears WatchVideo2.
        Click("Video2");
        Assert.Equal("1/2", TextOf("Video2/Count"));
        Assert.Equal(0, Pref("Total_Coins"));
        Click("Video2");
        Assert.Equal("0/2", TextOf("Video2/Count"));
        Assert.Equal(150, Pref("Total_Coins"));
        Assert.Equal(0, Pref("WatchVideo2"));
        // After Advertisement.Initialize is called again, Video1 is served as an AppLovin rewarded
        // video that pays 50 (150 to 200).
        Advertisement.Initialize("", false);
        Click("Video1");
        Assert.Contains("AppLovin: rewarded video", Log);
        Assert.Equal(200, Pref("Total_Coins"));
    }

    [Fact]
    public void InterstitialsFollowEachLocationsNetworkOrder()
    {
        StartGame(0.1f);
        Assert.True(AdsIds.CB_Promotion);
        // Chartboost interstitials are requested at three locations up front.
        foreach (var location in new[] { CBLocation.MainMenuEnd, CBLocation.Static, CBLocation.GameLoopEnd })
            Chartboost.showInterstitial(location);
        // With AdsShow 1 and adsCount 1, two menu loads show AdMob and then Chartboost. Pausing
        // gameplay shows AppLovin with audio left at full volume, and a level fail shows a Unity
        // Ads video about four seconds later.
        PlayerPrefs.SetInt("AdsShow", 1);
        AdsIds.adsCount = 1;
        Load("_MainMenu");
        Assert.Contains("AdMob: interstitial", Log);
        Load("_MainMenu");
        Assert.Contains("Chartboost: interstitial at MainMenuEnd", Log);
        GameConstants.currentMode = 0;
        Load("_GamePlay");
        Click("Pause");
        Assert.Contains("AppLovin: interstitial", Log);
        Assert.Equal(1, AudioListener.volume);
        Assert.False(AppController.adShowing);
        Click("Resume");
        GamePlayScript._instance.LevelFailed();
        Wait(4.1f);
        Assert.Contains("Unity Ads: video at video", Log);
    }

    [Fact]
    public void AdsWaitForAdsShowAndACountAndStopWhenRemovedOrOffline()
    {
        StartGame(0.1f);
        Load("_MainMenu");
        Load("_GamePlay");
        // With promotion off, the first completion screen only raises adsCount to 1 and leaves
        // AdsShow at 0. Showing it again sets AdsShow and plays a video.
        AdsIds.CB_Promotion = false;
        GameObject end = GamePlayScript._instance.levelcompleteScreen;
        end.SetActive(true);
        Assert.Equal(1, AdsIds.adsCount);
        Assert.Equal(0, Pref("AdsShow"));
        end.SetActive(false);
        end.SetActive(true);
        Assert.Equal(1, Pref("AdsShow"));
        Assert.Contains("Unity Ads: video", Log);
        // While offline, a further completion still counts, bringing adsCount to 2.
        Application.internetReachability = NetworkReachability.NotReachable;
        end.SetActive(false);
        end.SetActive(true);
        Assert.Equal(2, AdsIds.adsCount);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Once RemoveAds is saved, the cleared log gets no interstitial through pause, menu and
        // car selection, and adsCount stays at 2.
        PlayerPrefs.SetInt("RemoveAds", 1);
        log.GetStringBuilder().Clear();
        Click("Pause");
        Load("_MainMenu");
        Click("Play");
        Click("Select");
        Assert.DoesNotContain("interstitial", Log);
        Assert.Equal(2, AdsIds.adsCount);
    }

    [Fact]
    public void AppLovinEventsReachLovin()
    {
        StartGame(0.1f);
        // A displayed interstitial mutes audio and sets adShowing; the hidden event restores
        // volume 1.
        Find("Lovin").SendMessage("onAppLovinEventReceived", "DISPLAYEDINTER");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(AppController.adShowing);
        Find("Lovin").SendMessage("onAppLovinEventReceived", "HIDDENINTER");
        Assert.Equal(1, AudioListener.volume);
        Load("_MainMenu");
        GameConstants.watchVideoAdCount = 1;
        // The amount 2.5 arrives while the current culture uses a comma as its decimal separator.
        // With watchVideoAdCount 1 it is still expected to pay 50 coins, so the reading does not
        // follow the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        Find("Lovin").SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|2.5|coins");
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(50, Pref("Total_Coins"));
        // While offline, a display event leaves the volume at 1.
        Application.internetReachability = NetworkReachability.NotReachable;
        Find("Lovin").SendMessage("onAppLovinEventReceived", "DISPLAYEDINTER");
        Assert.Equal(1, AudioListener.volume);
    }
}
