/*
 * Drives the game through its command interface to check the game-over screen: which offers it
 * shows, when the game-over analytics event is sent, and how a pick made from the closet or the
 * prize screen carries into the next run. The shared GameOver helper reaches the board or
 * restarts, hops once, falls behind the camera and returns the whole command log. Tests can then
 * search that one string for events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// With first set, the run starts from the board. Otherwise it restarts from the game-over
    /// screen, so an earlier run must already have ended. The last one-second wait gives the
    /// game-over panel time to appear.
    /// </summary>
    static string GameOver(bool first = false)
    {
        string log = first ? Game.ToBoard() : Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
        return log + Game.Hop() + Game.FallBehind() + Game.Do("wait 1");
    }

    [Fact]
    public void ACoinLandingAfterTheDeathIsSavedAndTheGameOverEventCarriesItsScreensOffers()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Hop();
        int gold = GameMemory.Instance.CurrentGold;
        // Puts one coin under the player just before the death, so a pickup in the last moment
        // must still reach the save that is read back after the restart.
        Object.FindObjectsOfType<BoxCollider>().First(c => c.gameObject.tag == "Coin").transform.position = Game.Player.transform.position;
        Game.Do("wait 0.05");
        Game.Player.PlayerDistanceDeath();
        Game.Do("wait 1.5");
        Game.Restart();
        Assert.Equal(gold + 1, GameMemory.Instance.CurrentGold);

        // The event is not sent when the screen opens; it appears only in the log of leaving to
        // the house below.
        Assert.DoesNotContain("[Firebase] GameOver", GameOver(first: true));
        Assert.True(Game.Gui.gameOverFreeGiftPanel.activeSelf);
        Transform play = Game.Gui.bottomBarController.buttonPlay.transform;
        float largest = 0;
        // Samples the play button's scale over 30 steps of 0.02 s and keeps the peak; a peak above
        // 1.1 shows that the button pulses.
        for (int i = 0; i < 30; i++, Game.Do("wait 0.02")) largest = Mathf.Max(largest, play.localScale.x);
        Assert.True(largest > 1.1f);
        string left = Game.Do("call GuiManager.GameOverLoadHouse");
        Assert.Contains("[Firebase] GameOver", left);
        Assert.Contains("[Firebase] ButtonGiftShown GiftTaken=0", left);
    }

    [Fact]
    public void TheClosetOpensFromTheGameOverAndItsPickPlaysTheNextRunInItsWorld()
    {
        Game.Boot();
        CharacterSheet penguin = GameManager.Instance.characterCollection.characters.Single(c => c.characterName == "Penguin");
        GameMemory.Instance.UnlockCharacter(penguin.id);
        GameOver(first: true);
        Assert.True(Game.Gui.bottomBarController.buttonCloset.activeInHierarchy);

        Game.Do("call BottomBarController.OpenCloset");
        UICenterOnChild grid = Game.Gui.itemGrid.GetComponent<UICenterOnChild>();
        Assert.True(Game.Gui.characterSelectPanel.activeSelf);
        Assert.Same(GameManager.Instance.worldInfo.CurrentCharacter, grid.centeredObject.GetComponent<CharacterSelectItem>().selectedSheet);

        Game.Gui.CenterOnCurrentCharacter(GameManager.Instance.characterCollection.characterSelectIndexList.IndexOf(penguin));
        Game.Do("call GuiManager.SelectCharacter", "wait 1");
        Assert.True(GameManager.Instance.GameIsRunning);
        Assert.Same(penguin, GameManager.Instance.worldInfo.CurrentCharacter);
        Assert.Equal("TundraSong", GameManager.Instance.worldInfo.currentMusicTrack.name);
        Assert.False(Game.Gui.enteredFromGameScene);
    }

    [Fact]
    public void InRandomModeTheClosetsAndThePrizesPicksPlayTheNextRunAndEachRunSendsOneGameOverEvent()
    {
        Game.Boot();
        CharacterSheet buddy = GameManager.Instance.worldInfo.CurrentCharacter;
        GameMemory.Instance.UnlockCharacter(1);
        // Looks up the Random entry's position in the select list by name, centres the closet on
        // it and selects it.
        string log = GameOver(first: true) + Game.Do("call BottomBarController.OpenCloset", "wait 1",
            "call GuiManager.CenterOnCurrentCharacter " + GameManager.Instance.characterCollection.characterSelectIndexList.FindIndex(c => c.characterName == "Random"),
            "call GuiManager.SelectCharacter", "wait 1");
        Assert.True(GameManager.Instance.RandomCharacterMode);
        Assert.NotSame(buddy, GameManager.Instance.worldInfo.CurrentCharacter);

        Game.Options.GiveGold();
        // GiveGold pays for the prize ball: two OnPress calls open it, and ButtonSelectAndPlay
        // starts a run with the character it gave.
        log += Game.Hop() + Game.FallBehind() + Game.Do("wait 1", "call GuiManager.ShowCharacterUnlockPanel", "call RewardDiscoBall.OnPress true",
            "wait 1", "call RewardDiscoBall.OnPress true", "wait 1", "call RewardSpawner.ButtonSelectAndPlay", "wait 1");
        Assert.Equal(Game.Gui.rewardSpawner.labelName.text, GameManager.Instance.worldInfo.CurrentCharacter.characterName);
        log += Game.Hop() + Game.FallBehind() + Game.Do("call GuiManager.GameOverLoadHouse");
        // Three runs ended, so there must be exactly three events; splitting on the event text
        // yields one more piece than there are matches.
        Assert.Equal(3, log.Split("[Firebase] GameOver ").Length - 1);
    }

    [Fact]
    public void PlayPressedBeforeTheExperiencePopCountsTheNextRunsExperienceOnce()
    {
        Game.Boot();
        GameManager.Instance.godMode = true;
        Game.ToBoard();
        for (int run = 0; run < 2; run++)
        {
            if (run > 0) Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
            Game.Hop(12);
            Game.Player.PlayerDistanceDeath();
            // Polls every 0.05 s, for five seconds at most, until play shows, then restarts at
            // once while the experience bar may still be filling.
            for (int i = 0; i < 100 && !Game.Gui.bottomBarController.buttonPlay.activeInHierarchy; i++) Game.Do("wait 0.05");
        }
        Game.Do("wait 5");
        // Two runs of twelve rows give 24, so each run's experience was counted once.
        Assert.Equal("24/25", Game.Gui.gameOverXpBar.progressLabel.text);
        Assert.True(Game.Gui.bottomBarController.buttonPlay.activeInHierarchy);
    }

    [Fact]
    public void WithOnlyQuestRewardCharactersUnownedTheGameOverOffersNoTrial()
    {
        Game.Boot();
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeTrial = 0;
        // Owns everything except quest rewards, so a trial could only offer a quest reward, and
        // none is offered.
        foreach (CharacterSheet c in GameManager.Instance.characterCollection.characters.Where(c => !c.isQuestReward))
            GameMemory.Instance.UnlockCharacter(c.id);
        GameOver(first: true);
        Assert.False(Game.Gui.gameOverTrial.trialPanel.activeSelf);
        Assert.True(Game.Gui.bottomBarController.buttonPlay.activeInHierarchy);
        Assert.True(Game.Gui.bottomBarController.buttonHome.activeInHierarchy);
    }

    [Fact]
    public void AfterASpeedStripEachRowReportsTheModuleItBelongsTo()
    {
        Game.Boot();
        Game.ToBoard();
        GameManager.Instance.godMode = true;
        for (int i = 0; i < 40 && Object.FindObjectOfType<SpeedUpModule>() == null; i++) Game.Hop();
        float strip = Object.FindObjectOfType<SpeedUpModule>().transform.position.z;
        string module = null;
        // Walks on until 16 units past the strip. A row at the strip's z, or one unit past it, is
        // the strip. Any other row belongs to the chunk with the lowest z that is still at or
        // above the player's z.
        while (Game.Player.transform.position.z > strip - 16)
        {
            Game.Hop();
            float z = Game.Player.transform.position.z;
            module = z <= strip && z > strip - 2 ? "Speed Up Module" : Object.FindObjectsOfType<ModuleChunkInfo>()
                .Where(c => c.transform.position.z >= z).OrderBy(c => c.transform.position.z).First().name;
            Assert.Equal(module, GameManager.Instance.boardManager.CurrentModuleName);
        }
        Game.Player.PlayerDistanceDeath();
        // The death records the module of the last row reached.
        Assert.Equal(module, Game.Player.DeathSourceModule);
    }
}
