// Stand-in for the Simple Waypoint System and DOTween Asset Store packages: a mover walks its object
// along its waypoints at a fixed speed while it is enabled and its tween plays.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal bool playing = true;

        public bool IsPlaying() => playing;
    }
}

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints;
        public float speed = 5;
        public bool onStart;
        public DG.Tweening.Tweener tween;
        int next;
        float resumeAt = -1;

        void Start()
        {
            if (onStart)
                StartMove();
        }

        public void StartMove()
        {
            next = 0;
            tween = new DG.Tweening.Tweener();
        }

        /// <summary>Pauses the tween; after a positive number of seconds it plays again.</summary>
        public void Pause(float seconds)
        {
            tween.playing = false;
            resumeAt = seconds > 0 ? Time.time + seconds : -1;
        }

        public void Resume()
        {
            tween.playing = true;
            resumeAt = -1;
        }

        void Update()
        {
            if (tween != null && !tween.playing && resumeAt >= 0 && Time.time >= resumeAt)
                Resume();
            if (tween == null || !tween.playing || waypoints == null || waypoints.Length == 0)
                return;
            Vector3 to = waypoints[next].position - transform.position;
            float stride = speed * Time.deltaTime;
            if (to.magnitude <= stride)
            {
                transform.position = waypoints[next].position;
                next = (next + 1) % waypoints.Length;
            }
            else
                transform.position = transform.position + to.normalized * stride;
        }
    }

    public class navMove : splineMove
    {
        public void Stop()
        {
            tween = null;
        }
    }
}
