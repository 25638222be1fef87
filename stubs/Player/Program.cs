// Stand-in for the Unity player (Unity is not on this machine): builds the splash scene and, when
// SceneManager.LoadScene("Test") asks for it, the start scene; runs the frames on the engine stand-in
// and takes the user's input as commands, one a line, from standard input. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "data";
        bool serverStorage = false;
        string src = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--src" && i + 1 < args.Length) src = args[++i];
            else if (args[i] == "--server-storage") serverStorage = true;
            else { Console.Error.WriteLine("usage: Player [--data DIR] [--server-storage] [--src DIR] < commands"); return 2; }
        }
        Host.DataPath = Path.GetFullPath(src ?? FindSrc());
        Host.PersistentDataPath = Path.GetFullPath(data);
        Directory.CreateDirectory(Host.PersistentDataPath);
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Unlike the Unity player, which loads a scene built into the game, this builds the start
        // scene in code when "Test" is asked for; any other name only logs an error.
        Host.SceneBuilder = name =>
        {
            if (name == "Test") BuildStartScene(serverStorage);
            else Debug.LogError("no scene " + name);
        };

        new GameObject("SplashScreen").AddComponent<CSplashScreen>();
        Host.Step();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|\\S+")
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            Command(words);
        }
        Host.Quit();
        return 0;
    }

    static string FindSrc()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "src");
            if (Directory.Exists(Path.Combine(candidate, "Resources"))) return candidate;
        }
        return Path.Combine(Directory.GetCurrentDirectory(), "src");
    }

    static void BuildStartScene(bool serverStorage)
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;
        foreach (string canvas in new[] { "CanvasUI", "CanvasLayer1", "CanvasLayer2" })
        {
            var obj = new GameObject(canvas);
            obj.AddComponent<RectTransform>();
            obj.AddComponent<Canvas>();
        }
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var driver = new GameObject("Driver");
        driver.SetActive(false);
        driver.AddComponent<Driver>().bUseServerStorage = serverStorage;
        driver.SetActive(true);
    }

    static void Command(string[] words)
    {
        int n = words.Length > 2 && int.TryParse(words[2], out int k) ? k : 1;
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "tap":
                // Unlike touch input on a device, a tap always lands on the centre of the screen.
                Host.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
                Host.Step();
                Host.Step();
                break;
            case "click":
            {
                var button = Host.SceneObjects()
                    .Where(o => o.name == words[1] && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Button>())
                    .Where(b => b != null && b.interactable)
                    .Skip(n - 1).FirstOrDefault();
                if (button == null) { Console.WriteLine("[player] no button " + words[1]); return; }
                Host.Click(button.gameObject);
                Host.Step();
                Host.Step();
                break;
            }
            case "drag":
            {
                var target = Host.SceneObjects().Where(o => o.name == words[1] && o.activeInHierarchy).Skip(n - 1).FirstOrDefault();
                if (target == null) { Console.WriteLine("[player] no object " + words[1]); return; }
                Host.BeginDrag(target);
                Host.Step();
                break;
            }
            case "screen":
                Console.Write(DescribeScreen());
                break;
            case "offline":
                Host.Reachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                Console.WriteLine("[player] unknown command " + words[0]);
                break;
        }
    }

    // The open UI (panels, texts, buttons and whether they take clicks), then the world objects with
    // their positions.
    static string DescribeScreen()
    {
        var sb = new StringBuilder("[screen] time " + Time.time.ToString("0.00") + " scale " + Time.timeScale + "\n");
        var roots = Host.SceneObjects().Where(o => o.transform.parent == null && o.activeSelf).ToList();
        sb.Append("UI\n");
        foreach (var root in roots.Where(r => r.GetComponent<Canvas>() != null))
            for (int i = 0; i < root.transform.childCount; i++)
                Describe(root.transform.GetChild(i), 1, true, sb);
        sb.Append("World\n");
        foreach (var root in roots.Where(r => r.GetComponent<Canvas>() == null))
            Describe(root.transform, 1, false, sb);
        return sb.ToString();
    }

    static void Describe(Transform t, int depth, bool ui, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        var text = t.GetComponent<Text>();
        if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
        var button = t.GetComponent<Button>();
        if (button != null) sb.Append(button.interactable ? " [button]" : " [button off]");
        if (!ui) sb.Append(" @ ").Append(t.position.x.ToString("0.##")).Append(',').Append(t.position.y.ToString("0.##"));
        var sprite = t.GetComponent<SpriteRenderer>();   // a faded sprite (fading funis) shows its alpha
        if (!ui && sprite != null && sprite.color.a < 1) sb.Append(" alpha ").Append(sprite.color.a.ToString("0.##"));
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, ui, sb);
    }
}
