// Stand-in for the Unity engine: time, keyboard, scenes, preferences, device and log. Only what the
// game's scripts call; the host (Engine) drives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>One frame is 0.02 s and time counts frames.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => Engine.frame * deltaTime;
    }

    public enum KeyCode { A, D, W, Space, Return, Escape, KeypadEnter, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True on the first frame the key is held.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>True on the first frame after the key is released.</summary>
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        public static string loadedLevelName => Engine.scenes[Engine.loadedLevel].name;
        public static int levelCount => Engine.scenes.Count;

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));

        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        public static void Quit() => Engine.QuitRequested = true;
    }

    /// <summary>Kept in the file Engine.PrefsPath: Save writes it, the first Get reads it.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(Engine.PrefsPath))
                        foreach (string line in File.ReadAllLines(Engine.PrefsPath).Where(l => l.Contains('\t')))
                            values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                }
                return values;
            }
        }

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(Engine.PrefsPath, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Engine.DeviceId;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class LayerMask
    {
        /// <summary>Unity's built-in layers, then the project's from 8 on.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Zombie", "Human", "AlertHuman", "Dead", "Platform" };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => names[layer];

        /// <summary>The project's layer settings: a Dead body meets no other body, a Zombie body no Zombie or Player body.</summary>
        internal static bool BodiesMeet(int a, int b)
        {
            int dead = NameToLayer("Dead"), zombie = NameToLayer("Zombie"), player = NameToLayer("Player");
            return a != dead && b != dead && !(a == zombie && (b == zombie || b == player)) && !(b == zombie && a == player);
        }
    }
}
