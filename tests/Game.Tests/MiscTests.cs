/*
 * Checks assorted behaviour through the command interface: console output, which methods the call
 * command refuses, start switches, the loading splash, session lengths, beat-driven scenery and
 * where a world takes its spawn chances from. Tests read the screen text returned by show and the
 * logs returned by Game.Do.
 */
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
        Game.Boot();
        Game.Options.GiveGold();
        // Before the console is switched on, a save leaves no trace; afterwards the same action
        // shows in the console's text box.
        Assert.DoesNotContain("Game Saved locally!", Game.Do("show"));
        Game.Options.DiscoConsoleShow(true);
        Game.Options.GiveGold();
        Assert.Contains("DiscoConsole/textBox: Enabled | Game Saved locally!", Game.Do("show"));
    }

    [Fact]
    public void CallPressesOnlyWhatTheScreenShows()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Hop();
        Game.FallBehind();
        Game.Do("call GuiManager.ShowOptionsPanel");
        Assert.True(Game.Gui.optionsPanel.activeSelf);
        // None of these is reachable from the options panel on screen. Each must answer with one
        // error line, and the checks below confirm that none took effect.
        foreach (string call in new[] { "call UnityEngine.Purchasing.UnityPurchasing.set_TestPurchasesPaid true",
            "call GuiManager.UnlockCharacter 0", "call GameMemory.UnlockAndSaveCharacter 24", "call OptionsGUI.UnlockAllCharacters" })
            Assert.Matches("^error: [^\n]*\n$", Game.Do(call));
        Assert.False(UnityPurchasing.TestPurchasesPaid);
        Assert.Equal(1, Game.Save.characterUnlockState.Sum());
    }

    [Fact]
    public void StartSwitchesTurnOnTheStatsButNotTheDeveloperMenu()
    {
        Game.Boot();
        // A second boot with two switches: showStats is accepted and brings up the fps counter,
        // and the developer menu switch is refused by name.
        Assert.Contains("error: no start switch 'showDevMenuInOptions'", GameHost.Boot(Game.Dir, "showStats", "showDevMenuInOptions"));
        Assert.Contains("DiscoConsole/fpsCounter: PoolSize:", Game.Do("wait 0.5", "show"));
        Assert.False(GameManager.Instance.showDevMenuInOptions);
    }

    [Fact]
    public void TheLoadingSplashCoversTheStartUntilTheHouseIsUpWithItsLogoMoving()
    {
        Game.Boot(played: false);
        Assert.Contains("Sound recommended", Game.Do("show"));
        Game.Do("wait 2");
        Assert.DoesNotContain("Sound recommended", Game.Do("show"));
        Assert.Equal((int)SceneIndex.Home, SceneManager.GetActiveScene().buildIndex);
        Assert.True(UnityEngine.Object.FindObjectOfType<LogoAnimation>().logoHolder.transform.localPosition.y > 0);
    }

    /// <summary>
    /// Quits, which logs the session event, and parses its SessionLengthInSeconds.
    /// </summary>
    static int SessionLengthAtQuit() =>
        int.Parse(Regex.Match(Game.Do("quit"), @"SessionData .*SessionLengthInSeconds=(\d+)").Groups[1].Value);

    [Fact]
    public void EachSessionEventMeasuresItsLengthFromItsOwnStart()
    {
        Game.Boot();
        Game.Do("wait 20");
        Assert.Equal(20, SessionLengthAtQuit());
        Game.Do("wait 30");
        // This quit reports 30, not 50, so each session is timed from its own start.
        Assert.Equal(30, SessionLengthAtQuit());
    }

    [Fact]
    public void SceneryBouncesOnTheBeatWhileSeenPuffsSmokeAndSplashesAsThePlayerPasses()
    {
        Game.Boot();
        Game.ToBoard();
        BeatReact bounce = UnityEngine.Object.FindObjectOfType<BeatReact>();
        ParticleSpawner smoke = bounce.GetComponent<ParticleSpawner>();
        AnimationStarter splash = UnityEngine.Object.FindObjectOfType<AnimationStarter>();
        // Emission records only changes of state, starting from off, so the list reads as a
        // sequence of transitions.
        List<string> tweens = new List<string>(), emission = new List<string> { "off" };
        Action onBeat = () => tweens.Add(bounce.tweenScale1.enabled + "/" + bounce.tweenScale2.enabled);
        GameManager.OnBeat += onBeat;
        for (int i = 0; i < 50; i++)
        {
            Game.Do("wait 0.1");
            string now = smoke.pSystem.emission.enabled ? "on" : "off";
            if (emission[emission.Count - 1] != now) emission.Add(now);
        }
        bounce.renderModel.SetActive(false);
        Game.Do("wait 2");
        GameManager.OnBeat -= onBeat;

        Assert.Equal(new[] { "off", "on", "off" }, emission);
        // While the model is visible, the two tweens alternate on each beat. The last two beats
        // fall after it was hidden, and they start neither.
        Assert.Equal(new[] { "True/False", "False/True", "True/False", "False/True", "True/False", "False/False", "False/False" }, tweens);
        Assert.True(splash.sphereCollider.enabled);
        GameManager.Instance.godMode = true;
        while (Game.Player.transform.position.z > -40) Game.Hop();
        Assert.False(splash.sphereCollider.enabled);
    }

    [Fact]
    public void WorldWithoutCharacterOverwriteTakesTheLevelsLongObjectChance()
    {
        Game.Boot();
        CharacterSheet character = GameManager.Instance.worldInfo.CurrentCharacter;
        Assert.False(character.overwriteLongObjects);
        LevelAssets level = character.levelAssets;
        float longChance = level.spawnChanceLongObjects, mediumChance = level.spawnChanceMediumObjects;
        // The level asset is edited in place, so finally restores its chances for later tests.
        try
        {
            level.spawnChanceLongObjects = 70;
            level.spawnChanceMediumObjects = 20;
            Game.Restart();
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
