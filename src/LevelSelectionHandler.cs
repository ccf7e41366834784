/*
 * Drives the mode and level selection screens of the main menu. It locks or unlocks the mission,
 * career and driving test modes from saved flags and sells those unlocks for coins. It opens one
 * of four per-mode level panels whose buttons are enabled up to the saved unlock count. Choosing a
 * level writes the choice to PlayerPrefs and GameConstants.currentMode, then loads the _GamePlay
 * scene through DPLoadScreen. Coin display, click sounds, the header panel and the video store
 * belong to MainMenuScript and are reached through its static _instance, while each level row can
 * be slid sideways by coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionHandler : MonoBehaviour
{

    /// <summary>
    /// Shown on enable and whenever a back button closes a level panel; hidden while any of the
    /// four ModeN level panels is open.
    /// </summary>
    public GameObject modeSelectionPannel;

    /// <summary>
    /// Level panels for currentMode 0 to 3; each is opened by its ModeN button handler and closed
    /// by the matching backN, where back1 closes mode 0 and back4 closes mode 3.
    /// </summary>
    public GameObject Mode0LevelSelPanel;
    public GameObject Mode1LevelSelPanel;
    public GameObject Mode2LevelSelPanel;
    public GameObject Mode3LevelSelPanel;

    /// <summary>
    /// A single right/left pair serves all four panels, so sliding any mode's row enables and
    /// disables these same two buttons.
    /// </summary>
    public GameObject missionRightButton;
    public GameObject missionLeftBtn;

    /// <summary>
    /// Parents of the level buttons, one per mode; child index i is the button for level i+1, and
    /// the slide coroutines move this object's RectTransform.
    /// </summary>
    public GameObject mode0levelbtns;
    public GameObject mode1levelbtns;
    public GameObject mode2levelbtns;
    public GameObject mode3levelbtns;


    /// <summary>
    /// Overlay buttons shown while a mode is still locked; each pairs with the mode button of the
    /// same name declared below.
    /// </summary>
    public Button missionUnlockButton;
    public Button careerUnlockButton;
    public Button drivingTestUnlockButton;

    /// <summary>
    /// Mode entry buttons; Init_Modes makes each one interactable only once its Unlocked...Mode
    /// flag is nonzero.
    /// </summary>
    public Button missionMode;
    public Button careerMode;
    public Button drivingTestMode;
    
     

    /// <summary>
    /// Runs each time this object is enabled, so an unlock bought while it was hidden is picked up
    /// when it reopens.
    /// </summary>
    public void OnEnable()
    {
        modeSelectionPannel.SetActive(true);
        Init_Modes();
    }

    /// <summary>
    /// Any nonzero flag counts as unlocked; a missing key reads as 0, so every mode starts locked
    /// until it is bought.
    /// </summary>
    public void Init_Modes()
    {
        if (PlayerPrefs.GetInt("UnlockedMissionMode", 0) == 0)
        {
            missionUnlockButton.gameObject.SetActive(true);
            missionMode.interactable = false;
        }
        else
        {
            missionUnlockButton.gameObject.SetActive(false);
            missionMode.interactable = true;
        }
        if (PlayerPrefs.GetInt("UnlockedCareerMode", 0) == 0)
        {
            careerUnlockButton.gameObject.SetActive(true);
            careerMode.interactable = false;
        }
        else
        {
            careerUnlockButton.gameObject.SetActive(false);
            careerMode.interactable = true;
        }
        if (PlayerPrefs.GetInt("UnlockedDrivingTestMode", 0) == 0)
        {
            drivingTestUnlockButton.gameObject.SetActive(true);
            drivingTestMode.interactable = false;
        }
        else
        {
            drivingTestUnlockButton.gameObject.SetActive(false);
            drivingTestMode.interactable = true;
        }
    }

    /// <summary>
    /// Costs 1000 coins: with 1200 the balance becomes 200, the flag is set and the lock overlay
    /// hides. With 999 nothing is spent and the rewarded-video store opens instead.
    /// </summary>
    public void UnlockMissionMode()
    {
        // Total_Coins is read with no default here, so a missing key counts as 0 and the purchase
        // branch is skipped.
        if(PlayerPrefs.GetInt("Total_Coins") >= 1000)
        {
            PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") - 1000);
            PlayerPrefs.SetInt("UnlockedMissionMode", 1);

            //-------------Init Panels and buttons------------
            MainMenuScript._instance.InitializeCoins();
            
            // Runs after the flag is saved so the mode button becomes interactable and its lock
            // overlay hides in the same click.
            Init_Modes();
        }
        else
        {
            Debug.Log("Sorry Insufficient Coins");
            MainMenuScript._instance.WatchVideoStore();
        }
    }

    /// <summary>
    /// Same flow as UnlockMissionMode at a cost of 500 coins.
    /// </summary>
    public void UnlockCareerMode()
    {
        if (PlayerPrefs.GetInt("Total_Coins") >= 500)
        {
            PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") - 500);
            PlayerPrefs.SetInt("UnlockedCareerMode", 1);
            //-------------Init Panels and buttons------------
            MainMenuScript._instance.InitializeCoins();

            Init_Modes();
        }
        else
        {
            Debug.Log("Sorry Insufficient Coins");
            MainMenuScript._instance.WatchVideoStore();
        }

    }

    /// <summary>
    /// Same flow at a cost of 100 coins; a balance of exactly 100 passes the check and leaves 0.
    /// </summary>
    public void UnlockDrivingtestMode()
    {
        if (PlayerPrefs.GetInt("Total_Coins") >= 100)
        {
            PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins") - 100);
            PlayerPrefs.SetInt("UnlockedDrivingTestMode", 1);
            //-------------Init Panels and buttons------------
            MainMenuScript._instance.InitializeCoins();

            Init_Modes();
        }
        else
        {
            Debug.Log("Sorry Insufficient Coins");
            MainMenuScript._instance.WatchVideoStore();
        }
    }

    /// <summary>
    /// Sets mode 2 and loads gameplay without writing any level key first.
    /// </summary>
    public void FreeModeClicked()
    {
        MainMenuScript._instance.ButtonClickSound();
        GameConstants.currentMode = 2;
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        Debug.Log("FreeModeScene Load");
    }

    /// <summary>
    /// The chosen test number is stored under SelectedDrivingTest and under SelectedLevelMode1,
    /// which the gameplay scene reads.
    /// </summary>
    public void DrivingTestPlayLevel(int level)
    {
        MainMenuScript._instance.ButtonClickSound();
        // Mode 1 pairs with SelectedLevelMode1 below, the same key LevelBtnClicked writes for mode
        // 1.
        GameConstants.currentMode = 1;
        PlayerPrefs.SetInt("SelectedDrivingTest", level);
        PlayerPrefs.SetInt("SelectedLevelMode1", level);
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        Debug.Log("Driving Test Mode Load");
    }

    /// <summary>
    /// Sets mode 3 and loads gameplay without writing a level, unlike MissionsPlayLevel, which
    /// writes SelectedLevelMode3.
    /// </summary>
    public void CareerModeClicked()
    {
        MainMenuScript._instance.ButtonClickSound();
        GameConstants.currentMode = 3;
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
        Debug.Log("CareerModeScene Load");
    }

    /// <summary>
    /// Writes the level under SelectedMission and SelectedLevelMode3 but leaves
    /// GameConstants.currentMode as it was, so the mode set by an earlier call stays in effect.
    /// </summary>
    public void MissionsPlayLevel(int level)
    {
        MainMenuScript._instance.ButtonClickSound();
        PlayerPrefs.SetInt("SelectedMission", level);
        PlayerPrefs.SetInt("SelectedLevelMode3", level);
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
    }

    /// <summary>
    /// The level is read by the gameplay scene from the SelectedLevelModeN key matching
    /// currentMode. The unlock count is raised to the level if it is lower, so picking an earlier
    /// level keeps the saved progress. An unknown mode saves nothing but still loads the
    /// scene.
    /// </summary>
    public void LevelBtnClicked(int level)
    {
        MainMenuScript._instance.ButtonClickSound();
        switch (GameConstants.currentMode)
        {
            case 0:
                // With 4 saved and level 2 picked, Max(2, 4) keeps 4; picking 6 raises the count
                // to 6. A missing key counts as 1.
                PlayerPrefs.SetInt("UnlockedMode0Levels", Mathf.Max(level, PlayerPrefs.GetInt("UnlockedMode0Levels", 1)));
                PlayerPrefs.SetInt("SelectedLevelMode0", level);
                break;
            case 1:
                PlayerPrefs.SetInt("UnlockedMode1Levels", Mathf.Max(level, PlayerPrefs.GetInt("UnlockedMode1Levels", 1)));
                PlayerPrefs.SetInt("SelectedLevelMode1", level);
                break;
            case 2:
                PlayerPrefs.SetInt("UnlockedMode2Levels", Mathf.Max(level, PlayerPrefs.GetInt("UnlockedMode2Levels", 1)));
                PlayerPrefs.SetInt("SelectedLevelMode2", level);
                break;
            case 3:
                PlayerPrefs.SetInt("UnlockedMode3Levels", Mathf.Max(level, PlayerPrefs.GetInt("UnlockedMode3Levels", 1)));
                PlayerPrefs.SetInt("SelectedLevelMode3", level);
                break;
            default:
                break;
        }
       
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
    }

    /// <summary>
    /// Buttons are refreshed before the mode changes and the panel appears, so the panel never
    /// shows stale lock state. The header stays hidden while the level panel is open, and back1
    /// restores it.
    /// </summary>
    public void Mode0BtnClicked()
    {
        Init_Mode0Levels();
        GameConstants.currentMode = 0;
        MainMenuScript._instance.headerPannel.SetActive(false);
        modeSelectionPannel.SetActive(false);
        Mode0LevelSelPanel.SetActive(true);
    }

    /// <summary>
    /// Same steps as Mode0BtnClicked for mode 1; back2 closes this panel.
    /// </summary>
    public void Mode1BtnCliceked()
    {
        Init_Mode1Levels();
        GameConstants.currentMode = 1;
        MainMenuScript._instance.headerPannel.SetActive(false);
        modeSelectionPannel.SetActive(false);
        Mode1LevelSelPanel.SetActive(true);
    }

    /// <summary>
    /// Same steps for mode 2; back3 closes this panel.
    /// </summary>
    public void Mode2BtnClicked()
    {
        Init_Mode2Levels();
        GameConstants.currentMode = 2;
        MainMenuScript._instance.headerPannel.SetActive(false);
        modeSelectionPannel.SetActive(false);
        Mode2LevelSelPanel.SetActive(true);
    }

    /// <summary>
    /// Same steps for mode 3; back4 closes this panel.
    /// </summary>
    public void Mode3BtnClicked()
    {
        Init_Mode3Levels();
        GameConstants.currentMode = 3;
        MainMenuScript._instance.headerPannel.SetActive(false);
        modeSelectionPannel.SetActive(false);
        Mode3LevelSelPanel.SetActive(true);
    }

    /// <summary>
    /// Reverses Mode0BtnClicked's panel changes but leaves GameConstants.currentMode at 0.
    /// </summary>
    public void back1()
    {
        Mode0LevelSelPanel.SetActive(false);
        modeSelectionPannel.SetActive(true);
        MainMenuScript._instance.headerPannel.SetActive(true);
    }

    public void back2()
    {
        Mode1LevelSelPanel.SetActive(false);
        modeSelectionPannel.SetActive(true);
        MainMenuScript._instance.headerPannel.SetActive(true);
    }

    public void back3()
    {
        Mode2LevelSelPanel.SetActive(false);
        modeSelectionPannel.SetActive(true);
        MainMenuScript._instance.headerPannel.SetActive(true);
    }

    public void back4()
    {
        Mode3LevelSelPanel.SetActive(false);
        modeSelectionPannel.SetActive(true);
        MainMenuScript._instance.headerPannel.SetActive(true);
    }

    /// <summary>
    /// Entry points for the slide coroutines; the row moves over several seconds instead of jumping
    /// at once.
    /// </summary>
    public void Mode0MoveRight()
    {
        StartCoroutine(DelayMode0MoveRightPannel());
    }

    public void Mode0MoveLeft()
    {
        StartCoroutine(DelayMode0MoveLeftPannel());
    }

    public void Mode1MoveRight()
    {
        StartCoroutine(DelayMode1MoveRightPannel());
    }

    public void Mode1MoveLeft()
    {
        StartCoroutine(DelayMode1MoveLeftPannel());
    }

    public void Mode2MoveRight()
    {
        StartCoroutine(DelayMode2MoveRightPannel());
    }

    public void Mode2MoveLeft()
    {
        StartCoroutine(DelayMode2MoveLeftPannel());
    }

    public void Mode3MoveRight()
    {
        StartCoroutine(DelayMode3MoveRightPannel());
    }

    public void Mode3MoveLeft()
    {
        StartCoroutine(DelayMode3MoveLeftPannel());
    }

    /// <summary>
    /// Slides the row left from x = 0 in 50-unit steps every 0.1 seconds. The bound 5*595 = 2975 is
    /// not a multiple of 50, so the last step is i = 2950, giving 60 steps (about 6 seconds) that
    /// end at x = -2950. Only after the loop are the shared arrows flipped, turning right off and
    /// left on.
    /// </summary>
    IEnumerator DelayMode0MoveRightPannel()
    {
        for (int i = 0; i <= 5 * 595; i = i + 50)
        {
            yield return new WaitForSeconds(0.1f);
            // anchoredPosition is assigned whole on each step, so y is forced to 0 and any earlier
            // x offset is replaced.
            mode0levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = false;
        missionLeftBtn.GetComponent<Button>().interactable = true;

    }

    /// <summary>
    /// Reverse slide: it starts at 5*590 = 2950, the same point the right slide ends on, and steps
    /// down to 0 in 60 moves before turning right back on and left off.
    /// </summary>
    IEnumerator DelayMode0MoveLeftPannel()
    {
        for (int i = 5 * 590; i >= 0; i = i - 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode0levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = true;
        missionLeftBtn.GetComponent<Button>().interactable = false;

    }

    /// <summary>
    /// Same as the mode 0 slides but moves mode1levelbtns; it still toggles the shared arrow pair.
    /// </summary>
    IEnumerator DelayMode1MoveRightPannel()
    {
        for (int i = 0; i <= 5 * 595; i = i + 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode1levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = false;
        missionLeftBtn.GetComponent<Button>().interactable = true;

    }

    IEnumerator DelayMode1MoveLeftPannel()
    {
        for (int i = 5 * 590; i >= 0; i = i - 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode1levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = true;
        missionLeftBtn.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Same as the mode 0 slides, applied to mode2levelbtns.
    /// </summary>
    IEnumerator DelayMode2MoveRightPannel()
    {
        for (int i = 0; i <= 5 * 595; i = i + 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode2levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = false;
        missionLeftBtn.GetComponent<Button>().interactable = true;

    }

    IEnumerator DelayMode2MoveLeftPannel()
    {
        for (int i = 5 * 590; i >= 0; i = i - 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode2levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = true;
        missionLeftBtn.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Same as the mode 0 slides, applied to mode3levelbtns.
    /// </summary>
    IEnumerator DelayMode3MoveRightPannel()
    {
        for (int i = 0; i <= 5 * 595; i = i + 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode3levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = false;
        missionLeftBtn.GetComponent<Button>().interactable = true;

    }

    IEnumerator DelayMode3MoveLeftPannel()
    {
        for (int i = 5 * 590; i >= 0; i = i - 50)
        {
            yield return new WaitForSeconds(0.1f);
            mode3levelbtns.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
        }
        missionRightButton.GetComponent<Button>().interactable = true;
        missionLeftBtn.GetComponent<Button>().interactable = false;

    }

    /// <summary>
    /// Enables the first `level` children and disables the rest. With UnlockedMode0Levels = 3,
    /// children 0 to 2 (levels 1 to 3) are enabled and child 3 onward is disabled. A missing key
    /// gives 1, so only the first level is open, and every child needs a Button component.
    /// </summary>
    public void Init_Mode0Levels()
    {
        int level = PlayerPrefs.GetInt("UnlockedMode0Levels", 1);
        for (int i = 0; i < mode0levelbtns.transform.childCount; i++)
        {
            if (i <= level - 1)
            {
                mode0levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                mode0levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Same rule as Init_Mode0Levels, using UnlockedMode1Levels and mode1levelbtns.
    /// </summary>
    public void Init_Mode1Levels()
    {
        int level = PlayerPrefs.GetInt("UnlockedMode1Levels", 1);
        for (int i = 0; i < mode1levelbtns.transform.childCount; i++)
        {
            if (i <= level - 1)
            {
                mode1levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                mode1levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Same rule, using UnlockedMode2Levels and mode2levelbtns.
    /// </summary>
    public void Init_Mode2Levels()
    {
        int level = PlayerPrefs.GetInt("UnlockedMode2Levels", 1);
        for (int i = 0; i < mode2levelbtns.transform.childCount; i++)
        {
            if (i <= level - 1)
            {
                mode2levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                mode2levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Same rule, using UnlockedMode3Levels and mode3levelbtns.
    /// </summary>
    public void Init_Mode3Levels()
    {
        int level = PlayerPrefs.GetInt("UnlockedMode3Levels", 1);
        for (int i = 0; i < mode3levelbtns.transform.childCount; i++)
        {
            if (i <= level - 1)
            {
                mode3levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                mode3levelbtns.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

}
