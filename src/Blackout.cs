using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Blackout : MonoBehaviour
{

    private Image blackImg;

    void Awake()
    {
        blackImg = GetComponent<Image>();
    }

    void OnEnable()
    {

        blackImg.gameObject.SetActive(true);
        // A fade from an earlier enable leaves the alpha at zero, so it is set back to black.
        blackImg.CrossFadeAlpha(1f, 0f, true);
        StartCoroutine(DelayblackoutImg());

    }

    IEnumerator DelayblackoutImg()
    {
        yield return new WaitForSeconds(1f);

        // Holds black for 1s, then fades alpha to zero over 2s.
        blackImg.CrossFadeAlpha(0f, 2f, false);

        // Waits past the 2s fade before disabling.
        yield return new WaitForSeconds(3f);

        blackImg.gameObject.SetActive(false);
    }



}
