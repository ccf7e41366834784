using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {


    }


    public void CameraScript()
    {
        Debug.Log("Camera_Script Is called");
    }
    // Update is called once per frame
    void Update()
    {
        if (target != null && transform.position != target.position)
        {

            // Closes 10% of the remaining gap each frame, so the speed depends on frame rate.
            transform.position = Vector3.Lerp(transform.position, target.position, 0.1f);
            // A factor of 1 snaps straight to the target rotation.
            transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, 1f);
        }



    }
}
