using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests
{
    static string GameOver(bool first = false)
    {
        string log = first ? G.ToBoard() : G.Do("call GuiManager.GameOverRestartGame", "wait 1");
        return log + G.Hop() + G.FallBehind() + G.Do("wait 1");
    }

    [Fact]
    public void ACoinLandingAfterTheDeathIsSavedAndTheGameOverEventCarriesItsScreensOffers()
    {
        G.Boot();
        G.ToBoard();
        G.Hop();
        int gold = GameMemory.Instance.CurrentGold;
        Object.FindObjectsOfType<BoxCollider>().First(c => c.gameObject.tag == "Coin").transform.position = G.Player.transform.position;
        G.Do("wait 0.05");
        G.Player.PlayerDistanceDeath();
        G.Do("wait 1.5");
        G.Restart();
        Assert.Equal(gold + 1, GameMemory.Instance.CurrentGold);

        Assert.DoesNotContain("[Firebase] GameOver", GameOver(first: true));
        Assert.True(G.Gui.gameOverFreeGiftPanel.activeSelf);
        Transform play = G.Gui.bottomBarController.buttonPlay.transform;
        float largest = 0;
        for (int i = 0; i < 30; i++, G.Do("wait 0.02")) largest = Mathf.Max(largest, play.localScale.x);
        Assert.True(largest > 1.1f);
        string left = G.Do("call GuiManager.GameOverLoadHouse");
        Assert.Contains("[Firebase] GameOver", left);
        Assert.Contains("[Firebase] ButtonGiftShown GiftTaken=0", left);
    }

    [Fact]
    public void TheClosetOpensFromTheGameOverAndItsPickPlaysTheNextRunInItsWorld()
    {
        G.Boot();
        CharacterSheet penguin = GameManager.Instance.characterCollection.characters.Single(c => c.characterName == "Penguin");
        GameMemory.Instance.UnlockCharacter(penguin.id);
        GameOver(first: true);
        Assert.True(G.Gui.bottomBarController.buttonCloset.activeInHierarchy);

        G.Do("call BottomBarController.OpenCloset");
        UICenterOnChild grid = G.Gui.itemGrid.GetComponent<UICenterOnChild>();
        Assert.True(G.Gui.characterSelectPanel.activeSelf);
        Assert.Same(GameManager.Instance.worldInfo.CurrentCharacter, grid.centeredObject.GetComponent<CharacterSelectItem>().selectedSheet);

        G.Gui.CenterOnCurrentCharacter(GameManager.Instance.characterCollection.characterSelectIndexList.IndexOf(penguin));
        G.Do("call GuiManager.SelectCharacter", "wait 1");
        Assert.True(GameManager.Instance.GameIsRunning);
        Assert.Same(penguin, GameManager.Instance.worldInfo.CurrentCharacter);
        Assert.Equal("TundraSong", GameManager.Instance.worldInfo.currentMusicTrack.name);
        Assert.False(G.Gui.enteredFromGameScene);
    }

    [Fact]
    public void InRandomModeTheClosetsAndThePrizesPicksPlayTheNextRunAndEachRunSendsOneGameOverEvent()
    {
        G.Boot();
        CharacterSheet buddy = GameManager.Instance.worldInfo.CurrentCharacter;
        GameMemory.Instance.UnlockCharacter(1);
        string log = GameOver(first: true) + G.Do("call BottomBarController.OpenCloset", "wait 1",
            "call GuiManager.CenterOnCurrentCharacter " + GameManager.Instance.characterCollection.characterSelectIndexList.FindIndex(c => c.characterName == "Random"),
            "call GuiManager.SelectCharacter", "wait 1");
        Assert.True(GameManager.Instance.RandomCharacterMode);
        Assert.NotSame(buddy, GameManager.Instance.worldInfo.CurrentCharacter);

        G.Options.GiveGold();
        log += G.Hop() + G.FallBehind() + G.Do("wait 1", "call GuiManager.ShowCharacterUnlockPanel", "call RewardDiscoBall.OnPress true",
            "wait 1", "call RewardDiscoBall.OnPress true", "wait 1", "call RewardSpawner.ButtonSelectAndPlay", "wait 1");
        Assert.Equal(G.Gui.rewardSpawner.labelName.text, GameManager.Instance.worldInfo.CurrentCharacter.characterName);
        log += G.Hop() + G.FallBehind() + G.Do("call GuiManager.GameOverLoadHouse");
        Assert.Equal(3, log.Split("[Firebase] GameOver ").Length - 1);
    }

    [Fact]
    public void PlayPressedBeforeTheExperiencePopCountsTheNextRunsExperienceOnce()
    {
        G.Boot();
        GameManager.Instance.godMode = true;
        G.ToBoard();
        for (int run = 0; run < 2; run++)
        {
            if (run > 0) G.Do("call GuiManager.GameOverRestartGame", "wait 1");
            G.Hop(12);
            G.Player.PlayerDistanceDeath();
            for (int i = 0; i < 100 && !G.Gui.bottomBarController.buttonPlay.activeInHierarchy; i++) G.Do("wait 0.05");
        }
        G.Do("wait 5");
        Assert.Equal("24/25", G.Gui.gameOverXpBar.progressLabel.text);
        Assert.True(G.Gui.bottomBarController.buttonPlay.activeInHierarchy);
    }

    [Fact]
    public void WithOnlyQuestRewardCharactersUnownedTheGameOverOffersNoTrial()
    {
        G.Boot();
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeTrial = 0;
        foreach (CharacterSheet c in GameManager.Instance.characterCollection.characters.Where(c => !c.isQuestReward))
            GameMemory.Instance.UnlockCharacter(c.id);
        GameOver(first: true);
        Assert.False(G.Gui.gameOverTrial.trialPanel.activeSelf);
        Assert.True(G.Gui.bottomBarController.buttonPlay.activeInHierarchy);
        Assert.True(G.Gui.bottomBarController.buttonHome.activeInHierarchy);
    }

    [Fact]
    public void AfterASpeedStripEachRowReportsTheModuleItBelongsTo()
    {
        G.Boot();
        G.ToBoard();
        GameManager.Instance.godMode = true;
        for (int i = 0; i < 40 && Object.FindObjectOfType<SpeedUpModule>() == null; i++) G.Hop();
        float strip = Object.FindObjectOfType<SpeedUpModule>().transform.position.z;
        string module = null;
        while (G.Player.transform.position.z > strip - 16)
        {
            G.Hop();
            float z = G.Player.transform.position.z;
            module = z <= strip && z > strip - 2 ? "Speed Up Module" : Object.FindObjectsOfType<ModuleChunkInfo>()
                .Where(c => c.transform.position.z >= z).OrderBy(c => c.transform.position.z).First().name;
            Assert.Equal(module, GameManager.Instance.boardManager.CurrentModuleName);
        }
        G.Player.PlayerDistanceDeath();
        Assert.Equal(module, G.Player.DeathSourceModule);
    }
}
