/*
 * Drives a car showroom menu in which one child of allCars is shown at a time, chosen by the
 * 1-based carCounter. That counter also picks the price in carPrices and the PlayerPrefs key
 * Unlocked_CarN, which decides whether Select or Purchase is offered. Next and Previous step both
 * carCounter and cameraIndex, which moves the followed camera target through Cameraposition, and
 * each index wraps on its own length. A purchase deducts from the saved Total_Coins, marks the car
 * unlocked and refreshes the view through InitCars. Selecting saves Selected_Car and hands over to
 * _LSSobject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarSelectionScript : MonoBehaviour
{
    public GameObject nextButton;
    public GameObject previousButton;
    public GameObject priceBar;
    public GameObject selectButton;
    public GameObject purchaseButton;
    public GameObject backButton;

    public GameObject allCars;

    public GameObject purchasePannel;
    /// <summary>
    /// Indexed by carCounter - 1, so entry 0 is the price of the first car.
    /// </summary>
    public int[] carPrices = new int[] { 0, 500, 1000, 2000, 3500 };

    public GameObject _MMobject, _LSSobject;
    /// <summary>
    /// 1-based: car N is child N - 1 of allCars and is saved under the key Unlocked_CarN.
    /// </summary>
    private int carCounter = 1;

    public Transform[] Cameraposition; // for lerping to position

    public CameraFollowPlayer cam;

    /// <summary>
    /// 0-based index into Cameraposition, kept separately from carCounter.
    /// </summary>
    int cameraIndex;
    // Start is called before the first frame update
    void Start()
    {
        backButton.GetComponent<Button>().onClick.AddListener(BackToMM);
        nextButton.GetComponent<Button>().onClick.AddListener(NextCar);
        previousButton.GetComponent<Button>().onClick.AddListener(PreviousCar);
        selectButton.GetComponent<Button>().onClick.AddListener(SelectCar);
        purchaseButton.GetComponent<Button>().onClick.AddListener(PurchaseCar);
        InitCars();

    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitCars()
    {
        // The first car is marked owned on every start, so it is always offered for selection.
        PlayerPrefs.SetInt("Unlocked_Car1", 1);
        int childCount = allCars.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            allCars.transform.GetChild(i).gameObject.SetActive(false);
        }
        allCars.transform.GetChild(carCounter - 1).gameObject.SetActive(true);
        // Owned cars show Select; other cars show Purchase, with the price written into the first
        // child of priceBar.
        if (PlayerPrefs.GetInt("Unlocked_Car" + carCounter, 0) > 0)
        {
            priceBar.SetActive(false);
            selectButton.SetActive(true);
            purchaseButton.SetActive(false);
        }

        else
        {
            purchaseButton.SetActive(true);
            selectButton.SetActive(false);
            priceBar.SetActive(true);
            priceBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = carPrices[carCounter - 1].ToString();
        }
    }
    public void NextCar()
    {
        if (cameraIndex < Cameraposition.Length)
        {
            cameraIndex++;


            // Wraps past the end: with five positions, index 4 steps to 5 and then back to 0.
            if (cameraIndex == Cameraposition.Length)
            {
                cameraIndex = 0;
            }







            cam.target = Cameraposition[cameraIndex];
            StartCoroutine(DelayNextCar());
        }
    }

    IEnumerator DelayNextCar()
    {
        // Both arrows are locked while the coroutine runs, so a second click cannot start another
        // step before this one has changed carCounter.
        nextButton.GetComponent<Button>().interactable = false;
        previousButton.GetComponent<Button>().interactable = false;
        selectButton.SetActive(false);
        purchaseButton.SetActive(false);
        priceBar.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        carCounter++;
        int childCount = allCars.transform.childCount;
        // With five cars, carCounter 5 becomes 6 and wraps to 1.
        if (carCounter > allCars.transform.childCount)
        {
            carCounter = 1;
        }
        // Every car is hidden first, and then only the current one is shown.
        for (int i = 0; i < childCount; i++)
        {
            allCars.transform.GetChild(i).gameObject.SetActive(false);
        }
        allCars.transform.GetChild(carCounter - 1).gameObject.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        nextButton.GetComponent<Button>().interactable = true;
        previousButton.GetComponent<Button>().interactable = true;
        if (PlayerPrefs.GetInt("Unlocked_Car" + carCounter, 0) > 0)
        {
            priceBar.SetActive(false);
            selectButton.SetActive(true);
            purchaseButton.SetActive(false);
        }

        else
        {
            purchaseButton.SetActive(true);
            selectButton.SetActive(false);
            priceBar.SetActive(true);
            priceBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = carPrices[carCounter - 1].ToString();
        }
    }

    public void PreviousCar()
    {

        // Steps back with a wrap: index 0 becomes -1 and then Cameraposition.Length - 1.
        if (cameraIndex > -1)
        {
            cameraIndex--;
            if (cameraIndex == -1)
            {
                cameraIndex = Cameraposition.Length - 1;
            }
            cam.target = Cameraposition[cameraIndex];
        }


        // Unlike in NextCar, the car step starts whatever the camera branch did.
        StartCoroutine(DelayPrevCar());
    }

    IEnumerator DelayPrevCar()
    {

        nextButton.GetComponent<Button>().interactable = false;
        previousButton.GetComponent<Button>().interactable = false;
        selectButton.SetActive(false);
        purchaseButton.SetActive(false);
        priceBar.SetActive(false);

        yield return new WaitForSeconds(0.05f);

        carCounter--;
        int childCount = allCars.transform.childCount;
        // Going below the first car wraps to the last child of allCars.
        if (carCounter < 1)
        {
            carCounter = allCars.transform.childCount;
        }
        for (int i = 0; i < childCount; i++)
        {
            allCars.transform.GetChild(i).gameObject.SetActive(false);
        }
        allCars.transform.GetChild(carCounter - 1).gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("Unlocked_Car" + carCounter, 0) > 0)
        {
            priceBar.SetActive(false);
            selectButton.SetActive(true);
            purchaseButton.SetActive(false);
        }

        else
        {
            purchaseButton.SetActive(true);
            selectButton.SetActive(false);
            priceBar.SetActive(true);
            priceBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = carPrices[carCounter - 1].ToString();
        }

        // The arrows stay locked for a further 0.8 seconds after the new car's buttons appear.
        yield return new WaitForSeconds(0.8f);
        nextButton.GetComponent<Button>().interactable = true;
        previousButton.GetComponent<Button>().interactable = true;
    }
    public void BackToMM()
    {
        // Returns to the main menu object held by the MainMenuScript instance, then hides this
        // menu.
        MainMenuScript._instance._MMobject.SetActive(true);
        gameObject.SetActive(false);

    }
    void InitPrice()
    {

    }

    // Unity Api Set onchick named Buy Car
    public void PurchaseCar()
    {
        // A missing Total_Coins value falls back to GameConstants._TotalCoins, and an exact
        // balance is enough: 1000 coins buy a 1000-coin car and leave 0.
        if (PlayerPrefs.GetInt("Total_Coins", GameConstants._TotalCoins) >= carPrices[carCounter - 1])
        {
            PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins", GameConstants._TotalCoins) - carPrices[carCounter - 1]);
            PlayerPrefs.SetInt("Unlocked_Car" + carCounter, 1);
            PurchaseSuccessfull();
            // The saved balance is updated first, so the main menu coin display and InitCars both
            // see the new state; InitCars then swaps Purchase for Select.
            MainMenuScript._instance.InitializeCoins();
            InitCars();
        }
        else
        {
            PurchaseFailed();
        }
    }
    // Unity Api Set onchick named Ok
    public void ClosePurchasePannel()
    {
        purchasePannel.SetActive(false);
    }


    void PurchaseSuccessfull()
    {
        purchasePannel.SetActive(true);
        // Child 0 of the panel is shown on success and child 1 is hidden; PurchaseFailed does the
        // reverse.
        purchasePannel.transform.GetChild(0).gameObject.SetActive(true);
        purchasePannel.transform.GetChild(1).gameObject.SetActive(false);

    }

    void PurchaseFailed()
    {
        purchasePannel.SetActive(true);
        purchasePannel.transform.GetChild(0).gameObject.SetActive(false);        
        purchasePannel.transform.GetChild(1).gameObject.SetActive(true);

    }
    public void SelectCar()
    {
        // Stores the 1-based carCounter, not a child index.
        PlayerPrefs.SetInt("Selected_Car", carCounter);
        Debug.Log("Selected Car is : " + carCounter);
        _LSSobject.SetActive(true);
        gameObject.SetActive(false);
    }

}
