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
/// Each test starts the example afresh, with its own save file: the engine is reset and the game's
/// statics are put back as they were when the program started. What the speaker plays is kept.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly Dictionary<FieldInfo, object> Statics = typeof(Game).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

    readonly StringWriter speaker = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        Console.SetOut(speaker);
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Engine.PrefsPath);
    }

    /// <summary>A new start of the program, with the same save file.</summary>
    protected void Restart()
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> s in Statics)
        {
            s.Key.SetValue(null, s.Value);
            (s.Value as IDictionary)?.Clear();
        }
        Host.Start();
    }

    /// <summary>Writes a save, then starts the program again on it.</summary>
    protected void Saved(params (string key, string value)[] values)
    {
        foreach (var (key, value) in values)
            SaveData.SetString(key, value);
        SaveData.Save();
        Restart();
    }

    /// <summary>From the splash to the menu.</summary>
    protected void ToMenu() => Do("frames 160");

    /// <summary>Opens a level as its button does: scene 2 is level 1.</summary>
    protected void ToLevel(int scene = 2)
    {
        SaveData.Load();
        Engine.LoadLevel(scene);
        Do("frames 5");
    }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands)
            Host.Run(c);
    }

    protected string Printed => speaker.ToString();
    protected string Screen => Host.Show();
    protected string Panel => Screen.Split('\n')[0].Split("panel ")[1];
    protected GameObject Obj(string name) => Host.Find(name);
    protected Entity Ent(string name) => Obj(name).GetComponent<Entity>();
    protected Vector3 At(string name) => Obj(name).transform.position;

    protected void Place(string name, float x, float y = -3)
    {
        Obj(name).transform.position = new Vector3(x, y, 0);
        Do("frames 2");
    }
}
