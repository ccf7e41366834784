// Stand-in for Unity's runtime services that the game's scripts call: PlayerPrefs, Debug,
// Application, Screen, QualitySettings, audio, Input, GUI and WWW. Nothing is drawn or played; what
// would be is kept where the start and the tests can read it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        static string file;

        public static IEnumerable<KeyValuePair<string, object>> All => values;

        /// <summary>Keeps the values in this file between runs; null keeps them in memory only.</summary>
        public static void Open(string path)
        {
            values.Clear();
            file = path;
            if (path != null && File.Exists(path))
                foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t', 3)).Where(l => l.Length == 3))
                    values[line[1]] = line[0] == "int" ? int.Parse(line[2]) : (object)line[2];
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value;

        /// <summary>
        /// Writes nothing unless Open was given a path, so values set without it are lost at the
        /// end of the run, unlike Unity, which always persists them.
        /// </summary>
        public static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// These are writable fields here so that a test can set them, while Unity's Application
        /// reports them as read-only values from the device.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string identifier = "";

        /// <summary>
        /// Only prints the address; unlike Unity, no browser or other application is opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 here, whereas Unity reports the actual window
        /// or display size.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;

        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        static int level = 4;

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index) => level = index;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;

        public Material(Material source) => name = source.name;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Animation : Behaviour
    {
        /// <summary>The clip last played.</summary>
        public string playing;

        /// <summary>
        /// Always returns true and records the name, even for a clip the object does not have,
        /// where Unity's Play returns false for such a clip.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        float sizeMultiplier = 1, speedMultiplier = 1, lifetimeMultiplier = 1;

        public bool isPlaying { get; private set; }

        public int particleCount { get; private set; }

        public MainModule main => new MainModule(this);

        public void Clear() => particleCount = 0;

        /// <summary>
        /// Only sets isPlaying; no particles are emitted, so particleCount stays 0 until Clear,
        /// unlike a playing Unity system.
        /// </summary>
        public void Play() => isPlaying = true;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public float startSizeMultiplier { get => system.sizeMultiplier; set => system.sizeMultiplier = value; }

            public float startSpeedMultiplier { get => system.speedMultiplier; set => system.speedMultiplier = value; }

            public float startLifetimeMultiplier { get => system.lifetimeMultiplier; set => system.lifetimeMultiplier = value; }

            public override string ToString() => "size x" + startSizeMultiplier + ", speed x" + startSpeedMultiplier + ", lifetime x" + startLifetimeMultiplier;
        }
    }

    public enum KeyCode { Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        /// <summary>True in the frame after Engine.Press(key).</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class GUI
    {
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<string> drawn = new List<string>();

        public static void Box(Rect position, string text) => drawn.Add("Box: " + text);

        public static void Label(Rect position, string text) => drawn.Add("Label: " + text);
    }

    /// <summary>A GET of a file:// or http address; a coroutine that yields it resumes when it is done.</summary>
    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url)
        {
            request = url.StartsWith("file://") ? Task.Run(() => File.ReadAllText(new Uri(url).LocalPath))
                : new HttpClient().GetStringAsync(url);
        }

        public bool isDone => request.IsCompleted;

        public string text => request.Status == TaskStatus.RanToCompletion ? request.Result : "";

        public string error => request.IsFaulted ? request.Exception.InnerException.Message : null;
    }
}
