using System;
using System.IO;
using UnityEngine;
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
    }

    public void Dispose() => Console.SetOut(console);

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static string TextOf(string path) => Find(path).GetComponent<Text>().text;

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
}
