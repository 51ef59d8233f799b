using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the host: a fresh save folder per test, typed commands, the save file.</summary>
static class Game
{
    public static string Dir;

    /// <summary>A new save; with played = true the tutorial is marked done and the game restarted on that save.</summary>
    public static void Boot(bool played = true)
    {
        if (Dir != null) Directory.Delete(Dir, true);
        Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Restart();
        if (played)
        {
            GameMemory.Instance.TutorialCompleted = true;
            GameMemory.Instance.SaveGame();
            Restart();
        }
        UnityEngine.Random.InitState(7);
    }

    /// <summary>The app started again on the same save; the house is loaded a frame after the start.</summary>
    public static string Restart() => GameHost.Boot(Dir) + Do("wait 0.1");

    public static string Do(params string[] commands) => string.Concat(commands.Select(GameHost.Execute));

    /// <summary>Presses the key n times, a hop's pause apart.</summary>
    public static string Hop(int n = 1, string key = "UpArrow") =>
        string.Concat(Enumerable.Range(0, n).Select(_ => Do("key " + key, "wait 0.3")));

    /// <summary>From the house's start up to the Play pad; the board is set up a second later.</summary>
    public static string ToBoard() => Hop(4) + Do("wait 1");

    public static PlayerMovement Player => GameManager.Instance.ActivePlayer;
    public static int Score => GameManager.Instance.scoreManager.CurrentScore;
    public static string SavePath => Path.Combine(Dir, "disco.flip");
    public static string CloudPath => Path.Combine(Dir, "cloud", "disco.flip");
    public static SaveData Save => JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
    public static GuiManager Gui => GuiManager.Instance;
    /// <summary>The options panel's component, whose developer menu tests reach directly.</summary>
    public static OptionsGUI Options => Gui.optionsPanel.GetComponent<OptionsGUI>();

    /// <summary>
    /// Stands still on the board until the camera leaves the player behind and the game-over panel
    /// is up, then a second more for its buttons to come in.
    /// </summary>
    public static string FallBehind()
    {
        string log = "";
        for (int i = 0; i < 60 && !Gui.gameOverPanel.activeSelf; i++) log += Do("wait 1");
        return log + Do("wait 1");
    }
}
