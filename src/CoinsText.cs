/*
 * Counts a saved coin or XP total up on its Text each time the object is enabled, in steps of 200
 * every 0.01 seconds, and then shows the exact figure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsText : MonoBehaviour
{
    public Currency current;
    public AudioClip coins;
    private int total;

    public enum Currency
    {
        Coins,
        XP
    }
    void OnEnable()
    {

        if (current == Currency.Coins)
        {
            total = PlayerPrefs.GetInt("Total_Coins", GameConstants._TotalCoins);
        }
        else
        {
            total = PlayerPrefs.GetInt("Total_XP", GameConstants._TotalCoins);
        }

        gameObject.GetComponent<Text>().text = string.Empty;
        StartCoroutine("ShowCoins");

    }
    IEnumerator ShowCoins()
    {

        // For a total of 1000 the display runs 0, 200, 400, 600, 800 and then 1000; a total of 0
        // skips the loop and shows 0.
        for (int i = 0; i < total; i += 200)
        {
            yield return new WaitForSeconds(0.01f);
            gameObject.GetComponent<Text>().text = i.ToString();

        }
        gameObject.GetComponent<Text>().text = total.ToString();
    }


}
