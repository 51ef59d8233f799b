using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class MiscTests
{
    [Fact]
    public void DeveloperConsoleLogsOnlyOnceSwitchedOn()
    {
        G.Boot();
        G.Options.GiveGold();
        Assert.DoesNotContain("Game Saved locally!", G.Do("show"));
        G.Options.DiscoConsoleShow(true);
        G.Options.GiveGold();
        Assert.Contains("DiscoConsole/textBox: Enabled | Game Saved locally!", G.Do("show"));
    }

    [Fact]
    public void CallPressesOnlyWhatTheScreenShows()
    {
        G.Boot();
        G.ToBoard();
        G.Hop();
        G.FallBehind();
        G.Do("call GuiManager.ShowOptionsPanel");
        Assert.True(G.Gui.optionsPanel.activeSelf);
        foreach (string call in new[] { "call UnityEngine.Purchasing.UnityPurchasing.set_TestPurchasesPaid true",
            "call GuiManager.UnlockCharacter 0", "call GameMemory.UnlockAndSaveCharacter 24", "call OptionsGUI.UnlockAllCharacters" })
            Assert.Matches("^error: [^\n]*\n$", G.Do(call));
        Assert.False(UnityPurchasing.TestPurchasesPaid);
        Assert.Equal(1, G.Save.characterUnlockState.Sum());
    }

    [Fact]
    public void StartSwitchesTurnOnTheStatsButNotTheDeveloperMenu()
    {
        G.Boot();
        Assert.Contains("error: no start switch 'showDevMenuInOptions'", GameHost.Boot(G.Dir, "showStats", "showDevMenuInOptions"));
        Assert.Contains("DiscoConsole/fpsCounter: PoolSize:", G.Do("wait 0.5", "show"));
        Assert.False(GameManager.Instance.showDevMenuInOptions);
    }

    [Fact]
    public void TheLoadingSplashCoversTheStartUntilTheHouseIsUpWithItsLogoMoving()
    {
        G.Boot(played: false);
        Assert.Contains("Sound recommended", G.Do("show"));
        G.Do("wait 2");
        Assert.DoesNotContain("Sound recommended", G.Do("show"));
        Assert.Equal((int)SceneIndex.Home, SceneManager.GetActiveScene().buildIndex);
        Assert.True(UnityEngine.Object.FindObjectOfType<LogoAnimation>().logoHolder.transform.localPosition.y > 0);
    }

    static int SessionLengthAtQuit() =>
        int.Parse(Regex.Match(G.Do("quit"), @"SessionData .*SessionLengthInSeconds=(\d+)").Groups[1].Value);

    [Fact]
    public void EachSessionEventMeasuresItsLengthFromItsOwnStart()
    {
        G.Boot();
        G.Do("wait 20");
        Assert.Equal(20, SessionLengthAtQuit());
        G.Do("wait 30");
        Assert.Equal(30, SessionLengthAtQuit());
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
