using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs and a scene that the start builds, and plays it as the
/// start does; what the game prints is captured.
/// </summary>
public abstract class Session : IDisposable
{
    protected static readonly string data = Path.Combine(Path.GetTempPath(), "lane-game-tests");
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Session()
    {
        Console.SetOut(output);
        Host.Reset();
        Scenes.Register();
        Host.DataPath(data);
    }

    protected static void Open(string scene)
    {
        Host.Load(scene);
        Host.Frames(1);
    }

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static bool Active(string name) => GameObject.Find(name) != null;

    public void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
    }
}
