/*
 * Counts down timeVal each frame while not stopped and shows whole seconds. On reaching zero it
 * fails the level and hides the timer panel, which is timeText's parent. The once flag keeps the
 * failure from repeating on later frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour {

    public float timeVal = 15;

    public bool stop = true;

    public Text timeText;

    private bool once;
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update()
    {       
		if(!stop)
		{
            timeVal -= Time.deltaTime;
            // The cast truncates, so 14.7 shows 14 and 0.4 shows 0.
            timeText.text = ((int)timeVal).ToString();
        }

        if (timeVal <= 0 && !once)
        {
            GamePlayScript._instance.LevelFailed();
            StopTimer();
            once = true;
        }
    }

    public void StartTimer()
    {
        stop = false;
        once = false;
        timeText.gameObject.transform.parent.gameObject.SetActive(true);
    }

    public void StartTimer(float time)
    {
        timeVal = time;
        stop = false;
        once = false;
        timeText.gameObject.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Passing true stops the count but keeps the panel visible.
    /// </summary>
    public void StopTimer(bool showTimer = false)
    {
        stop = true;
        once = false;
        if(!showTimer)
            timeText.gameObject.transform.parent.gameObject.SetActive(false);
    }
}
