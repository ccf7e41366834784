/*
 * Stops this car's spline follower while it touches an object tagged Player and restarts it when
 * contact ends.
 */
using UnityEngine;

public class AiCarStopScript : MonoBehaviour
{
    SWS.splineMove sm;

    // Start is called before the first frame update
    void Start()
    {
        sm = GetComponent<SWS.splineMove>();        
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            sm.enabled = false;

        }
    }
    /// <summary>
    /// This runs on each physics step of the contact, so the mover stays off for as long as the
    /// touch lasts.
    /// </summary>
    private void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            sm.enabled = false;

        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag.Equals("Player"))
        {
            sm.enabled = true;

        }


    }
}
