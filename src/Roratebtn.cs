/*
 * Tweens this object's x rotation to 45 degrees over 2 s, or back to 0 over 1.5 s.
 */
using UnityEngine;

public class Roratebtn : MonoBehaviour {

	public void RotateTo45 () {
		iTween.RotateTo (gameObject, iTween.Hash ("x", 45, "time", 2f));
	}

	public void RotateTo0 () {
		iTween.RotateTo (gameObject, iTween.Hash ("x",  0, "time", 1.5f));
	}
}
