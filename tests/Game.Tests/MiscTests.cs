using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MiscTests
{
    [Fact]
    public void DeveloperConsoleLogsOnlyOnceSwitchedOn()
    {
        G.Boot();
        Assert.DoesNotContain("Game Saved locally!", G.Do("call OptionsGUI.GiveGold"));
        G.Do("call OptionsGUI.DiscoConsoleShow true");
        Assert.Contains("Game Saved locally!", G.Do("call OptionsGUI.GiveGold"));
        Assert.Contains("DiscoConsole/textBox: Enabled | Game Saved locally!", G.Do("show"));
    }

    static int SuspendedSessionLength()
    {
        TextWriter previous = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { Engine.Pause(true); Engine.Pause(false); }
        finally { Console.SetOut(previous); }
        return int.Parse(Regex.Match(log.ToString(), @"SessionData .*SessionLengthInSeconds=(\d+)").Groups[1].Value);
    }

    [Fact]
    public void EachSessionEventMeasuresItsLengthFromItsOwnStart()
    {
        G.Boot();
        G.Do("wait 20");
        Assert.Equal(20, SuspendedSessionLength());
        G.Do("wait 30");
        Assert.Equal(30, SuspendedSessionLength());
    }

    [Fact]
    public void WorldWithoutCharacterOverwriteTakesTheLevelsLongObjectChance()
    {
        G.Boot();
        CharacterSheet character = GameManager.Instance.worldInfo.CurrentCharacter;
        Assert.False(character.overwriteLongObjects);
        LevelAssets level = character.levelAssets;
        float longChance = level.spawnChanceLongObjects, mediumChance = level.spawnChanceMediumObjects;
        try
        {
            level.spawnChanceLongObjects = 70;
            level.spawnChanceMediumObjects = 20;
            G.Restart();
            Assert.Equal(70, GameManager.Instance.worldInfo.spawnChanceLongObjects);
            Assert.Equal(20, GameManager.Instance.worldInfo.spawnChanceMediumObjects);
        }
        finally
        {
            level.spawnChanceLongObjects = longChance;
            level.spawnChanceMediumObjects = mediumChance;
        }
    }
}
