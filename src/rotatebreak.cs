/*
 * Tweens this object's x rotation with iTween, to 45 degrees over 2 seconds or back to 0 over 1.5
 * seconds.
 */
using UnityEngine;

public class rotatebreak : MonoBehaviour
{
    public void RotateTo45()
    {
        iTween.RotateTo(gameObject, iTween.Hash("x", 45, "time", 2f));
    }
    public void RotateTo0()
    {
        iTween.RotateTo(gameObject, iTween.Hash("x", 0, "time", 1.5f));
    }
}
