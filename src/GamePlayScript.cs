/*
 * Runs one gameplay scene's session: Awake picks the mission mode from GameConstants.currentMode
 * and caches each mode's unlocked and selected level from PlayerPrefs, and the public methods
 * handle pause, restart, level completion and failure, and scene loads through DPLoadScreen.
 * PlayerPrefs is the shared state. A completed level raises the current mode's unlocked count, and
 * NextLevel raises the selected level and reloads "_GamePlay", whose next Awake reads the new
 * values. Coins and XP totals are also stored there, with short coroutine-timed popups on the
 * Coins and XP objects. Time.timeScale is both changed here and relied on, because every
 * WaitForSeconds delay runs on scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AllevanTools.SoundManager;

public class GamePlayScript : MonoBehaviour
{
    public GameObject nextbtn;
    public GameMode currentMode;
    [Header("Canvas Stuff")]
    public GameObject gpButtons;
    [Header("Canvas Stuff")]
    public GameObject rccButtons;
    [Header("Canvas Stuff")]
    public GameObject nextlevelbtn;
    public GameObject levelfailScreen, levelcompleteScreen, pauseScreen, objectiveScreen, rateScreen;
    public GameObject Coins, XP;
    public GameObject beginnerDrivingLicense, advanceDrivingLicense, proDrivingLicense;

    [Header("Sounds Stuff")]
    public AudioClip buttonclickSound, levelfailedSound, levelcompleteSound, pauseSound, gpSound;



    [Header("Levels Stuff")]
    public GameObject[] Levels;
    /// <summary>
    /// Level numbers are 1-based and mirror PlayerPrefs keys read in Awake. Unlocked counts are
    /// read again when a level completes, but the selected levels keep the values read at scene
    /// load.
    /// </summary>
    public int unlockedMode0Levels, unlockedMode1Levels, unlockedMode2Levels, unlockedMode3Levels, selectedLevelMode0is, selectedLevelMode1is, selectedLevelMode2is, selectedLevelMode3is, selectedMissionPlayerPrefs, unlockedMissionPlayerPrefs, selectedDrivingTestPLayerPrefs, unlockedDrivingTestPlayerPrefs;
    public GameObject traffic, waypointSystem, map;

    /// <summary>
    /// Set in Awake, so it refers to the instance in the most recently loaded gameplay scene.
    /// </summary>
    public static GamePlayScript _instance;

    public bool levelcompleteTest, levelfailTest;
    bool levelcompletefail;
    [Header("Advertisement Stuff")]
    public bool showBannerAd;








    /// <summary>
    /// Awake maps GameConstants.currentMode 0 to 3 onto the four mission modes. FreeRide is never
    /// chosen there, and any other value leaves MissionMode0.
    /// </summary>
    public enum GameMode { MissionMode0, MissionMode1, MissionMode2, MissionMode3, FreeRide };
    private void Awake() {
        currentMode = GameMode.MissionMode0;
        // Starts the scene at normal speed, since NextLevel loads this scene without resetting the
        // scale itself.
        Time.timeScale = 1;



        _instance = this;
        switch (GameConstants.currentMode) { case 0: currentMode = GameMode.MissionMode0; break; case 1: currentMode = GameMode.MissionMode1; break; case 2: currentMode = GameMode.MissionMode2; break; case 3: currentMode = GameMode.MissionMode3; break; default: break; }
        unlockedMode0Levels = PlayerPrefs.GetInt("UnlockedMode0Levels", 1);
        unlockedMode1Levels = PlayerPrefs.GetInt("UnlockedMode1Levels", 1);
        unlockedMode2Levels = PlayerPrefs.GetInt("UnlockedMode2Levels", 1);
        unlockedMode3Levels = PlayerPrefs.GetInt("UnlockedMode3Levels", 1);


        selectedLevelMode0is = PlayerPrefs.GetInt("SelectedLevelMode0", 1);
        selectedLevelMode1is = PlayerPrefs.GetInt("SelectedLevelMode1", 1);
        selectedLevelMode2is = PlayerPrefs.GetInt("SelectedLevelMode2", 1);
        selectedLevelMode3is = PlayerPrefs.GetInt("SelectedLevelMode3", 1);
        // The mission and driving-test selections are copies of the mode 3 and mode 1 selections.
        selectedMissionPlayerPrefs = selectedLevelMode3is;
        selectedDrivingTestPLayerPrefs = selectedLevelMode1is;

        SoundManager.PlayMusic(gpSound);




    }
    private void Start() {
        Debug.Log("Selected Mode is=" + Preferences.Instance.GetCurrentMode());
        Debug.Log("SELECTED_LEVEL_MODE_0_IS==" + selectedLevelMode0is);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;


    }
    /// <summary>
    /// All three timer methods forward to a TimerScript on this same GameObject, looked up on each
    /// call, so one must be attached.
    /// </summary>
    public void ResumeTimer() {
        Debug.Log("In Resume Timer");
        gameObject.GetComponent<TimerScript>().StartTimer();
    }
    public void StartTimer(float timer) {
        Debug.Log("In Start Timer");
        gameObject.GetComponent<TimerScript>().StartTimer(timer);

    }

    public void StopTimer(bool done = false) {
        gameObject.GetComponent<TimerScript>().StopTimer(done);
    }
    private void Update() {

    }
    public void Pause() {
        SoundManager.PauseAllMusic();
        SoundManager.PlaySound(pauseSound);
        // Slows the game almost to a stop, so pending WaitForSeconds delays for popups and results
        // barely advance while paused.
        Time.timeScale = 0.00001f;
        pauseScreen.SetActive(true);
    }
    public void Restart() {
        SoundManager.PlayUISound(buttonclickSound);
        // AudioListener.pause is a global setting, so the pause left by DelayLevelFailed is
        // cleared before the reload.
        AudioListener.pause = false;
        Time.timeScale = 1;
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
    }
    public void Resume() {
        SoundManager.PlayUISound(buttonclickSound);
        SoundManager.StopAllSounds();
        // Music paused by Pause resumes here. The listener is untouched, since Pause never pauses
        // it.
        SoundManager.ResumeAllMusic();
        Time.timeScale = 1;
        pauseScreen.SetActive(false);
    }
    public void Home() {
        Time.timeScale = 1;
        SoundManager.PlayUISound(buttonclickSound);
        DPLoadScreen.Instance.LoadLevel("_MainMenu", false, "LoadScreen");
        // Sets the AdsShow flag in PlayerPrefs after the main-menu load has been requested.
        PlayerPrefs.SetInt("AdsShow", 1);
        AudioListener.pause = false;
    }
    public void NextLevel() {
        SoundManager.PlayUISound(buttonclickSound);

        // Each branch checks the level cached in Awake. If it is not 5, the branch adds one to the
        // stored selection and reloads "_GamePlay", whose Awake reads it: selected 2 stores 3. In
        // FreeRide no branch matches, and only the click sound plays.
        if (currentMode == GameMode.MissionMode0) {
            // Level 5 is treated as the last level here, but the unlock code allows up to 10.
            // On level 5 only the main menu loads.
            if (selectedLevelMode0is == 5) {
                DPLoadScreen.Instance.LoadLevel("_MainMenu", false, "LoadScreen");
                return;
            }
            else { PlayerPrefs.SetInt("SelectedLevelMode0", PlayerPrefs.GetInt("SelectedLevelMode0", 1) + 1); }
            DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        } else if (currentMode == GameMode.MissionMode1) {
            if (selectedLevelMode1is == 5) {
                DPLoadScreen.Instance.LoadLevel("_MainMenu", false, "LoadScreen");
                return;
            }
            else { PlayerPrefs.SetInt("SelectedLevelMode1", PlayerPrefs.GetInt("SelectedLevelMode1", 1) + 1); }
            DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        } else if (currentMode == GameMode.MissionMode2) {
            if (selectedLevelMode2is == 5) {
                DPLoadScreen.Instance.LoadLevel("_MainMenu", false, "LoadScreen");
                return;
            }
            else { PlayerPrefs.SetInt("SelectedLevelMode2", PlayerPrefs.GetInt("SelectedLevelMode2", 1) + 1); }
            DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        } else if (currentMode == GameMode.MissionMode3) {
            if (selectedLevelMode3is == 5) {
                DPLoadScreen.Instance.LoadLevel("_MainMenu", false, "LoadScreen");
                return;
            }
            else { PlayerPrefs.SetInt("SelectedLevelMode3", PlayerPrefs.GetInt("SelectedLevelMode3", 1) + 1); }
            DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        }
    }
    IEnumerator DelayLevelComplete() {
        // Waits 2 seconds of scaled time before the results.
        yield return new WaitForSeconds(2f);

        SoundManager.PauseAllMusic();
        SoundManager.PlaySound(levelcompleteSound);
        if (currentMode == GameMode.MissionMode0) {
            // A level unlocks only when the player finishes the highest unlocked level. Unlocked 3
            // with selected 3 stores 4, while replaying level 2 with 3 unlocked changes nothing.
            unlockedMode0Levels = PlayerPrefs.GetInt("UnlockedMode0Levels", 1);
            //If Unlocked Level is less than or equeal to curr
            if (unlockedMode0Levels <= selectedLevelMode0is) {
                // Without a default, GetInt returns 0 for a missing key, which passes this check.
                // The increment then uses default 1 and stores 2. Mode 0 simply stops counting at
                // 10.
                if (PlayerPrefs.GetInt("UnlockedMode0Levels") < 10) {
                    PlayerPrefs.SetInt("UnlockedMode0Levels", PlayerPrefs.GetInt("UnlockedMode0Levels", 1) + 1);
                }
            }
        } else if (currentMode == GameMode.MissionMode1) {
            unlockedMode1Levels = PlayerPrefs.GetInt("UnlockedMode1Levels", 1);
            //If Unlocked Level is less than or equeal to curr
            if (unlockedMode1Levels <= selectedLevelMode1is) {
                // In modes 1 to 3, reaching 10 unlocked levels hides nextbtn instead of unlocking
                // more.
                if (PlayerPrefs.GetInt("UnlockedMode1Levels") >= 10) {
                    nextbtn.SetActive(false);
                }
                else { PlayerPrefs.SetInt("UnlockedMode1Levels", PlayerPrefs.GetInt("UnlockedMode1Levels", 1) + 1); }
            }
        } else if (currentMode == GameMode.MissionMode2) {
            unlockedMode2Levels = PlayerPrefs.GetInt("UnlockedMode2Levels", 1);
            //If Unlocked Level is less than or equeal to curr
            if (unlockedMode2Levels <= selectedLevelMode2is) {
                if (PlayerPrefs.GetInt("UnlockedMode2Levels") >= 10) {
                    nextbtn.SetActive(false);
                }
                else { PlayerPrefs.SetInt("UnlockedMode2Levels", PlayerPrefs.GetInt("UnlockedMode2Levels", 1) + 1); }
            }
        } else if (currentMode == GameMode.MissionMode3) {
            unlockedMode3Levels = PlayerPrefs.GetInt("UnlockedMode3Levels", 1);
            //If Unlocked Level is less than or equeal to curr
            if (unlockedMode3Levels <= selectedLevelMode3is) {
                if (PlayerPrefs.GetInt("UnlockedMode3Levels") >= 10) {
                    nextbtn.SetActive(false);
                }
                else { PlayerPrefs.SetInt("UnlockedMode3Levels", PlayerPrefs.GetInt("UnlockedMode3Levels", 1) + 1); }
            }
        }
        // Shown only after the unlock step, so nextbtn is already hidden when the cap was reached.
        levelcompleteScreen.SetActive(true);
    }
    public void LevelComplete() {
        StartCoroutine(DelayLevelComplete());
    }
    /// <summary>
    /// Controls are hidden, 200 XP is taken and the timer stops at once. The fail screen follows
    /// after a delay.
    /// </summary>
    public void LevelFailed() {
        HideGPButtons();
        MinusXP(200);
        StopTimer(false);
        StartCoroutine(DelayLevelFailed());
    }
    IEnumerator DelayLevelFailed() {
        // This wait has to finish before time is frozen below, since WaitForSeconds stops counting
        // at a zero time scale.
        yield return new WaitForSeconds(4f);
        AudioListener.pause = true;
        RCC_CarControllerV3 RCC = GameObject.FindObjectOfType<RCC_CarControllerV3>();
        RCC.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();

        SoundManager.PauseAllMusic();
        SoundManager.PlaySound(levelfailedSound);

        levelfailScreen.SetActive(true);

        // Restart and Home restore both the time scale and the audio listener.
        Time.timeScale = 0;
    }
    public void HideGPButtons() {
        gpButtons.SetActive(false);
        rccButtons.SetActive(false);
    }
    /// <summary>
    /// Only gpButtons comes back, and rccButtons is turned off by both methods.
    /// </summary>
    public void ShowGPButtons() {
        gpButtons.SetActive(true);
        rccButtons.SetActive(false);
    }

    public void AddCoins(int coins) {
        // The stored total grows even when coins is negative. Child 1 of Coins shows only the
        // amount added, not the total.
        PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins", GameConstants._TotalCoins) + coins);
        Coins.transform.GetChild(1).gameObject.GetComponent<Text>().text = coins.ToString();

        // DelayCoins turns Coins back on after 0.5 s, and passing true also flashes child 1 for
        // 1.2 s.
        Coins.SetActive(false);
        StartCoroutine(DelayCoins(true));

    }

    /// <summary>
    /// Without done, the parent reappears but no popup child is flashed.
    /// </summary>
    public void ResetCoins() {
        Coins.SetActive(false);
        StartCoroutine(DelayCoins());
    }

    /// <summary>
    /// DelayXP and DelayMinusXP follow the same pattern: reactivate the parent after 0.5 s, then
    /// with done show a popup child for 1.2 s. Both waits use scaled time and stall while paused.
    /// </summary>
    IEnumerator DelayCoins(bool done = false) {
        yield return new WaitForSeconds(0.5f);
        Coins.SetActive(true);
        if (done) {
            Coins.transform.GetChild(1).gameObject.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            Coins.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
    public void AddXP(int xp) {
        // If no XP key is stored yet, the coin default is used as the starting XP. For example, a
        // default of 100 plus xp=50 saves 150.
        PlayerPrefs.SetInt("Total_XP", PlayerPrefs.GetInt("Total_XP", GameConstants._TotalCoins) + xp);

        XP.SetActive(false);
        XP.transform.GetChild(1).gameObject.GetComponent<Text>().text = "+" + xp.ToString();
        StartCoroutine(DelayXP(true));

    }
    public void MinusXP(int xp) {
        // XP is subtracted only when the total covers it, so the total never drops below 0. With
        // 150 stored and xp=200, the total stays 150 and child 2 keeps its old text, but it is
        // still flashed.
        if (PlayerPrefs.GetInt("Total_XP", GameConstants._TotalCoins) >= xp) {
            PlayerPrefs.SetInt("Total_XP", PlayerPrefs.GetInt("Total_XP", GameConstants._TotalCoins) - xp);
            XP.transform.GetChild(2).gameObject.GetComponent<Text>().text = "-" + xp.ToString();
        }
        XP.SetActive(false);
        StartCoroutine(DelayMinusXP(true));
    }

    public void ResetXP() {
        XP.SetActive(false);
        StartCoroutine(DelayXP());
    }

    /// <summary>
    /// Flashes child 1, which AddXP fills with "+xp". DelayMinusXP flashes child 2, which MinusXP
    /// fills with "-xp".
    /// </summary>
    IEnumerator DelayXP(bool done = false) {
        yield return new WaitForSeconds(0.5f);
        XP.SetActive(true);
        if (done) {
            XP.transform.GetChild(1).gameObject.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            XP.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
    IEnumerator DelayMinusXP(bool done = false) {
        yield return new WaitForSeconds(0.5f);
        XP.SetActive(true);
        if (done) {
            XP.transform.GetChild(2).gameObject.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            XP.transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    public void ShowObjectiveScreen(string objective) {
        // Makes the car's Rigidbody kinematic so it holds still while the objective shows.
        // OK_ButtonPressed releases it.
        RCC_CarControllerV3 RCC = GameObject.FindObjectOfType<RCC_CarControllerV3>();
        RCC.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        StopTimer(true);
        // The objective text sits in the first child of the screen's first child.
        objectiveScreen.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = objective;
        objectiveScreen.SetActive(true);
    }
    /// <summary>
    /// This overload leaves the car's physics running and keeps the objective text already shown.
    /// </summary>
    public void ShowObjectiveScreen() {
        StopTimer(true);
        objectiveScreen.SetActive(true);

    }
   
    public void OK_ButtonPressed() {
        SoundManager.PlayMusic(gpSound);
        SoundManager.PlayUISound(buttonclickSound);
        objectiveScreen.SetActive(false);
        // Only modes 0 and 3 resume the countdown. In the other modes the timer stays stopped
        // after this screen.
        if (currentMode == GameMode.MissionMode0 || currentMode == GameMode.MissionMode3) {
            ResumeTimer();
        }
        Coins.SetActive(true);
        XP.SetActive(true);
        RCC_CarControllerV3 RCC = GameObject.FindObjectOfType<RCC_CarControllerV3>();
        // This also runs after the overload that never froze the car, where setting isKinematic to
        // false has no effect.
        RCC.gameObject.GetComponent<Rigidbody>().isKinematic = false;


    }
    
    
    public void ShowRateScreen() {


        // Music is paused and the level-complete sound plays before the rating prompt appears.
        SoundManager.PauseAllMusic();
        SoundManager.PlaySound(levelcompleteSound);
        rateScreen.SetActive(true);
    }


    public void Rate() {
        SoundManager.PlayUISound(buttonclickSound);
        // Opens the link in GameConstants._RateUs, then closes the prompt.
        Application.OpenURL(GameConstants._RateUs);
        rateScreen.SetActive(false);
    }
    public void NotNow() {
        SoundManager.PlayUISound(buttonclickSound);
        // Closes the prompt without resuming the music that ShowRateScreen paused.
        rateScreen.SetActive(false);
    }

    //Advertisement Stuff
    public void ShowAds() {
    }
}
