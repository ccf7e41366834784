// Stand-in for the part of Unity that runs a game: scenes built from builders registered by name,
// the lifecycle messages, coroutines and Invoke on game time, destroy at the end of a frame, and
// overlap physics. The start (example/) and the tests call it; Unity's own scripts never do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame in seconds, before Time.timeScale.</summary>
        public const float step = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static bool loading;
        internal static string sceneToLoad;

        /// <summary>Set by Application.Quit: the start ends its run.</summary>
        public static bool quit;

        public static string sceneName { get; private set; }

        public static IReadOnlyList<GameObject> Roots => roots;

        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>Empties the engine for a new run: no objects, time at 0, PlayerPrefs in memory.</summary>
        public static void Reset()
        {
            loading = true;
            foreach (GameObject g in roots.ToArray())
                DestroyNow(g);
            loading = false;
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            touching.Clear();
            keysNext.Clear();
            sceneToLoad = null;
            quit = false;
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.Open(null);
        }

        /// <summary>Loads a scene at once, as the player's first scene is loaded.</summary>
        public static void Load(string scene)
        {
            foreach (GameObject g in roots.Where(g => !g.persistent).ToArray())
                DestroyNow(g);
            touching.Clear();
            GUI.drawn.Clear();
            int before = roots.Count;
            sceneName = scene;
            loading = true;
            try
            {
                builders[scene]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in roots.Skip(before).ToArray())
                if (g.activeInHierarchy)
                    SetActive(g, true);
        }

        public static void Press(KeyCode key) => keysNext.Add(key);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !quit; i++)
                Frame();
        }

        public static void Frame()
        {
            // Every frame lasts exactly step times timeScale, so at timeScale 1 fifty frames make
            // one second. In Unity, deltaTime follows the measured length of each frame.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysNext);
            keysNext.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Physics steps once per frame, using that frame's deltaTime. Unity runs physics on
            // its own fixed timestep instead, zero or more times per frame, before Update.
            StepPhysics();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b))
                    Call(b, "Update");
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner)
                    Call(invoke.owner, invoke.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c.wait))
                    Resume(c);
            GUI.drawn.Clear();
            // OnGUI is called once per frame here. Unity calls it several times per frame, once
            // for each GUI event, such as layout and repaint.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Runs(b))
                    Call(b, "OnGUI");
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static MonoBehaviour[] Behaviours() => Tree(true).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();

        /// <summary>Every object of the loaded scenes, depth first; activeOnly skips inactive branches.</summary>
        internal static IEnumerable<GameObject> Tree(bool activeOnly) => roots.ToArray().SelectMany(g => Tree(g, activeOnly));

        internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly)
        {
            if (activeOnly && !g.activeSelf)
                yield break;
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
                foreach (GameObject d in Tree(child.gameObject, activeOnly))
                    yield return d;
        }

        /// <summary>Sends Awake (once) and OnEnable, or OnDisable, down a branch that changed state.</summary>
        internal static void SetActive(GameObject g, bool active)
        {
            var branch = new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject, true)));
            foreach (GameObject d in branch.ToArray())
                foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active)
                        Wake(b);
                    else
                    {
                        coroutines.RemoveAll(c => c.owner == b);
                        if (b.enabled && b.awoken)
                            Call(b, "OnDisable");
                    }
                }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which sends OnDestroy to the awoken
        /// scripts of a destroyed object or component.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed)
                return;
            if (o is Component c)
            {
                if (c is MonoBehaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy && !loading)
                    Call(b, "OnDisable");
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            var g = (GameObject)o;
            if (g.activeInHierarchy && !loading)
                SetActive(g, false);
            foreach (GameObject d in Tree(g, false).ToArray())
            {
                d.destroyed = true;
                d.components.ForEach(Forget);
            }
            if (g.transform.parent == null)
                roots.Remove(g);
            else
                g.transform.parent.children.Remove(g.transform);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            coroutines.RemoveAll(r => r.owner == c);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = m;
            }
            return m;
        }

        /// <summary>Calls a message by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine)
                    StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    c.wait = c.routine.Current is WaitForSeconds w ? (object)(Time.time + w.seconds) : c.routine.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(object wait)
        {
            switch (wait)
            {
                case float time:
                    return Time.time >= time - 1e-4f;
                case WWW www:
                    return www.isDone;
                // Any other yielded value resumes on the next frame, including a Coroutine or
                // WaitForEndOfFrame. Unity would wait for that coroutine to finish, or for the end
                // of the frame.
                default:
                    return true;
            }
        }

        internal static void StepPhysics()
        {
            Collider[] all = Tree(true).SelectMany(g => g.components).OfType<Collider>().ToArray();
            foreach (Rigidbody body in Tree(true).SelectMany(g => g.components).OfType<Rigidbody>().ToArray())
                body.Move(Time.deltaTime);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all.Where(c => c.attachedRigidbody != null))
                foreach (Collider b in all)
                    if (a != b && a.attachedRigidbody != b.attachedRigidbody && a.Overlaps(b))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
            foreach ((Collider a, Collider b) in now)
                Touch(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToArray())
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Touch(a, b, "Exit");
            touching = now;
        }

        static void Touch(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
                if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
                {
                    if (trigger)
                        self.gameObject.SendMessage("OnTrigger" + phase, other);
                    else
                        self.gameObject.SendMessage("OnCollision" + phase, new Collision(other));
                }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame, from the builder registered under its name.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
