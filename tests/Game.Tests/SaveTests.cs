/*
 * Checks the save round trip: the hash written on first start, the cloud copy and which of two
 * saves wins, the integrity check on load, and options kept over a restart. Saves are edited on
 * disk as JSON and read back by a restart or a fresh GameMemory.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void FirstStartWritesASaveWithItsHashAndNextStartReadsItBack()
    {
        Game.Boot(played: false);
        Assert.Matches("^[0-9a-f]{64}$", Game.Save.hash);

        GameMemory.Instance.CurrentGold = 123;
        GameMemory.Instance.CurrentHighScore = 45;
        GameMemory.Instance.SaveGame();
        Game.Restart();
        Assert.Equal(123, GameMemory.Instance.CurrentGold);
        Assert.Equal(45, GameMemory.Instance.CurrentHighScore);
    }

    [Fact]
    public void CloudCopyIsWrittenAndTheSaveWithMorePlayTimeWins()
    {
        Game.Boot();
        Assert.Equal(File.ReadAllText(Game.SavePath), File.ReadAllText(Game.CloudPath));

        // Each copy gets different gold, so the gold after a restart shows which copy loaded: the
        // one with more play time.
        Write(Game.SavePath, 500, 11);
        Write(Game.CloudPath, 100, 22);
        Game.Restart();
        Assert.Equal(11, GameMemory.Instance.CurrentGold);

        Write(Game.SavePath, 100, 11);
        Write(Game.CloudPath, 500, 22);
        Game.Restart();
        Assert.Equal(22, GameMemory.Instance.CurrentGold);
    }

    /// <summary>
    /// Writes the current save as JSON with its play time and gold replaced.
    /// </summary>
    static void Write(string path, long played, int gold)
    {
        SaveData data = Game.Save;
        data.timePlayedInSeconds = played;
        data.currentGold = gold;
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// A start whose GameMemory has the integrity check ticked: the scene's own GameMemory has
    /// read the save before a test can reach it, so a second one loads it.
    /// </summary>
    static GameMemory LoadChecked()
    {
        GameMemory.Instance = null;
        GameMemory memory = new GameObject("GameMemory").AddComponent<GameMemory>();
        memory.checkFileIntegrityOnLoad = true;
        memory.LoadGame();
        return memory;
    }

    [Fact]
    public void IntegrityCheckPassesAnIntactSaveAndResetsOneWithAnEditedQuestStateB()
    {
        Game.Boot();
        GameMemory.Instance.CurrentGold = 77;
        GameMemory.Instance.SaveGame();
        // An intact save passes the check and keeps its gold.
        Assert.Equal(77, LoadChecked().CurrentGold);

        // Flips one field in the text but leaves the stored hash alone. The load resets the save,
        // and the file read back afterwards holds the reset values too.
        File.WriteAllText(Game.SavePath, File.ReadAllText(Game.SavePath).Replace("\"questStateB\":false", "\"questStateB\":true"));
        GameMemory memory = LoadChecked();
        Assert.Equal(0, memory.CurrentGold);
        Assert.False(memory.QuestStateB);
        Assert.Equal(0, Game.Save.currentGold);
        Assert.False(Game.Save.questStateB);
    }

    [Fact]
    public void OptionsAreKeptAcrossARestart()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Hop();
        Game.FallBehind();
        Game.Do("call GuiManager.ShowOptionsPanel", "call GameMemory.OptionsToggleAudioMusic false",
            "call GameMemory.OptionsToggleMiscPushNotifications false", "call GameMemory.OptionsToggleVisualsShadows true");
        GameMemory.Instance.NotificationPromptMarkShown();
        Game.Restart();
        Assert.True(GameMemory.Instance.NotificationPromptShown);
        Game.Gui.ShowOptionsPanel();
        string screen = Game.Do("show");
        Assert.Contains("music: off", screen);
        Assert.Contains("pushNotifications: off", screen);
        Assert.Contains("shadows: on", screen);
        // The music option also mutes the music source after the restart, not only the panel
        // label.
        Assert.True(SoundManager.Instance.musicSource.mute);
    }
}
