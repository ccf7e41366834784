using UnityEngine;
using DG.Tweening;
using SWS;

/// <summary>
/// *** "Input Demo" ***
/// provides a customized input demo, in combination with any spline movement script
/// object moves, once the up arrow key is pressed
/// </summary>

public class CameraInputDemo : MonoBehaviour
{
	private splineMove myMove;
	public string infoText = "Welcome to this customized input example";

	void Start ()
	{
		myMove = gameObject.GetComponent<splineMove>();
		// Starts the path and pauses it at once, so the tween exists but waits for input.
		myMove.StartMove();
		myMove.Pause(0.0f);
	}

	void Update ()
	{
		// The key is only read while the tween exists and is paused.
		if(myMove.tween == null || myMove.tween.IsPlaying()) return;

		if(Input.GetKeyDown(KeyCode.UpArrow)){
			myMove.Resume();
		}
	}
	
	void OnGUI()
	{
		// The info box is drawn whenever the object is not moving, including before the tween
		// exists.
		if(myMove.tween != null && myMove.tween.IsPlaying()) return;
		
		GUI.Box(new Rect(Screen.width-150, Screen.height/2, 150, 100), string.Empty);
		Rect label = new Rect(Screen.width-130, Screen.height/2+10, 110, 90);
		//label to show userInfo
		GUI.Label(label, infoText);
	}
	
	public void ShowInformation(string text)
	{
		infoText = text;
	}
}
