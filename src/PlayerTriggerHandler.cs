/*
 * Handles the player vehicle's trigger contacts. Touching a hurdle fails the level, and only the
 * first such hit counts. Staying inside a reach point or customer volume fills a parking image
 * until it is full, then freezes the car. Pickup and drop-off run as coroutines: they move the
 * customer, switch the RCC camera, stop and resume the timer, and release the car. The `customer`
 * field is the shared state. While it is null, a reach point is a plain destination that completes
 * the level. While it holds a passenger, the reach point is that passenger's drop-off.
 */
using AllevanTools.SoundManager;
using SWS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTriggerHandler : MonoBehaviour
{
    public SpawnHandler spawnScript;

    public Image parkingImg;

    public Image blackoutImg;

    /// <summary>
    /// The passenger on board: set when a pickup fills the gauge and destroyed at drop-off. Unity's
    /// overloaded == makes a destroyed object compare equal to null, so the next pickup is allowed
    /// again.
    /// </summary>
    private GameObject customer;

    /// <summary>
    /// Blocks repeat hurdle hits from replaying the sound and failing the level again; nothing here
    /// resets it.
    /// </summary>
    private bool once;

    private bool minusXP;

    private splineMove smove;

    private bool oncecall;

    private bool LevelCompleteCalOnce;

    private Renderer rend;

    /// <summary>
    /// Swapped in by Blink_Object to flash a hurdle that was hit.
    /// </summary>
    public Material mat;

    public AudioClip carimpact;

    private int fixMinusXp = 50;

    // Use this for initialization
    private void Start()
    {
        LevelCompleteCalOnce = false;
    }

    /// <summary>
    /// Swaps between mat and the given material every 0.3 s, then starts itself again, so the blink
    /// repeats for as long as this component runs coroutines.
    /// </summary>
    private IEnumerator Blink_Object(GameObject obj, Material old)
    {
        rend = obj.gameObject.GetComponent<Renderer>();
        rend.material = mat;
        yield return new WaitForSeconds(0.3f);
        rend.material = old;
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(Blink_Object(obj, old));
    }

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log("Other Gameobject name is :" + other.gameObject.tag);

        // Entering only shows the gauge; the filling is done in OnTriggerStay.
        if (other.gameObject.CompareTag("ReachPoint") || other.gameObject.CompareTag("Customer"))
        {
            parkingImg.gameObject.SetActive(true);
        }
        else if (other.gameObject.CompareTag("Hurdles") && !once)
        {
            // The hurdle's current material is passed in so the blink can restore it between
            // flashes.
            StartCoroutine(
                Blink_Object(other.gameObject, other.gameObject.GetComponent<Renderer>().material)
                );
            SoundManager.PlayImpactSound(carimpact, 1);
            Debug.LogError("Collide With Hurdle Level Failed");
            GamePlayScript._instance.LevelFailed();
            once = true;
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (parkingImg != null)
        {
            // A customer volume counts only while nobody is on board, so a second customer can't
            // be picked up mid-ride; reach points always count.
            if (other.gameObject.CompareTag("ReachPoint") || (other.gameObject.CompareTag("Customer") && customer == null))
            {
                // The gauge grows by 0.01 per physics step spent inside, so about 100 steps fill
                // it; at Unity's default 0.02 s fixed timestep that is about 2 s.
                parkingImg.fillAmount += 0.01f;
                if (parkingImg.fillAmount >= 1)
                {
                    // Freezes the vehicle for the cutscene; both coroutines undo these three
                    // settings before the car drives on.
                    parkingImg.gameObject.SetActive(false);
                    gameObject.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
                    gameObject.GetComponent<RCC_CarControllerV3>().handbrakeInput = 1;
                    gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    if (other.gameObject.CompareTag("Customer"))
                    {
                        // The customer object is kept and moved into the car; a reach point is
                        // destroyed below instead.
                        customer = other.gameObject;
                        StartCoroutine(DelayCustomerGetIn());
                        return;
                    }
                    Destroy(other.gameObject);
                    LevelCompleteCalOnce = true;

                    if (LevelCompleteCalOnce)
                    {
                        LevelCompleteCalOnce = false;
                        // With a customer aboard, the reach point is the customer's drop point.
                        if (customer != null)
                        {
                            StartCoroutine(DelayCustomerGetOut());
                        }
                        else
                        {
                            // No passenger, so the level completes with fixed rewards.
                            CallingLevelComplete();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports completion and grants 500 XP and 250 coins.
    /// </summary>
    private void CallingLevelComplete()
    {
        Debug.LogError("Level Completed");

        GamePlayScript._instance.LevelComplete();
        GamePlayScript._instance.AddXP(500);
        GamePlayScript._instance.AddCoins(250);
        LevelCompleteCalOnce = false;
    }

 

    /// <summary>
    /// Pickup sequence. It shows the blackout, switches to camera 1, stops the timer and snaps the
    /// customer to the scene object named TukTukSitPos. After 0.5 s it plays the animation and 4 s
    /// later prepares the next target. An active object with that exact name must exist, or the
    /// position copy fails.
    /// </summary>
    private IEnumerator DelayCustomerGetIn()
    {
        blackoutImg.gameObject.SetActive(true);
        RCC_Camera.Instance.ChangeRccCamera(1);
        GamePlayScript._instance.StopTimer();
        GameObject cPos = GameObject.Find("TukTukSitPos");
        customer.transform.position = cPos.transform.position;
        customer.transform.rotation = cPos.transform.rotation;
        yield return new WaitForSeconds(0.5f);
        customer.GetComponent<Animation>().Play("mixamo.com");
        yield return new WaitForSeconds(4f);
        // FreeRide and MissionMode2 hide the used spawn marker and spawn a random drop-off point.
        // MissionMode3 resumes the timer and reveals the mission's first ReachPoint child in
        // hierarchy order.
        if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.FreeRide ||
            GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode2)
        {
            spawnScript.SpawnChrPointOff();
            spawnScript.SpawnCube();
        }
        else if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode3)
        {
            GamePlayScript._instance.ResumeTimer();
            for (int i = 0;
                i < spawnScript.missions[GamePlayScript._instance.selectedMissionPlayerPrefs].transform.childCount;
                i++)
            {
                if (spawnScript.missions[GamePlayScript._instance.selectedMissionPlayerPrefs].transform.GetChild(i).gameObject.CompareTag("ReachPoint"))
                {
                    spawnScript.missions[GamePlayScript._instance.selectedMissionPlayerPrefs].transform.GetChild(i).gameObject.SetActive(true);
                    break;
                }
            }
        }
        blackoutImg.gameObject.SetActive(true);
        RCC_Camera.Instance.ChangeRccCamera(0);
        parkingImg.fillAmount = 0;
        // Parenting the customer to the car makes it ride along until DelayCustomerGetOut clears
        // the parent.
        customer.transform.parent = gameObject.transform;
        gameObject.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
        gameObject.GetComponent<RCC_CarControllerV3>().handbrakeInput = 0;
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Drop-off sequence. It unparents the customer, moves it to the object named TukTukDropPoint
    /// and plays its animation. After 5.5 s in all (1.5 + 2 + 2) it releases the car, then rewards
    /// the player or advances the mission depending on the mode.
    /// </summary>
    IEnumerator DelayCustomerGetOut()
    {
        blackoutImg.gameObject.SetActive(true);
        customer.transform.parent = null;
        GamePlayScript._instance.StopTimer();
        GameObject cPos = GameObject.Find("TukTukDropPoint");
        customer.transform.position = cPos.transform.position;
        customer.transform.rotation = cPos.transform.rotation;
        RCC_Camera.Instance.ChangeRccCamera(1);
        customer.GetComponent<Animation>().Play("idledollar");
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(2f);
        blackoutImg.gameObject.SetActive(true);
        parkingImg.fillAmount = 0;
        yield return new WaitForSeconds(2f);
        blackoutImg.gameObject.SetActive(true);
        RCC_Camera.Instance.ChangeRccCamera(0);
        gameObject.GetComponent<RCC_CarControllerV3>().KillOrStartEngine();
        gameObject.GetComponent<RCC_CarControllerV3>().handbrakeInput = 0;
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.FreeRide ||
            GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode2)
        {
            // The old passenger is destroyed before the next customer is spawned at a random spawn
            // point.
            DestroyImmediate(customer);
            spawnScript.SpawnCharacter();

            // Range with int bounds excludes the max, so the reward is 50 to 99 coins; FreeRide
            // adds 100 XP and MissionMode2 adds 200.
            GamePlayScript._instance.AddCoins(UnityEngine.Random.Range(50, 100));
            if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.FreeRide)
            {
                GamePlayScript._instance.AddXP(100);
            }
            else
            {
                GamePlayScript._instance.AddXP(200);
            }

            yield return new WaitForSeconds(1f);
            // The int Range(0, Length) picks any completeTour entry, from index 0 to Length-1.
            GamePlayScript._instance.ShowObjectiveScreen(GameConstants.completeTour[UnityEngine.Random.Range(0,
                GameConstants.completeTour.Length)] + ".");
        }
        else if (GamePlayScript._instance.currentMode == GamePlayScript.GameMode.MissionMode3)
        {
            DestroyImmediate(customer);
            GamePlayScript._instance.ResumeTimer();
            // SpawnMission counted the Customer children; each drop-off takes one off, and the
            // count reaching 0 completes the level with 300 XP.
            spawnScript.missionCustomers--;
            if (spawnScript.missionCustomers > 0)
            {
                for (int i = 0;
                    i < spawnScript.missions[GamePlayScript._instance.selectedMissionPlayerPrefs].transform.childCount;
                    i++)
                {
                    // Earlier passengers were reparented to the car and destroyed, so the first
                    // Customer-tagged child still under the mission is the next one to reveal.
                    if (spawnScript.missions[GamePlayScript._instance.selectedMissionPlayerPrefs].transform.GetChild(i).gameObject.CompareTag("Customer"))
                    {
                        spawnScript.missions[GamePlayScript._instance.selectedMissionPlayerPrefs].transform.GetChild(i).gameObject.SetActive(true);
                        break;
                    }
                }
            }
            else
            {
                //Level Complete
                Debug.LogError("Level Completed");

                GamePlayScript._instance.LevelComplete();
                GamePlayScript._instance.AddXP(300);
            }
        }
    }

    IEnumerator DelayMinusXp()
    {
        yield return new WaitForSeconds(5f);
        // Clears minusXP after a 5 s wait.
        minusXP = false;
    }

    public void OnTriggerExit(Collider other)
    {
        // Leaving either volume drops all progress, so parking has to start again from an empty
        // gauge.
        if (other.gameObject.CompareTag("Customer"))
        {
            parkingImg.fillAmount = 0;
            parkingImg.gameObject.SetActive(false);
        }
        else if (other.gameObject.CompareTag("ReachPoint"))
        {
            parkingImg.fillAmount = 0;
            parkingImg.gameObject.SetActive(false);
        }
    }
}
