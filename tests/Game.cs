using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start's scenes in the engine stand-in, as the player would, and reads the result.</summary>
public abstract class Game : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Game()
    {
        Console.SetOut(log);
        Engine.Reset();
        Scenes.Register();
        UnityPurchasing.testStorePays = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.LinuxPlayer;
        AdsIds.adsCount = 0;
        GameConstants.currentMode = 0;
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();

    /// <summary>The splash, then the main menu once the store's lists are filled.</summary>
    protected static void StartGame(float seconds = 5.1f)
    {
        Engine.Load(Scenes.First);
        Wait(seconds);
    }

    /// <summary>The splash's kept objects, then straight to the main menu.</summary>
    protected static void Menu()
    {
        Engine.Load(Scenes.First);
        Engine.Frame();
        Engine.Load("_MainMenu");
        Engine.Frame();
    }

    /// <summary>From the main menu through car selection to the level selection's modes.</summary>
    protected static void LevelSelection()
    {
        Menu();
        Click("Play");
        Click("Select");
    }

    /// <summary>Opens a mode's strip and presses one of its level buttons, then the level starts.</summary>
    protected static void Play(string mode, string level)
    {
        LevelSelection();
        Click(mode);
        Click(level);
        Wait(0.1f);
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static bool Shown(string path) => Find(path) != null;

    protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;

    protected static bool Enabled(string path) => Find(path).GetComponent<Button>().interactable;

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    protected static void Click(string path)
    {
        Button button = Find(path).GetComponent<Button>();
        Assert.True(button.interactable, path + " is not interactable");
        button.onClick.Invoke();
        Engine.Frame();
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>Puts the taxi where the player drives it.</summary>
    protected static void Drive(string target)
    {
        Find("Taxi").transform.position = Find(target).transform.position;
        Engine.Frame();
    }
}
