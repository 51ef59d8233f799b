// The engine's part for a user or a test: boot (save folder, data, scenes), frames, typed commands, the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class GameHost
{
    public static bool HasQuit { get; private set; }

    /// <summary>
    /// The inspector's developer switches a start may turn on, by GameManager field name; the
    /// developer menu (showDevMenuInOptions) and disablePurchasing unlock characters and stay off.
    /// </summary>
    public static readonly string[] Switches = { "showStats", "enableDiscoConsoleLogging", "enableSendEmailPanel" };

    /// <summary>
    /// A fresh start of the app: a clean engine, the save folder (created if missing), the data
    /// assets and prefabs, the scene builders, then the first scene with the given switches on.
    /// Returns what was printed.
    /// </summary>
    public static string Boot(string saveDir, params string[] switches)
    {
        return Capture(() =>
        {
            Engine.Reset();
            HasQuit = false;
            // In-memory state that a new process would not have.
            TutorialProgress.ResetAllEvents();
            TutorialProgress.TutorialInProgress = false;
            TutorialProgress.IsInDevMode = false;
            DiscoLytics.GameOverData = new EventGameOver();
            DiscoLytics.SessionData = new EventSessionData();

            saveDir = Path.GetFullPath(string.IsNullOrEmpty(saveDir) ? "save" : saveDir);
            Directory.CreateDirectory(saveDir);
            Application.persistentDataPath = saveDir;
            foreach (string s in switches.Except(Switches))
                Console.WriteLine("error: no start switch '" + s + "' (" + string.Join(", ", Switches) + ")");
            Scenes.Switches = switches.Intersect(Switches).ToArray();

            Assets.Load(FindDataDir());
            SceneManager.RegisterScene((int)SceneIndex.Init, Scenes.BuildInit);
            SceneManager.RegisterScene((int)SceneIndex.Home, Scenes.BuildHome);
            SceneManager.RegisterScene((int)SceneIndex.Board, Scenes.BuildBoard);
            SceneManager.LoadScene((int)SceneIndex.Init);
            Engine.Frame();
        });
    }

    /// <summary>Runs one typed command and returns what was printed meanwhile.</summary>
    public static string Execute(string commandLine)
    {
        return Capture(() => Run(commandLine));
    }

    /// <summary>data/ beside Game.slnx, searched upward from the executable.</summary>
    static string FindDataDir()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            if (Directory.Exists(Path.Combine(d.FullName, "data")) && File.Exists(Path.Combine(d.FullName, "Game.slnx")))
                return Path.Combine(d.FullName, "data");
        }
        throw new DirectoryNotFoundException("data/ (next to Game.slnx) not found above " + AppContext.BaseDirectory);
    }

    static string Capture(Action action)
    {
        TextWriter previous = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        catch (Exception e)
        {
            writer.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        finally
        {
            Console.SetOut(previous);
        }
        return writer.ToString();
    }

    static void Run(string line)
    {
        string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;

        switch (parts[0].ToLowerInvariant())
        {
            case "wait":
                Engine.Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
                break;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                Engine.Frame();
                break;
            case "call":
                Call(parts[1], parts.Skip(2).ToArray());
                break;
            case "show":
                Show();
                break;
            case "quit":
                Engine.Quit();
                HasQuit = true;
                break;
            default:
                Console.WriteLine("error: unknown command '" + parts[0] + "' (wait S, key NAME, call Type.Method [args], show, quit)");
                break;
        }
    }

    /// <summary>
    /// A press on what the screen shows: the first object, active in its hierarchy, whose press
    /// calls Type.Method (see Presses). A toggle takes the typed value and reports it to its method.
    /// </summary>
    static void Call(string target, string[] args)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            foreach (KeyValuePair<Component, MethodInfo> press in Presses(t.gameObject))
            {
                if (press.Key.GetType().FullName + "." + press.Value.Name != target) continue;
                Press(t.GetComponent<UIToggle>(), press.Key, press.Value, args);
                return;
            }
        }
        Console.WriteLine("error: nothing on the screen calls " + target + " (show lists what can be pressed)");
    }

    /// <summary>
    /// What a press on the object calls: the method bound to its button or toggle (Bound), or,
    /// with its collider enabled, the OnPress/OnClick message of one of its game components.
    /// </summary>
    static IEnumerable<KeyValuePair<Component, MethodInfo>> Presses(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled) yield break;
        Bound bound = go.GetComponent<Bound>();
        if (bound != null && bound.target != null)
            yield return new KeyValuePair<Component, MethodInfo>(bound.target, bound.target.GetType().GetMethod(bound.method));
        if (collider == null) yield break;
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c.GetType().Assembly != typeof(GameManager).Assembly) continue;
            foreach (string message in new[] { "OnPress", "OnClick" })
            {
                MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (m != null) yield return new KeyValuePair<Component, MethodInfo>(c, m);
            }
        }
    }

    static void Press(UIToggle toggle, Component target, MethodInfo method, string[] args)
    {
        string name = target.GetType().Name + "." + method.Name;
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[ps.Length];
        bool ok = args.Length == ps.Length;
        for (int i = 0; i < ps.Length && ok; i++)
        {
            ok = TryConvert(args[i], ps[i].ParameterType, out values[i]);
        }
        if (!ok)
        {
            Console.WriteLine("error: " + name + " takes (" + string.Join(", ", ps.Select(p => p.ParameterType.Name + " " + p.Name)) + ")");
            return;
        }
        try
        {
            if (toggle != null) toggle.value = (bool)values[0];
            else method.Invoke(target, values);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("error: " + name + " threw " + e.InnerException);
        }
    }

    static bool TryConvert(string s, Type t, out object value)
    {
        value = null;
        try
        {
            if (t == typeof(bool)) value = s == "1" || bool.Parse(s == "0" ? "false" : s);
            else value = Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            return value != null;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// The screen: the active scene, every active UI panel, every active label with text (GUI
    /// labels and the 3D text in the world) and toggle, with the path of its object, and each
    /// thing that can be pressed with the call the press makes.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== screen (scene " + (SceneIndex)SceneManager.GetActiveScene().buildIndex + ") ==");
        foreach (Transform root in Roots())
        {
            ShowTree(root, root.name);
        }
        Console.WriteLine("==");
    }

    static void ShowTree(Transform t, string path)
    {
        if (!t.gameObject.activeSelf) return;
        if (t.GetComponent<UIPanel>() != null) Console.WriteLine("[" + path + "]");
        UILabel label = t.GetComponent<UILabel>();
        // A shadow label only repeats its label's text.
        if (label != null && label.text.Length > 0 && !t.name.Contains("Shadow")) Console.WriteLine("  " + path + ": " + Plain(label.text));
        UIToggle toggle = t.GetComponent<UIToggle>();
        if (toggle != null) Console.WriteLine("  " + path + ": " + (toggle.value ? "on" : "off"));
        foreach (KeyValuePair<Component, MethodInfo> press in Presses(t.gameObject))
            Console.WriteLine("  " + path + " -> call " + press.Key.GetType().FullName + "." + press.Value.Name +
                string.Concat(press.Value.GetParameters().Select(p => p.ParameterType == typeof(bool) ? " true|false" : " <" + p.Name + ">")));
        TextMesh mesh = t.GetComponent<TextMesh>();
        if (mesh != null && !string.IsNullOrEmpty(mesh.text) && !t.name.Contains("Shadow")) Console.WriteLine("  " + path + ": " + mesh.text);
        foreach (Transform child in t)
        {
            ShowTree(child, path + "/" + child.name);
        }
    }

    /// <summary>The text as the screen shows it: NGUI colour tags ([FFC300], [-]) are not printed.</summary>
    static string Plain(string text)
    {
        return System.Text.RegularExpressions.Regex.Replace(text, @"\[([0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?|-)\]", "").Replace("\n", " | ");
    }

    /// <summary>The active top-level objects, in the order they were made.</summary>
    static List<Transform> Roots()
    {
        List<Transform> roots = new List<Transform>();
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            Transform r = t.root;
            if (!roots.Contains(r)) roots.Add(r);
        }
        return roots;
    }
}
