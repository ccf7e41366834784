/*
 * Turns the attached object to 90 degrees about the Y axis when the component starts.
 */
using UnityEngine;

public class DoorOpenClose : MonoBehaviour
{

    void Start()
    {
        OpenTheDoor();
    }

    public void OpenTheDoor ()
    {
        // Sets an absolute world rotation, so repeated calls leave the same orientation.
        transform.rotation = Quaternion.Euler(0, 90.0f, 0);
    }

    public void CloseTheDoor ()
    {
        transform.Rotate(0, 0f * Time.deltaTime, 0);
    }
}
