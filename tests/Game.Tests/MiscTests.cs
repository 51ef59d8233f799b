using System;
using System.Collections.Generic;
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
    public void SceneryBouncesOnTheBeatWhileSeenPuffsSmokeAndSplashesAsThePlayerPasses()
    {
        G.Boot();
        G.ToBoard();
        BeatReact bounce = UnityEngine.Object.FindObjectOfType<BeatReact>();
        ParticleSpawner smoke = bounce.GetComponent<ParticleSpawner>();
        AnimationStarter splash = UnityEngine.Object.FindObjectOfType<AnimationStarter>();
        List<string> tweens = new List<string>(), emission = new List<string> { "off" };
        Action onBeat = () => tweens.Add(bounce.tweenScale1.enabled + "/" + bounce.tweenScale2.enabled);
        GameManager.OnBeat += onBeat;
        for (int i = 0; i < 50; i++)
        {
            G.Do("wait 0.1");
            string now = smoke.pSystem.emission.enabled ? "on" : "off";
            if (emission[emission.Count - 1] != now) emission.Add(now);
        }
        bounce.renderModel.SetActive(false);
        G.Do("wait 2");
        GameManager.OnBeat -= onBeat;

        Assert.Equal(new[] { "off", "on", "off" }, emission);
        Assert.Equal(new[] { "True/False", "False/True", "True/False", "False/True", "True/False", "False/False", "False/False" }, tweens);
        Assert.True(splash.sphereCollider.enabled);
        GameManager.Instance.godMode = true;
        while (G.Player.transform.position.z > -40) G.Hop();
        Assert.False(splash.sphereCollider.enabled);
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
