/*
 * Tests what earns or costs coins and characters: the closet grid, purchases that complete only
 * when the store is marked paid, gift and video payouts, the prize ball, character trials, and the
 * cooldowns of the like and rate panels. Helpers open the closet, end runs and collect coin piles.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Two left hops and one forward from the start open the closet; the half-second wait lets the
    /// panel come up.
    /// </summary>
    static CharacterSelectItem[] OpenCloset()
    {
        Game.Boot();
        Game.Hop(2, "LeftArrow");
        Game.Hop();
        Game.Do("wait 0.5");
        Assert.True(Game.Gui.characterSelectPanel.activeSelf);
        return Game.Gui.itemGrid.transform.Cast<Transform>().Select(t => t.GetComponent<CharacterSelectItem>()).ToArray();
    }

    [Fact]
    public void ClosetGridHoldsOneItemPerCharacter()
    {
        CharacterSelectItem[] items = OpenCloset();
        CharacterSheet[] characters = GameManager.Instance.characterCollection.characters;
        // The grid holds one extra item with no sheet; every character has exactly one item.
        Assert.Equal(characters.Length + 1, items.Length);
        foreach (CharacterSheet sheet in characters) Assert.Single(items, i => i.selectedSheet == sheet);
    }

    /// <summary>Runs the commands with the store set paid, which only a test's own code may do.</summary>
    static void Paid(params string[] commands)
    {
        try
        {
            UnityPurchasing.TestPurchasesPaid = true;
            Game.Do(commands);
        }
        finally
        {
            UnityPurchasing.TestPurchasesPaid = false;
        }
    }

    [Fact]
    public void AnUnpaidPurchaseUnlocksNothingAndAPaidOneUnlocks()
    {
        CharacterSelectItem[] items = OpenCloset();
        CharacterSelectItem cactus = items.First(i => i.selectedSheet != null && i.selectedSheet.characterName == "Cactus");
        string select = "call GuiManager.CenterOnCurrentCharacter " + Array.IndexOf(items, cactus);

        // Unpaid, the buy is refused and ownership is unchanged. The same commands under Paid
        // unlock the character and store it at its index in the save.
        Assert.Contains("refused: not paid", Game.Do(select, "call GuiManager.SelectCharacter"));
        Assert.False(GameMemory.Instance.CharacterIsOwned(cactus.selectedSheet.id));
        Paid(select, "call GuiManager.SelectCharacter");
        Assert.True(GameMemory.Instance.CharacterIsOwned(cactus.selectedSheet.id));
        Assert.Equal(1, Game.Save.characterUnlockState[Game.Save.characterIds.IndexOf(cactus.selectedSheet.id)]);
    }

    /// <summary>
    /// Starts from the board on the first call, otherwise restarts from the game-over screen; later
    /// calls need an ended run.
    /// </summary>
    static void GameOver(bool first = false)
    {
        if (first) Game.ToBoard();
        else Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Game.Hop();
        Game.FallBehind();
    }

    /// <summary>
    /// Shows a coin panel, waits, collects the pile and returns the gold gained, checking that the
    /// label shows the new total.
    /// </summary>
    static int Collect(string show)
    {
        int gold = GameMemory.Instance.CurrentGold;
        Game.Do(show, "wait 1.5", "call GuiManager.CoinPileCollect", "wait 2");
        Assert.Equal(GameMemory.Instance.CurrentGold.ToString(), Game.Gui.coinLabel.text);
        return GameMemory.Instance.CurrentGold - gold;
    }

    [Fact]
    public void FreeGiftAndRewardedVideoPayCoinsAndTheGiftWaitsForItsTimer()
    {
        Game.Boot();
        GameOver(first: true);
        Assert.True(Game.Gui.gameOverFreeGiftPanel.activeSelf);
        int gift = Collect("call GuiManager.ShowFreeGiftPanel");
        Assert.InRange(gift, GameSettings.CoinsFromFreeGiftMin, GameSettings.CoinsFromFreeGiftMax);
        Assert.Equal(GameSettings.CoinsFromVideoAd, Collect("call GuiManager.ShowRewardedVideo"));
        Assert.Equal(GameMemory.Instance.CurrentGold, Game.Save.currentGold);

        // Right after a gift there is no gift panel; setting the ready time to now makes it due
        // again.
        GameOver();
        Assert.False(Game.Gui.gameOverFreeGiftPanel.activeSelf);

        GameMemory.Instance.FreeGiftReadyTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        GameOver();
        Assert.True(Game.Gui.gameOverFreeGiftPanel.activeSelf);
        Assert.Contains("CoinsFreeGift=" + gift + " CoinsWatchAd=" + GameSettings.CoinsFromVideoAd, Game.Do("quit"));
    }

    [Fact]
    public void PrizeBallCostsItsPriceAndGivesACharacter()
    {
        Game.Boot();
        Game.Options.GiveGold();
        GameOver(first: true);
        Game.Do("call GuiManager.ShowCharacterUnlockPanel",
            "call RewardDiscoBall.OnPress true", "wait 1", "call RewardDiscoBall.OnPress true", "wait 1");
        // Gold ends at zero, and exactly one character joins the one owned at start.
        Assert.Equal(0, Game.Save.currentGold);
        CharacterSheet found = GameManager.Instance.characterCollection.characters.Single(c => c.characterName == Game.Gui.rewardSpawner.labelName.text);
        Assert.True(GameMemory.Instance.CharacterIsOwned(found.id));
        Assert.Equal(2, Game.Save.characterUnlockState.Sum());
    }

    [Fact]
    public void ATrialPlaysTheOfferedCharacterForThreeRunsAndAnUnpaidBuyKeepsItLocked()
    {
        Game.Boot();
        // A maxed gift timer and zero rounds left bring the trial offer on the first game over;
        // afterwards the countdown is redrawn within its range.
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeTrial = 0;
        CharacterSheet own = GameManager.Instance.worldInfo.CurrentCharacter;
        GameOver(first: true);
        Assert.Contains("Try me for 3 runs!", Game.Do("show"));
        int rounds = GameMemory.Instance.RoundsLeftBeforeTrial;
        Assert.InRange(rounds, GameSettings.RoundsBetweenTrialMin, GameSettings.RoundsBetweenTrialMax);
        CharacterSheet offered = Game.Gui.gameOverTrial.CharacterToTry;

        Game.Do("call GameOverTrial.StartCharacterTrial", "wait 1");
        string runsLeft = "";
        // Three runs with the offered character. The clock label reads 2, 1, then !, and the
        // countdown to the next trial is left untouched.
        for (int run = 0; run < 3; run++)
        {
            if (run > 0) Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
            Assert.Equal(offered, GameManager.Instance.worldInfo.CurrentCharacter);
            Game.Hop();
            Game.FallBehind();
            Game.Do("wait 2");
            runsLeft += Game.Gui.gameOverTrial.clockLabel.text;
        }
        Assert.Equal("21!", runsLeft);
        Assert.Equal(rounds, GameMemory.Instance.RoundsLeftBeforeTrial);
        Assert.Contains("refused: not paid", Game.Do("call GameOverTrial.CharacterTrialBuy"));
        Assert.False(GameMemory.Instance.CharacterIsOwned(offered.id));
        // Still unowned after the refused buy, the next run returns to the character owned before
        // the trial.
        Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Assert.Equal(own, GameManager.Instance.worldInfo.CurrentCharacter);
    }

    [Fact]
    public void BuyingTheTriedCharacterSelectsIt()
    {
        Game.Boot();
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeTrial = 0;
        GameOver(first: true);
        CharacterSheet offered = Game.Gui.gameOverTrial.CharacterToTry;
        Game.Do("call GameOverTrial.StartCharacterTrial", "wait 1");
        Game.Hop();
        Game.FallBehind();
        Paid("call GameOverTrial.CharacterTrialBuy");
        Assert.True(GameMemory.Instance.CharacterIsOwned(offered.id));
        Assert.Equal(DiscoHelper.GetCharacterIndex(offered), GameMemory.Instance.SelectedCharacterIndex);
    }

    [Fact]
    public void LikeAndRatePanelsWaitForTheirCooldowns()
    {
        Game.Boot();
        FreeGiftController.instance.SetTimerToMax();
        // With the countdown at 2, the like panel appears only on the second game over.
        GameMemory.Instance.RoundsLeftBeforeFacebook = 2;
        GameOver(first: true);
        Assert.False(Game.Gui.gameOverLikePanel.activeSelf);
        GameOver();
        Assert.True(Game.Gui.gameOverLikePanel.activeSelf);
        GameOver();
        Assert.False(Game.Gui.gameOverLikePanel.activeSelf);

        // Liking pays its coins. After two more characters are unlocked, the rate panel shows once
        // and the like panel stays hidden.
        Game.Gui.LikeFacebookPage();
        Game.Do("wait 2.5", "call GuiManager.CoinPileCollect", "wait 2");
        Assert.Equal(GameSettings.CoinsFromFacebookLike, DiscoLytics.SessionData.CoinsFacebookLike);
        GameMemory.Instance.UnlockCharacter(2);
        GameMemory.Instance.UnlockCharacter(24);
        GameOver();
        Assert.True(Game.Gui.gameOverRatePanel.activeSelf);
        Assert.False(Game.Gui.gameOverLikePanel.activeSelf);
        GameOver();
        Assert.False(Game.Gui.gameOverRatePanel.activeSelf);
    }
}
