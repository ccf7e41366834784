/*
 * Runs the main menu and publishes itself as the static _instance that other menu scripts call for
 * sounds, the coin display and panels. It starts the menu music and shows coins, XP and the
 * remove-ads button from PlayerPrefs. Panel buttons switch between the main menu object, level
 * selection, settings, the store and the video store, while isMM and isstore2MM record where the
 * back button should lead. Settings save sound, music and graphics choices to PlayerPrefs and
 * apply them to SoundManager and QualitySettings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AllevanTools.SoundManager;

public class MainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start; RemoveAds forwards to it, so a MyIAPManager must be in the scene by
    /// then.
    /// </summary>
    MyIAPManager InApp;
    public GameObject removeAdsButton;

    /// <summary>
    /// Assigned in Start; LevelSelectionHandler reaches this object only through this field, so its
    /// calls rely on Start having run.
    /// </summary>
    public static MainMenuScript _instance;

    public GameObject _MMobject;
    public GameObject _LSSobject;

    public GameObject _COINSobject;
    public GameObject _XPobject;

    public AudioClip mmSound;
    public AudioClip buttonClick;

    int unlockedLevels = 1;
    /// <summary>
    /// True while the main menu itself is showing. BacktoMM reads it, together with isstore2MM, to
    /// choose between returning to the menu, returning to the selection panel or opening the exit
    /// prompt.
    /// </summary>
    bool isMM = true;
    bool inLevelSelection;
    int totalCoins;
    int totalXP;

    public GameObject settingsPannel;
    public GameObject soundPannel;
    public GameObject musicPannel;
    public GameObject graphicPannel;

    public GameObject selectionPannel;
    public GameObject exitPannel;

    public GameObject headerPannel;
    public GameObject storePannel;

    public GameObject watchVideoStore;
    /// <summary>
    /// Set only by WatchVideoStore and cleared by BacktoMM after it routes back to selectionPannel.
    /// </summary>
    bool isstore2MM;

    public GameObject maodeobj;
    /// <summary>
    /// Keeps the screen awake and sets timeScale to 1 in case the scene was entered with another
    /// value.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Time.timeScale = 1;
        InApp = FindObjectOfType<MyIAPManager>();
        _instance = this;
        SoundManager.PlayMusic(mmSound);
        InitializeCoins();
        checkRemoveAds();
    }
    public void modeback()
    {
        maodeobj.SetActive(false);
        _LSSobject.SetActive(false);
        _MMobject.SetActive(true);
    }

    public void checkRemoveAds()
    {
        // Only the exact value 1 hides the button; any other value shows it.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            removeAdsButton.SetActive(false);
            Debug.Log("Ads are removed in the game through inapps.");
        }
        else
        {
            removeAdsButton.SetActive(true);
            Debug.Log("Remove ads still not purchased");
        }
    }

    public void ButtonClickSound()
    {
        SoundManager.PlayUISound(buttonClick);
    }
    public void CarSelection()
    {
        isMM = false;
        SoundManager.PlayUISound(buttonClick);
        _LSSobject.SetActive(true);
        _MMobject.SetActive(false);
    }    

    public void RemoveAds()
    {
        InApp.RemoveAds();
    }
    /// <summary>
    /// The sound and graphic panels are refreshed from PlayerPrefs before settings open. The header
    /// is switched off and back on within the same call, so its enable handlers run again.
    /// </summary>
    public void Settings()
    {
        headerPannel.SetActive(false);
        InitializeSounds();
        InitializeGraphicSettings();
        isMM = false;
        SoundManager.PlayUISound(buttonClick);
        settingsPannel.SetActive(true);
        headerPannel.SetActive(true);
    }

    public void OpenStore()
    {
        SoundManager.PlayUISound(buttonClick);
        isMM = false;
        headerPannel.SetActive(false);
        storePannel.SetActive(true);
        headerPannel.SetActive(true);
    }

    public void CloseSettings()
    {
        SoundManager.PlayUISound(buttonClick);
        settingsPannel.SetActive(false);
    }

    /// <summary>
    /// Sets isMM and isstore2MM together so the next BacktoMM takes its second branch and lands on
    /// selectionPannel, not on the main menu or the exit prompt.
    /// </summary>
    public void WatchVideoStore()
    {
        SoundManager.PlayUISound(buttonClick);
        isMM = true;
        isstore2MM = true;
        watchVideoStore.SetActive(true);
    }

    public void InitializeCoins()
    {
        _COINSobject.SetActive(true);
        _XPobject.SetActive(true);
        // Both totals fall back to GameConstants._TotalCoins when their key is missing; child 0 of
        // each object holds the Text that shows the value.
        totalCoins = PlayerPrefs.GetInt("Total_Coins", GameConstants._TotalCoins);
        totalXP = PlayerPrefs.GetInt("Total_XP", GameConstants._TotalCoins);
        _COINSobject.transform.GetChild(0).gameObject.GetComponent<Text>().text = totalCoins.ToString();
        _XPobject.transform.GetChild(0).gameObject.GetComponent<Text>().text = totalXP.ToString();
    }

    public void PlayLevelSelection()
    {
        headerPannel.SetActive(false);
        isMM = false;
        inLevelSelection = true;
        SoundManager.PlayUISound(buttonClick);
        _MMobject.SetActive(false);
        _LSSobject.SetActive(true);
        headerPannel.SetActive(true);
    }

    public void MoreApps()
    {
        SoundManager.PlayUISound(buttonClick);
        Application.OpenURL(GameConstants._MoreApps);
    }

    public void RateUs()
    {
        SoundManager.PlayUISound(buttonClick);
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
    public void PrivacyPolicy()
    {
        SoundManager.PlayUISound(buttonClick);
        Application.OpenURL(GameConstants._PrivacyPolicy);
    }
    
    public void ShowAds()
    {
       
    }

    /// <summary>
    /// After PlayLevelSelection, isMM is false, so back closes every sub-panel, shows the main menu
    /// and sets isMM true. After WatchVideoStore both flags are true, so back shows selectionPannel
    /// and clears them. With isMM true and no store flag, the exit prompt opens.
    /// </summary>
    public void BacktoMM()
    {
        SoundManager.PlayUISound(buttonClick);
        headerPannel.SetActive(false);
        if (!isMM)
        {
            inLevelSelection = false;
            SoundManager.PlayUISound(buttonClick);
            _LSSobject.SetActive(false);
            _MMobject.SetActive(true);
            settingsPannel.SetActive(false);
            selectionPannel.SetActive(false);

            storePannel.SetActive(false);
            watchVideoStore.SetActive(false);

            isMM = true;
        }
        else if (isstore2MM)
        {
            inLevelSelection = false;
            SoundManager.PlayUISound(buttonClick);
            _LSSobject.SetActive(false);
            _MMobject.SetActive(false);
            settingsPannel.SetActive(false);
            selectionPannel.SetActive(true);

            storePannel.SetActive(false);
            watchVideoStore.SetActive(false);

            isMM = false;
            isstore2MM = false;
        }
        else
        {            
             exitPannel.SetActive(true);
        }
         
        headerPannel.SetActive(true);

    }

    /// <summary>
    /// Stores the level under SelectedLevel, a key separate from the per-mode SelectedLevelModeN
    /// keys that LevelSelectionHandler writes.
    /// </summary>
    public void PlayLevel(int level)
    {
        SoundManager.PlayUISound(buttonClick);
        PlayerPrefs.SetInt("SelectedLevel", level);
        DPLoadScreen.Instance.LoadLevel("_GamePlay", false, "LoadScreen");
    }

    /// <summary>
    /// Children 0, 1 and 2 of graphicPannel stand for GraphicVal 0, 1 and any other value, and the
    /// button for the current choice is made non-interactable. The matching QualitySettings index
    /// is 3, 4 or 5 in that order, and a missing key counts as 1.
    /// </summary>
    void InitializeGraphicSettings()
    {
        int graphicVal = PlayerPrefs.GetInt("GraphicVal", 1);
        if (graphicVal == 1)
        {
            graphicPannel.transform.GetChild(1).gameObject.GetComponent<Button>().interactable = false;
            graphicPannel.transform.GetChild(0).gameObject.GetComponent<Button>().interactable = true;
            graphicPannel.transform.GetChild(2).gameObject.GetComponent<Button>().interactable = true;
            QualitySettings.SetQualityLevel(4);
        }
        else if (graphicVal == 0)
        {
            graphicPannel.transform.GetChild(0).gameObject.GetComponent<Button>().interactable = false;
            graphicPannel.transform.GetChild(1).gameObject.GetComponent<Button>().interactable = true;
            graphicPannel.transform.GetChild(2).gameObject.GetComponent<Button>().interactable = true;
            QualitySettings.SetQualityLevel(3);
        }
        else
        {
            graphicPannel.transform.GetChild(0).gameObject.GetComponent<Button>().interactable = true;
            graphicPannel.transform.GetChild(1).gameObject.GetComponent<Button>().interactable = true;
            graphicPannel.transform.GetChild(2).gameObject.GetComponent<Button>().interactable = false;
            QualitySettings.SetQualityLevel(5);
        }
    }

    /// <summary>
    /// Saves before reapplying so the choice is still in effect after a restart.
    /// </summary>
    public void GraphicSettingButton(int graphicVal)
    {
        SoundManager.PlayUISound(buttonClick);
        PlayerPrefs.SetInt("GraphicVal", graphicVal);
        InitializeGraphicSettings();
    }

    /// <summary>
    /// Child 0 of each panel is shown when off and child 1 when on. Values other than 0 or 1 change
    /// neither the volumes nor the icons.
    /// </summary>
    void InitializeSounds()
    {

        int soundVal = PlayerPrefs.GetInt("SoundVal", 1);
        int musicVal = PlayerPrefs.GetInt("MusicVal", 1);

        if (soundVal == 1)
        {
            SoundManager.globalSoundsVolume = 1;
            SoundManager.globalUISoundsVolume = 1;
            soundPannel.transform.GetChild(0).gameObject.SetActive(false);
            soundPannel.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (soundVal == 0)
        {
            SoundManager.globalSoundsVolume = 0;
            SoundManager.globalUISoundsVolume = 0;
            soundPannel.transform.GetChild(1).gameObject.SetActive(false);
            soundPannel.transform.GetChild(0).gameObject.SetActive(true);
        }

        if (musicVal == 1)
        {
            SoundManager.globalMusicVolume = 1;
            musicPannel.transform.GetChild(0).gameObject.SetActive(false);
            musicPannel.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (musicVal == 0)
        {
            SoundManager.globalMusicVolume = 0;
            musicPannel.transform.GetChild(1).gameObject.SetActive(false);
            musicPannel.transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// btn uses the same child layout as soundPannel, with child 0 for off and child 1 for on.
    /// Effect and UI volumes both drop to 0.
    /// </summary>
    public void SoundOff(GameObject btn)
    {
        SoundManager.globalSoundsVolume = 0;
        SoundManager.globalUISoundsVolume = 0;
        btn.transform.GetChild(0).gameObject.SetActive(true);
        btn.transform.GetChild(1).gameObject.SetActive(false);
        PlayerPrefs.SetInt("SoundVal", 0);
    }

    public void SoundOn(GameObject btn)
    {
        SoundManager.globalSoundsVolume = 1;
        SoundManager.globalUISoundsVolume = 1;
        btn.transform.GetChild(0).gameObject.SetActive(false);
        btn.transform.GetChild(1).gameObject.SetActive(true);
        PlayerPrefs.SetInt("SoundVal", 1);
    }

    /// <summary>
    /// Same pattern for music; only the music volume changes.
    /// </summary>
    public void MusicOff(GameObject btn)
    {
        SoundManager.globalMusicVolume = 0;
        btn.transform.GetChild(0).gameObject.SetActive(true);
        btn.transform.GetChild(1).gameObject.SetActive(false);
        PlayerPrefs.SetInt("MusicVal", 0);
    }

    public void MusicOn(GameObject btn)
    {
        SoundManager.globalMusicVolume = 1;
        btn.transform.GetChild(0).gameObject.SetActive(false);
        btn.transform.GetChild(1).gameObject.SetActive(true);
        PlayerPrefs.SetInt("MusicVal", 1);
    }

    /// <summary>
    /// Passing false just closes the exit prompt that BacktoMM opened.
    /// </summary>
    public void OnExit(bool isQuit)
    {
        SoundManager.PlayUISound(buttonClick);
        if (isQuit)
        {
            Application.Quit();
        }
        else
        {
            exitPannel.SetActive(false);
        }
        
    }

    
}
