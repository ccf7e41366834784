/*
 * At scene start, sets up gameplay content for the current GamePlayScript mode. FreeRide and
 * MissionMode2 place the taxi at a random spawn child and spawn a random customer. MissionMode3
 * activates a mission group, and MissionMode1 activates a driving test. Customers spawn at
 * children of this object and drop-off points at children of CustomerReachPoint. SpawnCharacter
 * and SpawnCube share spawnPointIndex and GameConstants.currentSpawnPoint. SpawnCube also reads
 * characterIndex from the last SpawnCharacter to pick a name list.
 */
using UnityEngine;

public class SpawnHandler : MonoBehaviour
{
    /// <summary>
    /// Set to this object in Start; its children are the customer spawn markers.
    /// </summary>
    GameObject customerSpawnPoints;

    [SerializeField] GameObject CustomerReachPoint;
    public GameObject taxiSpawnPoints;
    public GameObject[] characters;
    public GameObject spawnCube;
    public GameObject[] missions;
    public GameObject[] drivingTest;

    public GameObject[] all_Taxis;
    public GameObject taxi;

    /// <summary>
    /// SpawnMission adds to these from the mission's children; PlayerTriggerHandler decrements
    /// missionCustomers on each drop-off.
    /// </summary>
    public int missionCustomers;
    public int missionCubes;

    public GameObject[] Mode1Levels;
    public GameObject[] Mode2Levels;
    public GameObject[] Mode3Levels;
    public GameObject[] Mode4Levels;

    int spawnPointIndex;
    int characterIndex;

    void SpawnTaxi()
    {
        taxi.SetActive(false);
        // With 4 spawn children, Range(0, 4) gives 0 to 3, so every child can be picked.
        int n = Random.Range(0, taxiSpawnPoints.transform.childCount);
        taxi.transform.position = taxiSpawnPoints.transform.GetChild(n).transform.position;
        taxi.transform.rotation = taxiSpawnPoints.transform.GetChild(n).transform.rotation;
        taxi.SetActive(true);
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        customerSpawnPoints = this.gameObject;
        if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.FreeRide ||
            GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode2)
        {
            SpawnTaxi();
            SpawnCharacter();
        }
        else if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode3)
        {
            SpawnMission(GamePlayScript._instance.selectedMissionPlayerPrefs);
            Debug.Log("SelectedMissionPlayerPrefs Value===" + GamePlayScript._instance.selectedMissionPlayerPrefs);
        }
        else if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode1)
        {
            SpawnDrivingTest(GamePlayScript._instance.selectedDrivingTestPLayerPrefs);
        }
    }

    public void SpawnMission(int level)
    {
        // Level must be at least 1. missions is indexed by level, while missionsTime and
        // missionsObjective use level-1, so level 1 uses missions[1] with the first time and
        // objective entries.
        GamePlayScript._instance.StartTimer(GameConstants.missionsTime[level - 1]);
        missions[level].SetActive(true);
        taxi.SetActive(false);
        // Child 0 of a mission group is the taxi's start pose.
        taxi.transform.position = missions[level].transform.GetChild(0).position;
        taxi.transform.rotation = missions[level].transform.GetChild(0).rotation;
        taxi.SetActive(true);
        GamePlayScript._instance.ShowObjectiveScreen(GameConstants.missionsObjective[level-1]);
        // Only direct children are counted, by tag.
        for (int i = 0; i < missions[level].transform.childCount; i++)
        {
            if (missions[level].transform.GetChild(i).gameObject.CompareTag("Customer"))
            {
                missionCustomers++;
            }
            if (missions[level].transform.GetChild(i).gameObject.CompareTag("ReachPoint"))
            {
                missionCubes++;
            }
        }
    }

    public void SpawnDrivingTest(int level)
    {
        // Indexed the same way as SpawnMission: drivingTest[level] pairs with
        // drivingtestObjective[level-1].
        drivingTest[level].SetActive(true);
        taxi.SetActive(false);
        taxi.transform.position = drivingTest[level].transform.GetChild(0).position;
        taxi.transform.rotation = drivingTest[level].transform.GetChild(0).rotation;
        taxi.SetActive(true);
        GamePlayScript._instance.ShowObjectiveScreen(GameConstants.drivingtestObjective[level - 1]);

    }

    public void SpawnCharacter()
    {
        spawnPointIndex = Random.Range(0, customerSpawnPoints.transform.childCount);
        characterIndex = Random.Range(0, characters.Length);
        // One reroll if the pick equals the previous point. The reroll can land there again, so
        // with 5 points a repeat still happens 1/25 of the time.
        if (GameConstants.currentSpawnPoint == spawnPointIndex)
        {
            spawnPointIndex = Random.Range(0, customerSpawnPoints.transform.childCount);
        }
        // The marker shown here is hidden by SpawnChrPointOff after pickup.
        customerSpawnPoints.transform.GetChild(spawnPointIndex).gameObject.SetActive(true);
        GameObject obj = Instantiate(characters[characterIndex], customerSpawnPoints.transform.GetChild(spawnPointIndex).position,
            customerSpawnPoints.transform.GetChild(spawnPointIndex).rotation);
        obj.name = "Customer";
        GameConstants.currentSpawnPoint = spawnPointIndex;
       
       
        if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode2)
        {
            Debug.Log("Timer Start ho gya");
            // The int bounds exclude the max, so the MissionMode2 timer runs 45 to 119 s.
            GamePlayScript._instance.StartTimer(Random.Range(45,120));
        }
    }

    /// <summary>
    /// spawnPointIndex is whichever index SpawnCharacter or SpawnCube picked last.
    /// </summary>
    public void SpawnChrPointOff()
    {
        customerSpawnPoints.transform.GetChild(spawnPointIndex).gameObject.SetActive(false);
    }

    public void SpawnCube()
    {
        // This overwrites spawnPointIndex, so SpawnChrPointOff must run first to hide the
        // customer's marker; PlayerTriggerHandler calls them in that order.
        spawnPointIndex = Random.Range(0, CustomerReachPoint.transform.childCount);
        // currentSpawnPoint is shared by both lists, so the reroll compares against the last pick
        // from either list.
        if (GameConstants.currentSpawnPoint == spawnPointIndex)
        {
            spawnPointIndex = Random.Range(0, CustomerReachPoint.transform.childCount);
        }
        GameObject obj = Instantiate(spawnCube, CustomerReachPoint.transform.GetChild(spawnPointIndex).position,
            CustomerReachPoint.transform.GetChild(spawnPointIndex).rotation);
        obj.name = "ReachPoint";
        GameConstants.currentSpawnPoint = spawnPointIndex;

        string customerName;
        string placeName;
        // characterIndex comes from the last SpawnCharacter. The first three entries of
        // characters take femaleNames, the rest maleNames.
        if (characterIndex < 3)
        {
            customerName = GameConstants.femaleNames[Random.Range(0, GameConstants.femaleNames.Length)];
            placeName = GameConstants.placesNames[Random.Range(0, GameConstants.placesNames.Length)];
        }
        else
        {
            customerName = GameConstants.maleNames[Random.Range(0, GameConstants.maleNames.Length)];
            placeName = GameConstants.placesNames[Random.Range(0, GameConstants.placesNames.Length)];
        }
        
        if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode2)
        {
            // 45 to 80 s, since the int max is excluded.
            GamePlayScript._instance.StartTimer(Random.Range(45,81));
        }
        GamePlayScript._instance.ShowObjectiveScreen("Hey! I am " + customerName+
        ".Please Take me to " + placeName+ ". Thanks!");
    }
}
