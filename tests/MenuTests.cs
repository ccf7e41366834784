/*
 * Exercises the splash screen, main menu, settings, car selection and level selection by clicking
 * named buttons and checking PlayerPrefs, static managers and scene objects after each step. Menu,
 * LevelSelection, StartGame and Play open the game at different points, and Play takes a mode
 * button and then a level button. Most tests seed coins, XP or unlock flags first, because the
 * expected prices, totals and enabled buttons are worked out from those starting values.
 */
using AllevanTools.SoundManager;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void SplashKeepsServicesHandsOnIdsAndLoadsTheMenu()
    {
        // During the splash the ad and purchase services are already set up: the ad SDK reports
        // ready, the interstitial id is assigned and eight purchase ids are listed.
        StartGame(0.1f);
        Assert.True(Shown("Canvas/Splash"));
        Assert.True(Advertisement.IsReady());
        Assert.Equal("admob-interstitial-id", AdMob.interstitialID);
        Assert.Equal(8, MyIAPManager.purchaseIDController.Length);
        // Two seconds later the menu is up. The AdsIds object is no longer shown, while Data,
        // MyIAPManager and Lovin are.
        Wait(2);
        Assert.True(Shown("MainMenuScript"));
        Assert.False(Shown("AdsIds"));
        Assert.True(Shown("Data") && Shown("MyIAPManager") && Shown("Lovin"));
    }

    [Fact]
    public void MenuPlaysMusicCountsUpTotalsAndHidesRemoveAdsOnceBought()
    {
        PlayerPrefs.SetInt("Total_Coins", 1000);
        PlayerPrefs.SetInt("Total_XP", 300);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Menu();
        Assert.Equal("MainMenuMusic", SoundManager.music.name);
        // Totals count up from 0: right after opening, the coin value still reads 0, and 0.2 s
        // later it shows the saved 1000.
        Assert.Equal("0", TextOf("Header/Coins/Value"));
        Wait(0.2f);
        Assert.Equal("1000", TextOf("Header/Coins/Value"));
        Assert.Equal("300", TextOf("Header/XP/Value"));
        // A saved RemoveAds of 1 hides the RemoveAds button.
        Assert.False(Shown("RemoveAds"));
    }

    [Fact]
    public void BackLeadsFromSubmenuToMenuFromVideoStoreToSelectionAndFromMenuToExit()
    {
        Menu();
        // Back on the main menu opens the exit panel; No closes it, and Yes at the end sets
        // Engine.quit.
        Click("Back");
        Click("No");
        Assert.False(Shown("ExitPanel"));
        Click("Store");
        Assert.True(Shown("StorePanel"));
        Click("Back");
        Assert.False(Shown("StorePanel"));
        Assert.True(Shown("MainMenu"));
        // Back from the video store leads to LevelSelection rather than the main menu; ModeBack
        // then returns to the menu.
        Click("WatchVideo");
        Click("Back");
        Assert.True(Shown("LevelSelection"));
        Assert.False(Shown("MainMenu"));
        Click("ModeBack");
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("LevelSelection"));
        Click("Back");
        Click("Back");
        Click("Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SettingsSwitchSoundMusicAndGraphicsAndRestoreThem()
    {
        Menu();
        Click("Settings");
        // The button for the current quality level is disabled, so Medium starts as the active
        // level and Low becomes disabled once chosen.
        Assert.False(Enabled("Medium"));
        Click("SoundOff");
        Click("MusicOff");
        Click("Low");
        Assert.Equal(0, SoundManager.globalUISoundsVolume);
        Assert.Equal(0, SoundManager.globalMusicVolume);
        // Choosing Low sets quality level 3.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(Enabled("Low"));
        Click("CloseSettings");
        // Reopening settings applies the saved music-off state again, overwriting the volume set
        // directly here. It shows the On buttons and hides Sound/SoundOff.
        SoundManager.globalMusicVolume = 1;
        Click("Settings");
        Assert.Equal(0, SoundManager.globalMusicVolume);
        Assert.True(Shown("Sound/SoundOn") && Shown("Music/MusicOn"));
        Assert.False(Shown("Sound/SoundOff"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Menu();
        Click("RateUs");
        Click("MoreApps");
        Click("PrivacyPolicy");
        // RateUs, MoreApps and PrivacyPolicy each open exactly one address, and the rating link
        // uses the market scheme. Splitting the log on the OpenURL marker gives one more piece
        // than the number of calls, hence the minus one.
        Assert.Contains("Application.OpenURL: market://details?id=com.example.game", Log);
        Assert.Equal(3, Log.Split("Application.OpenURL").Length - 1);
    }

    [Fact]
    public void CarSelectionWrapsMovesTheCameraAndShowsPrices()
    {
        Menu();
        Click("CarSelection");
        Assert.True(Shown("Select"));
        // Next moves the menu camera to the second car's camera point within 0.2 s. For this
        // locked car it shows the price 500 and swaps Select for Purchase.
        Click("Next");
        Wait(0.2f);
        Assert.Equal("CameraPos2", Find("MenuCamera").GetComponent<CameraFollowPlayer>().target.name);
        Assert.True(Find("MenuCamera").transform.position.x > 10);
        Assert.Equal("500", TextOf("PriceBar/Price"));
        Assert.True(Shown("Purchase"));
        Assert.False(Shown("Select"));
        // Two Previous clicks from the second car wrap past the first car to Car5, priced 3500.
        Click("Previous");
        Wait(1);
        Click("Previous");
        Wait(1);
        Assert.True(Shown("AllCars/Car5"));
        Assert.Equal("3500", TextOf("PriceBar/Price"));
        Click("CarBack");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void BuyingACarTakesItsPriceAndSelectOpensLevels()
    {
        PlayerPrefs.SetInt("Total_Coins", 1100);
        Menu();
        Click("CarSelection");
        Click("Next");
        Wait(0.2f);
        // Buying car 2 for 500 out of 1100 leaves 600, saves Unlocked_Car2 and shows the success
        // panel. Select then saves Selected_Car as 2 and opens the modes.
        Click("Purchase");
        Assert.Equal(600, Pref("Total_Coins"));
        Assert.Equal(1, Pref("Unlocked_Car2"));
        Assert.True(Shown("PurchasePanel/Success"));
        Click("OK");
        Assert.False(Shown("PurchasePanel"));
        Click("Select");
        Assert.Equal(2, Pref("Selected_Car"));
        Assert.True(Shown("LevelSelection/Modes"));
    }

    [Fact]
    public void ACarNeedsItsWholePrice()
    {
        // Car 3 costs 1000: with 999 the purchase fails and nothing unlocks, while with exactly
        // 1000 it succeeds, leaving 0 coins and showing Select, so an equal balance is enough.
        PlayerPrefs.SetInt("Total_Coins", 999);
        Menu();
        Click("CarSelection");
        Click("Next");
        Wait(0.2f);
        Click("Next");
        Wait(0.2f);
        Click("Purchase");
        Assert.True(Shown("PurchasePanel/Failed"));
        Assert.Equal(0, Pref("Unlocked_Car3"));
        PlayerPrefs.SetInt("Total_Coins", 1000);
        Click("OK");
        Click("Purchase");
        Assert.Equal(0, Pref("Total_Coins"));
        Assert.True(Shown("Select"));
    }

    [Fact]
    public void ModesUnlockWithCoinsOrSendToTheVideoStoreAndStayUnlocked()
    {
        PlayerPrefs.SetInt("Total_Coins", 1100);
        PlayerPrefs.SetInt("UnlockedDrivingTestMode", 1);
        // The driving test flag alone enables Mode1 and hides its unlock button; Mode3 starts
        // disabled.
        LevelSelection();
        Assert.True(Enabled("Mode1"));
        Assert.False(Shown("UnlockDrivingTest"));
        Assert.False(Enabled("Mode3"));
        // Unlocking the mission mode costs 1000 coins (1100 to 100) and hides its unlock button.
        Click("UnlockMission");
        Assert.Equal(100, Pref("Total_Coins"));
        Assert.True(Enabled("Mode3"));
        Assert.False(Shown("UnlockMission"));
        // With only 100 coins the career unlock spends nothing, leaves Mode2 disabled and opens
        // the video store.
        Click("UnlockCareer");
        Assert.Equal(100, Pref("Total_Coins"));
        Assert.False(Enabled("Mode2"));
        Assert.True(Shown("WatchVideoStore"));
    }

    [Fact]
    public void LevelStripEnablesTheUnlockedLevelsAndSlides()
    {
        PlayerPrefs.SetInt("UnlockedMode0Levels", 3);
        LevelSelection();
        Click("Mode0");
        // Only levels up to the saved count of 3 are enabled, and Left starts disabled at the
        // strip's start.
        Assert.True(Enabled("Mode0Levels/Strip/Level3"));
        Assert.False(Enabled("Mode0Levels/Strip/Level4"));
        Assert.False(Enabled("Left"));
        // One Right click slides the strip to x −2950 over about six seconds. At that end Right is
        // disabled and Left enabled.
        Click("Right");
        Wait(6.2f);
        Assert.Equal(-2950, Find("Mode0Levels/Strip").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.False(Enabled("Right"));
        Assert.True(Enabled("Left"));
        Click("Back1");
        Assert.True(Shown("Modes"));
        Assert.False(Shown("Mode0Levels"));
    }

    [Fact]
    public void EachStartSavesItsKeysAndModeAndLoadsTheGame()
    {
        PlayerPrefs.SetInt("UnlockedMode0Levels", 3);
        // Starting a level saves its number as the selected level without changing the unlock
        // count.
        Play("Mode0", "Level2");
        Assert.Equal(2, Pref("SelectedLevelMode0"));
        Assert.Equal(3, Pref("UnlockedMode0Levels"));
        Assert.True(Shown("GamePlay"));
        (string button, int mode, string key)[] starts =
        {
            ("FreeMode", 2, null), ("CareerMode", 3, null), ("PlayLevel", 0, "SelectedLevel"),
        };
        // Each quick-start button must set currentMode before gameplay loads. The mode is reset to
        // 0 first so the check shows the button set it, and PlayLevel also saves SelectedLevel as
        // 1.
        foreach (var start in starts)
        {
            LevelSelection();
            GameConstants.currentMode = 0;
            Click(start.button);
            Assert.Equal(start.mode, GameConstants.currentMode);
            Assert.True(Shown("GamePlay"));
            if (start.key != null)
                Assert.Equal(1, Pref(start.key));
        }
        PlayerPrefs.SetInt("UnlockedDrivingTestMode", 1);
        PlayerPrefs.SetInt("UnlockedMode1Levels", 2);
        // Driving tests set mode 1 and missions set the script's MissionMode3 game mode; each
        // saves its own SelectedLevelMode key.
        Play("Mode1", "Test2");
        Assert.Equal(1, GameConstants.currentMode);
        Assert.Equal(2, Pref("SelectedLevelMode1"));
        PlayerPrefs.SetInt("UnlockedMissionMode", 1);
        PlayerPrefs.SetInt("UnlockedMode3Levels", 2);
        Play("Mode3", "Mission2");
        Assert.Equal(2, Pref("SelectedLevelMode3"));
        Assert.Equal(GamePlayScript.GameMode.MissionMode3, GamePlayScript._instance.currentMode);
    }
}
