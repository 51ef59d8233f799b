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

    public void TheLoadingSplashCoversTheStartUntilTheHouseIsUpWithItsLogoMoving()
    {
        G.Boot(played: false);
        Assert.Contains("Sound recommended", G.Do("show"));
        G.Do("wait 2");
        Assert.DoesNotContain("Sound recommended", G.Do("show"));
        Assert.Equal((int)SceneIndex.Home, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Object.FindObjectOfType<LogoAnimation>().logoHolder.transform.localPosition.y > 0);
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
