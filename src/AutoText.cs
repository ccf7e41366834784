/*
 * Types out the enabled object's Text one character every 0.05 seconds, with an optional sound at
 * each step, and hides the OK button until the whole text shows.
 */
using System.Collections;
using System.Collections.Generic;
using AllevanTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class AutoText : MonoBehaviour
{
    public AudioClip textAudio;
    string objectiveText = string.Empty;
    string currentTxt = string.Empty;
    public GameObject okButton;
    void OnEnable()
    {
        objectiveText = gameObject.GetComponent<Text>().text;
        StartCoroutine("ShowText");

    }
    IEnumerator ShowText()
    {
        okButton.SetActive(false);
        // The bound is inclusive, so the final pass shows the whole string: "Hi" yields "", "H",
        // then "Hi".
        for (int i = 0; i <= objectiveText.Length; i++)
        {
            currentTxt = objectiveText.Substring(0, i);



            if (textAudio != null)
                SoundManager.PlayUISound(textAudio);

            GetComponent<Text>().text = currentTxt;
            yield return new WaitForSeconds(0.05f);
        }
        okButton.SetActive(true);
    }
}
