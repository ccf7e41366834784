/*
 * Runs the store panel. The left and right buttons slide the panel in timed steps and switch which
 * button is usable. InAppItem maps a 1-based item id to a MyIAPManager purchase call; the manager
 * is found in the scene at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreHandler : MonoBehaviour
{
    public MyIAPManager InApp;
    public Button left;
    public Button right;
    public GameObject storePannel;

    void Start()
    {
        InApp = FindObjectOfType<MyIAPManager>();
        left.onClick.AddListener(delegate { MoveLeft(); });
        right.onClick.AddListener(delegate { MoveRight(); });
    }

    void Update()
    {
    }

    public void MoveLeft()
    {
        Debug.Log("Move Left");
        StartCoroutine(DelayMoveLeftPannel());
    }

    public void MoveRight()
    {
        Debug.Log("Move Right");
        StartCoroutine(DelayMoveRightPannel());
    }

    IEnumerator DelayMoveRightPannel()
    {
       
            // i takes the values 0, 75, ... 450: seven steps 0.3 s apart, about 2.1 s. 460 is
            // never reached, so the panel ends at x = -450.
            for (int i = 0; i <= 460; i +=75)
            {
                yield return new WaitForSeconds(0.3f);
                storePannel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);

            }

        // Once the slide ends, only the opposite direction button is left usable.
        right.interactable = false;
        left.interactable = true;
    }

    IEnumerator DelayMoveLeftPannel()
    {
        
            // i takes the values 460, 385, ... 10 and stops before -65, so the panel ends at x =
            // -10 rather than 0.
            for (int i = 460; i >= 0; i-=75)
            {
                yield return new WaitForSeconds(0.3f);
                storePannel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-i, 0);
            }

        right.interactable = true;
        left.interactable = false;
    }



    /// <summary>
    /// item is a 1-based button id. GoldInApp gets item-1 and the coin amount. Other values do
    /// nothing.
    /// </summary>
    public void InAppItem(int item)
    {
        // Ids 1 to 6 map to product indices 0 to 5, with coin amounts from 500 to 20000.
        switch (item)
        {
            case 1:
                Debug.Log("500 Coins");
                InApp.GoldInApp(0,500);
                break;
            case 2:
                InApp.GoldInApp(1,2000);
                Debug.Log("2000 Coins");
                break;
            case 3:
                InApp.GoldInApp(2, 3500);
                Debug.Log("3500 Coins");
                break;
            case 4:
                InApp.GoldInApp(3, 5000);
                Debug.Log("5000 Coins");
                break;
            case 5:
                InApp.GoldInApp(4, 7000);
                Debug.Log("7000 Coins");
                break;
            case 6:
                InApp.GoldInApp(5, 20000);
                Debug.Log("20000 Coins");
                break;
        }
    }
}
