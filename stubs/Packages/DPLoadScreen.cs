// Stand-in for the DPLoadScreen Asset Store package: no loading screen is drawn; the scene loads
// through SceneManager.
using UnityEngine;
using UnityEngine.SceneManagement;

public class DPLoadScreen : MonoBehaviour
{
    static DPLoadScreen instance;

    /// <summary>Made on first use and kept across scene loads.</summary>
    public static DPLoadScreen Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("DPLoadScreen").AddComponent<DPLoadScreen>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void LoadLevel(string scene, bool waitForKey, string loadingScene)
    {
        SceneManager.LoadScene(scene);
    }
}
