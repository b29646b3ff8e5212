// The example: the host's part that Unity would play. It loads the splash, then runs frames, keys,
// clicks and sliders from typed commands, one a line, and prints what is on screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Engine.PrefsPath = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt");
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>Registers the scenes and loads the splash.</summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadLevel(0);
    }

    /// <summary>Runs one command; false once the game has quit or the command is quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "hold":
            case "press":
                KeyCode[] keys = words[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
                Array.ForEach(keys, Engine.Press);
                Frames(words[0] == "hold" ? int.Parse(words[2]) : 1);
                Array.ForEach(keys, Engine.Release);
                break;
            case "click":
                Click(words[1], words[2]);
                break;
            case "slide":
                Slider slider = Find(words[1])?.GetComponent<Slider>();
                slider.value = float.Parse(words[2]);
                Scenes.SliderEvents[slider]();
                break;
            case "ad":
                Engine.AdResult = Enum.Parse<ShowResult>(words[1], true);
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return !Engine.QuitRequested;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
            Engine.Frame();
    }

    /// <summary>The active object of that name; NAME#2 picks the second of several.</summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        return Engine.Objects.Where(g => g.name == parts[0] && g.activeInHierarchy).ElementAtOrDefault(index);
    }

    /// <summary>
    /// What a UI click does: the method on the named object, unless its Button is not interactable
    /// or the button that the scene wires to that method is missing or not shown.
    /// </summary>
    public static void Click(string target, string method)
    {
        GameObject go = Find(target);
        string missing = go == null ? target : null;
        if (go != null && Scenes.Buttons.TryGetValue((go, method), out var wired) && !wired.buttons.Any(b => b != null && b.activeInHierarchy))
            missing = wired.name;
        if (missing != null)
            Console.WriteLine("no active " + missing);
        else if (go.GetComponent<Button>() == null || go.GetComponent<Button>().interactable)
            go.SendMessage(method);
    }

    /// <summary>
    /// The scene and open panel, the visible texts, the windows and buttons that are shown, the
    /// action menu, the entities with their health bars and the doors.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        GameObject[] shown = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
        GameObject panel = shown.FirstOrDefault(g => g.tag == "TagMenu");
        screen.AppendLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName + ", panel " + (panel?.name ?? "none"));
        foreach (GameObject g in shown)
        {
            Entity entity = g.GetComponent<Entity>();
            Door door = g.GetComponent<Door>();
            LevelButton level = g.GetComponent<LevelButton>();
            UIHealthBar bar = g.GetComponent<UIHealthBar>();
            Text text = g.GetComponent<Text>();
            if (text != null && text.enabled)
                screen.AppendLine("  text " + g.name + ": " + text.text);
            if (level != null)
                screen.AppendLine("  level " + level.Label.text + (g.GetComponent<Button>().interactable ? "" : " locked") + (level.Treasure.gameObject.activeSelf ? " treasure" : ""));
            else if (g.name.EndsWith("Window") || g.name.EndsWith("Button") || g.name == "MenuEnemy" || g.name == "Treasure")
                screen.AppendLine("  " + g.name);
            if (g.GetComponent<OutfitSwitcher>() != null)
            {
                OutfitSwitcher o = g.GetComponent<OutfitSwitcher>();
                screen.AppendLine("  " + g.name + " wears " + string.Join(", ", new[] { o.Head, o.Body, o.HandLeft, o.FootLeft }.Select(r => r.sprite?.name ?? "own")));
            }
            if (g == Game.Instance?.ActionMenu)
                screen.AppendLine("  ActionMenu " + Game.Instance.LeftActionImage.sprite?.name);
            if (entity != null)
                screen.AppendLine("  " + g.name + " at " + (Vector2)g.transform.position + " health " + entity.Health + "/" + entity.MaxHealth + ", " + LayerMask.LayerToName(g.layer) + (entity.inDark ? ", in the dark" : ""));
            if (bar != null && bar.HealthBar.enabled)
                screen.AppendLine("  " + g.name + " at " + (Vector2)g.transform.localPosition + " fill " + bar.Fill.fillAmount + (bar.PowerLevel > 0 ? " power " + bar.PowerLevel : ""));
            if (door != null)
                screen.AppendLine("  " + g.name + " " + door.GetState() + ", height " + (g.GetComponent<BoxCollider2D>().size.y * g.transform.localScale.y).ToString("0.00"));
        }
        return screen.ToString();
    }
}
