// The start: loads the first scene, then reads a player's commands from standard input, one a line,
// and runs frames. Every Debug.Log line is printed as it happens. See README for the commands.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const string PrefsFile = "player-prefs.txt";

    /// <summary>
    /// PlayerPrefs opens before the first scene loads and is saved once the loop ends: on quit, at
    /// end of input, when Engine.quit is set, or when the scene name is null.
    /// </summary>
    public static void Main()
    {
        PlayerPrefs.Open(PrefsFile);
        Scenes.Register();
        Engine.Load(Scenes.First);
        // Starts as null so the first ShowScene call prints the scene that Engine.Load built.
        string scene = null;
        string line;
        // The tests run in order on each pass, so a scene loaded by the last command is printed
        // before the next line is read.
        while (!Engine.quit && (scene = ShowScene(scene)) != null && (line = Console.ReadLine()) != null)
        {
            // A blank line splits into no words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Echoes piped commands so a transcript shows each command above its output.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit")
                break;
            // Argument errors are printed and the loop goes on. For example, "move Taxi 1" finds
            // no object named 1, so it reads words[3] and throws IndexOutOfRangeException.
            try
            {
                Command(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Prints the scene when another one has loaded, with its objects.</summary>
    static string ShowScene(string shown)
    {
        // On a scene change it prints the new name and reuses the look command to list the scene's
        // objects.
        if (Engine.sceneName != shown)
        {
            Console.WriteLine("Scene: " + Engine.sceneName);
            Command(new[] { "look" });
        }
        return Engine.sceneName;
    }

    static void Command(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        // Unity's GameObject.Find returns only active objects, so a hidden panel cannot be a
        // target.
        GameObject target = arg == null ? null : GameObject.Find(arg);
        // wait and key take a number or a key name rather than an object, so a failed lookup does
        // not stop them.
        if (arg != null && target == null && words[0] != "wait" && words[0] != "key")
        {
            Console.WriteLine("? no active object " + arg);
            return;
        }
        switch (words[0])
        {
            case "click":
                Button button = target.GetComponent<Button>();
                // A disabled or non-interactable button is refused, but the frame after it still
                // runs.
                if (button == null || !button.enabled || !button.interactable)
                    Console.WriteLine("? " + arg + " is not an interactable button");
                else
                    button.onClick.Invoke();
                Engine.Frame();
                break;
            case "press":
            case "release":
                // Only buttons registered in Scenes.held answer here. Holding a button means
                // pressing it, waiting, then releasing it.
                if (!Scenes.held.TryGetValue(target, out var hold))
                    Console.WriteLine("? " + arg + " is not a held button");
                else if (words[0] == "press")
                    hold.down();
                else
                    hold.up();
                Engine.Frame();
                break;
            case "wait":
                // Parsed with the invariant culture, so "0.5" reads the same in any locale.
                Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "move":
                // With exactly three words the target moves onto the named object, as in "move
                // Taxi ReachPoint"; otherwise words 2 to 4 are x, y and z.
                GameObject to = words.Length == 3 ? GameObject.Find(words[2]) : null;
                target.transform.position = to != null ? to.transform.position : new Vector3(
                    float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
                Engine.Frame();
                break;
            case "key":
                // Takes a KeyCode member name such as Escape; an unknown name throws
                // ArgumentException, which Main reports.
                Engine.Press(Enum.Parse<KeyCode>(arg));
                Engine.Frame();
                break;
            case "look":
                if (target == null)
                {
                    // The roots are copied into an array before the walk begins.
                    foreach (GameObject root in Engine.Roots.ToArray())
                        Tree(root, 0);
                    foreach (string drawn in GUI.drawn)
                        Console.WriteLine("GUI " + drawn);
                }
                else
                {
                    Tree(target, 0);
                    Look(target);
                }
                break;
            case "prefs":
                foreach (var pref in PlayerPrefs.All)
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                break;
            default:
                Console.WriteLine("? commands: click, press, release, wait, move, key, look, prefs, quit");
                break;
        }
    }

    static void Tree(GameObject g, int depth)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!g.activeSelf)
            return;
        // Indents two spaces per level, so a root's grandchild gets four.
        string line = new string(' ', 2 * depth) + g.name;
        if (g.GetComponent<Text>() is Text text)
            line += " \"" + text.text + "\"";
        if (g.GetComponent<Button>() is Button button)
            line += button.interactable ? " [button]" : " [button, disabled]";
        // Fill and alpha print with two decimals, so a half-full meter reads fill 0.50.
        if (g.GetComponent<Image>() is Image image)
            line += " [image fill " + image.fillAmount.ToString("0.00") + " alpha " + image.alpha.ToString("0.00") + "]";
        Console.WriteLine(line);
        for (int i = 0; i < g.transform.childCount; i++)
            Tree(g.transform.GetChild(i).gameObject, depth + 1);
    }

    static void Look(GameObject g)
    {
        Console.WriteLine(g.name + " (tag " + g.tag + ") at " + g.transform.position + " rotation " + g.transform.rotation
            + (g.transform is RectTransform rect ? " anchored " + rect.anchoredPosition : ""));
        // Keeps only g's own components and leaves out its Transform, RectTransform included,
        // whose position was printed above.
        foreach (Component c in g.GetComponentsInChildren<Component>().Where(c => c.gameObject == g && !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name);
            // Climbs base types until it reaches Component, Behaviour or MonoBehaviour.
            // DeclaredOnly prints each member once, at the level that declares it.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    Console.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
                // Indexers need arguments, so GetValue with none cannot read them.
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0))
                    Console.WriteLine("    " + p.Name + " = " + Show(p.GetValue(c)));
            }
        }
    }

    static string Show(object value)
    {
        // A destroyed Unity object converts to false and prints as null.
        if (value is UnityEngine.Object o)
            return o ? o.name : "null";
        // A string is an IEnumerable of chars, so it is excluded here and printed whole.
        if (value is IEnumerable items && !(value is string))
            return "[" + string.Join(", ", items.Cast<object>().Select(Show)) + "]";
        return value?.ToString() ?? "null";
    }
}
