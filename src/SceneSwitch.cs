/*
 * After time seconds, loads the main menu scene through the loading screen.
 */
using UnityEngine;

public class SceneSwitch : MonoBehaviour
{
	public int time;

	public int scene;

	private void Start()
	{
		Invoke("Switch", time);
	}

	private void Switch()
	{
        DPLoadScreen.Instance.LoadLevel("_MainMenu", false, "LoadScreen");
    }

	private void Update()
	{
	}
}
