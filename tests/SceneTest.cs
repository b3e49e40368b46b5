using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh process: the host cleared, the game's statics back to their first values, its own save
/// folder; then the scene "main" as the program builds it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    static readonly List<(FieldInfo field, object value)> statics = typeof(DataManager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    protected readonly string saveFolder = Directory.CreateTempSubdirectory("game-test").FullName;
    // What the game and the stand-ins write to the console.
    protected readonly StringWriter console = new StringWriter();
    readonly TextWriter standardOutput = Console.Out;

    protected SceneTest()
    {
        Console.SetOut(console);
        NewProcess();
    }

    /// <summary>As if the program started again on the same save folder.</summary>
    protected void NewProcess()
    {
        Host.Clear();
        RestoreStatics();
        Host.persistentDataPath = saveFolder;
        MainScene.Register();
    }

    /// <summary>Loads "main" and runs its first frame (every Start).</summary>
    protected void Load()
    {
        Application.LoadLevel("main");
        Host.Frame();
    }

    /// <summary>Presses Play once the menu accepts it.</summary>
    protected static void Play()
    {
        Host.Run(1);
        DataManager.instance._startScript.StartGame();
    }

    protected static DataManager Data { get { return DataManager.instance; } }
    protected static HUDScript HudScript { get { return DataManager.instance._HUDScript; } }

    protected static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject root = GameObject.Find(parts[0]);
        return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
    }

    static void RestoreStatics()
    {
        foreach ((FieldInfo field, object value) in statics)
            field.SetValue(null, value is Array a ? a.Clone() : value is IList ? Activator.CreateInstance(value.GetType(), value) : value);
    }

    public void Dispose()
    {
        Console.SetOut(standardOutput);
        Host.Clear();
        RestoreStatics();
        Directory.Delete(saveFolder, true);
    }
}
