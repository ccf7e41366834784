/*
 * Handles rewarded-video offers 1, 2, 3, 4, 5 and 10. Each needs that many watched videos before
 * it pays coins, and progress is saved in PlayerPrefs and shown as "n/N". WatchVideoAd stores the
 * chosen offer in GameConstants.watchVideoAdCount and shows an ad. WatchVideoCompleted advances
 * that offer's counter, pays into Total_Coins and resets at the target, saves, and refreshes both
 * these texts and the main-menu coins. The static counters mirror PlayerPrefs and are reloaded on
 * each enable.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class WatchVideoStore : MonoBehaviour
{
    public Text watchVideo1;
    public Text watchVideo2;
    public Text watchVideo3;
    public Text watchVideo4;
    public Text watchVideo5;
    public Text watchVideo10;

    /// <summary>
    /// Mirror the PlayerPrefs keys WatchVideo1 to WatchVideo10; Init_WatchVideos reloads them.
    /// </summary>
    private static int wV1;
    private static int wV2;
    private static int wV3;
    private static int wV4;
    private static int wV5;
    private static int wV10;

    public static WatchVideoStore _instance;

    void Awake()
    {
        // The last instance to run Awake is the one other code reaches.
        _instance = this;
    }

    public void Init_WatchVideos()
    {
        // A missing key reads as 0, so a fresh install shows "0/N" for every offer.
        wV1 = PlayerPrefs.GetInt("WatchVideo1", 0);
        watchVideo1.text = wV1.ToString() + "/1";
        wV2 = PlayerPrefs.GetInt("WatchVideo2", 0);
        watchVideo2.text = wV2.ToString() + "/2";
        wV3 = PlayerPrefs.GetInt("WatchVideo3", 0);
        watchVideo3.text = wV3.ToString() + "/3";
        wV4 = PlayerPrefs.GetInt("WatchVideo4", 0);
        watchVideo4.text = wV4.ToString() + "/4";
        wV5 = PlayerPrefs.GetInt("WatchVideo5", 0);
        watchVideo5.text = wV5.ToString() + "/5";
        wV10 = PlayerPrefs.GetInt("WatchVideo10", 0);
        watchVideo10.text = wV10.ToString() + "/10";
    }

    void OnEnable()
    {
        Init_WatchVideos();
    }

    public void WatchVideoAd(int offer)
    {
        // Any other value leaves watchVideoAdCount unchanged; the ad is shown either way.
        switch (offer)
        {
            case 1:
                GameConstants.watchVideoAdCount = 1;
                break;
            case 2:
                GameConstants.watchVideoAdCount = 2;
                break;
            case 3:
                GameConstants.watchVideoAdCount = 3;
                break;
            case 4:
                GameConstants.watchVideoAdCount = 4;
                break;
            case 5:
                GameConstants.watchVideoAdCount = 5;
                break;
            case 10:
                GameConstants.watchVideoAdCount = 10;
                break;
        }

        ShowRewardedAd();
    }


    public void WatchVideoCompleted()
    {
        // Payouts by offer: 1→50, 2→150, 3→250, 4→500, 5→1000, 10→5000 coins.
        switch (GameConstants.watchVideoAdCount)
        {
            case 1:
                wV1 = wV1 + 1;
                // The target is 1, so every completed video pays 50 and the counter stays at 0.
                if (wV1 >= 1)
                {
                    PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") + 50);
                    wV1 = 0;
                }

                PlayerPrefs.SetInt("WatchVideo1", wV1);
                // Reloading from PlayerPrefs right after saving keeps the statics and texts in
                // step with the stored value.
                Init_WatchVideos();
                MainMenuScript._instance.InitializeCoins();
                break;
            case 2:
                wV2 = wV2 + 1;
                if (wV2 >= 2)
                {
                    PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") + 150);
                    wV2 = 0;
                }

                PlayerPrefs.SetInt("WatchVideo2", wV2);
                Init_WatchVideos();
                MainMenuScript._instance.InitializeCoins();
                break;
            case 3:
                // For example, offer 3 with 2 saved reaches 3, adds 250 coins, resets to 0 and
                // saves 0.
                wV3 = wV3 + 1;
                if (wV3 >= 3)
                {
                    PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") + 250);
                    wV3 = 0;
                }

                PlayerPrefs.SetInt("WatchVideo3", wV3);
                Init_WatchVideos();
                MainMenuScript._instance.InitializeCoins();
                break;
            case 4:
                wV4 = wV4 + 1;
                if (wV4 >= 4)
                {
                    PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") + 500);
                    wV4 = 0;
                }

                PlayerPrefs.SetInt("WatchVideo4", wV4);
                Init_WatchVideos();
                MainMenuScript._instance.InitializeCoins();
                break;
            case 5:
                wV5 = wV5 + 1;
                if (wV5 >= 5)
                {
                    PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") + 1000);
                    wV5 = 0;
                }

                PlayerPrefs.SetInt("WatchVideo5", wV5);
                Init_WatchVideos();
                MainMenuScript._instance.InitializeCoins();
                break;
            case 10:
                wV10 = wV10 + 1;
                if (wV10 >= 10)
                {
                    PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") + 5000);
                    wV10 = 0;
                }

                PlayerPrefs.SetInt("WatchVideo10", wV10);
                Init_WatchVideos();
                MainMenuScript._instance.InitializeCoins();
                break;
        }
    }


    public void ShowRewardedAd()
    {
        // Tries the Unity Ads placement "rewardedVideo" first, then AppLovin's rewarded
        // interstitial, and otherwise only logs; only the Unity Ads path registers a result
        // callback here.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else
        {
            Debug.Log("Ad Not Available");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished ad calls Data.RewardedAdWatched; skipped or failed ads grant
            // nothing.
            case ShowResult.Finished:
                Data.RewardedAdWatched();
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
