/*
 * Turns the mode number in GameConstants.currentMode into one of four mission modes, reads each
 * mode's unlocked-level count from PlayerPrefs, then on Start places that mode's vehicle at the
 * spawn point of the latest unlocked level and enables that level's object. Start depends on the
 * counts Awake has already loaded, and Instance exposes the most recently awakened manager.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by mode: element 0 serves MissionMode0 through element 3 for MissionMode3.
    /// </summary>
    public GameObject[] Vehicles;
    /// <summary>
    /// Spawn points for MissionMode0; the other modes use their own numbered arrays.
    /// </summary>
    public GameObject[] SpawnPoints;
    public GameObject[] SpawnPointsMode1;
    public GameObject[] SpawnPointsMode2;
    public GameObject[] SpawnPointsMode3;
    public GameObject[] Mode0Levels;
    public GameObject[] Mode1Levels;
    public GameObject[] Mode2Levels;
    public GameObject[] Mode3Levels;

    public GameMode currentMode;
    /// <summary>
    /// Counts are 1-based: a value of n selects array index n-1 in the matching spawn and level
    /// arrays.
    /// </summary>
    public int unlockedMode0Levels;
    public int unlockedMode1Levels;
    public int unlockedMode2Levels;
    public int unlockedMode3Levels;
    public static LevelManager Instance;

    public enum GameMode
    { 
        MissionMode0,
        MissionMode1, 
        MissionMode2, 
        MissionMode3
    }

   private void Awake()
    {
        // Stays MissionMode0 when GameConstants.currentMode is outside 0 to 3, because the default
        // case changes nothing.
        currentMode = GameMode.MissionMode0;
        // Resets the time scale to normal speed in case an earlier scene left it at another value.
        Time.timeScale = 1;

        Instance = this;
        switch (GameConstants.currentMode)
        {
            case 0:
                currentMode = GameMode.MissionMode0;
                break;
            case 1:
                currentMode = GameMode.MissionMode1;
                break;
            case 2:
                currentMode = GameMode.MissionMode2;
                break;
            case 3:
                currentMode = GameMode.MissionMode3;
                break;
            default:
                break;
        }
        // Defaults to 1 when nothing is saved, so a first run opens level index 0.
        unlockedMode0Levels = PlayerPrefs.GetInt("UnlockedMode0Levels", 1);
        unlockedMode1Levels = PlayerPrefs.GetInt("UnlockedMode1Levels", 1);
        unlockedMode2Levels = PlayerPrefs.GetInt("UnlockedMode2Levels", 1);
        unlockedMode3Levels = PlayerPrefs.GetInt("UnlockedMode3Levels", 1);
    }

    void Start()
    {

        Debug.Log("Current Mode=="+currentMode);
        if (currentMode == GameMode.MissionMode0)
        {
            Debug.Log("Current Mode==MissionMode0");
            Debug.Log("The UnlockedLevelofMode0 Is==="+unlockedMode0Levels);

            // With unlockedMode0Levels at 3, both SpawnPoints[2] and Mode0Levels[2] are used; a
            // count of 0 or larger than an array throws IndexOutOfRangeException.
            Vehicles[0].transform.position = SpawnPoints[unlockedMode0Levels-1].transform.position;
            Vehicles[0].transform.rotation = SpawnPoints[unlockedMode0Levels - 1].transform.rotation;
            Vehicles[0].SetActive(true);

            Mode0Levels[unlockedMode0Levels - 1].SetActive(true);
            Debug.Log(unlockedMode0Levels);
        }
        else if (currentMode == GameMode.MissionMode1)
        {
            // Same placement as mode 0, using vehicle 1 and the mode 1 arrays.
            Vehicles[1].transform.position = SpawnPointsMode1[unlockedMode1Levels-1].transform.position;
            Vehicles[1].transform.rotation = SpawnPointsMode1[unlockedMode1Levels - 1].transform.rotation;

            Vehicles[1].SetActive(true);

            Mode1Levels[unlockedMode1Levels -1].SetActive(true);
        }
        else if (currentMode == GameMode.MissionMode2)
        {
            Vehicles[2].transform.position = SpawnPointsMode2[unlockedMode2Levels-1].transform.position;
            Vehicles[2].transform.rotation = SpawnPointsMode2[unlockedMode2Levels - 1].transform.rotation;

            Vehicles[2].SetActive(true);
            Mode2Levels[unlockedMode2Levels-1].SetActive(true);
        }
        else if(currentMode == GameMode.MissionMode3)
        {
            Vehicles[3].transform.position = SpawnPointsMode3[unlockedMode3Levels-1].transform.position;
            Vehicles[3].transform.rotation = SpawnPointsMode3[unlockedMode3Levels - 1].transform.rotation;

            Vehicles[3].SetActive(true);

            Mode3Levels[unlockedMode3Levels-1].SetActive(true);
        }        
       
    }


    void Update()
    {
        
    }
}
