// Stand-in for the Realistic Car Controller Asset Store package: the car and camera keep the state
// that the game's scripts set; nothing is driven or drawn.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning = true;
    public float handbrakeInput;

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public static RCC_Camera Instance;
    public int cameraMode;

    void Awake()
    {
        Instance = this;
    }

    public void ChangeRccCamera(int mode)
    {
        cameraMode = mode;
    }
}
