using UnityEngine;

public class PropChangedToRed : MonoBehaviour
{

    Renderer rend;

    public Material mat;
    // Use this for initialization
    void Start()
    {
        // Fetched once and kept. It is null if this object has no Renderer.
        rend = GetComponent<Renderer>();
       
    }

    private void OnCollisionEnter(Collision col)
    {
        rend.material = mat;

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
