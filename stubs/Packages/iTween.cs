// Stand-in for the iTween Asset Store package: RotateTo turns the x rotation to "x" over "time"
// seconds of game time.
using System.Collections;
using UnityEngine;

/// <summary>
/// RotateTo moves only the x angle, linearly over "time" seconds. Unity's iTween eases by default
/// with easeOutExpo and also reads y, z, easing and callback keys, which this stub ignores.
/// </summary>
public class iTween : MonoBehaviour
{
    float fromX, toX, duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween old = target.GetComponent<iTween>();
        if (old != null)
            DestroyImmediate(old);
        iTween tween = target.AddComponent<iTween>();
        tween.fromX = target.transform.localRotation.eulerAngles.x;
        tween.toX = System.Convert.ToSingle(args["x"]);
        tween.duration = System.Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 e = transform.localRotation.eulerAngles;
        float from = fromX > 180 ? fromX - 360 : fromX;
        transform.localRotation = Quaternion.Euler(Mathf.Lerp(from, toX, elapsed / duration), e.y, e.z);
        if (elapsed >= duration)
            Destroy(this);
    }
}
