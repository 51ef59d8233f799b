using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    static CharacterSelectItem[] OpenCloset()
    {
        G.Boot();
        G.Hop(2, "LeftArrow");
        G.Hop();
        G.Do("wait 0.5");
        Assert.True(G.Gui.characterSelectPanel.activeSelf);
        return G.Gui.itemGrid.transform.Cast<Transform>().Select(t => t.GetComponent<CharacterSelectItem>()).ToArray();
    }

    [Fact]
    public void ClosetGridHoldsOneItemPerCharacter()
    {
        CharacterSelectItem[] items = OpenCloset();
        CharacterSheet[] characters = GameManager.Instance.characterCollection.characters;
        Assert.Equal(characters.Length + 1, items.Length);
        foreach (CharacterSheet sheet in characters) Assert.Single(items, i => i.selectedSheet == sheet);
    }

    /// <summary>Runs the commands with the store set paid, which only a test's own code may do.</summary>
    static void Paid(params string[] commands)
    {
        try
        {
            UnityPurchasing.TestPurchasesPaid = true;
            G.Do(commands);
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

        Assert.Contains("refused: not paid", G.Do(select, "call GuiManager.SelectCharacter"));
        Assert.False(GameMemory.Instance.CharacterIsOwned(cactus.selectedSheet.id));
        Paid(select, "call GuiManager.SelectCharacter");
        Assert.True(GameMemory.Instance.CharacterIsOwned(cactus.selectedSheet.id));
        Assert.Equal(1, G.Save.characterUnlockState[G.Save.characterIds.IndexOf(cactus.selectedSheet.id)]);
    }

    static void GameOver(bool first = false)
    {
        if (first) G.ToBoard();
        else G.Do("call GuiManager.GameOverRestartGame", "wait 1");
        G.Hop();
        G.FallBehind();
    }

    static int Collect(string show)
    {
        int gold = GameMemory.Instance.CurrentGold;
        G.Do(show, "wait 1.5", "call GuiManager.CoinPileCollect", "wait 2");
        Assert.Equal(GameMemory.Instance.CurrentGold.ToString(), G.Gui.coinLabel.text);
        return GameMemory.Instance.CurrentGold - gold;
    }

    [Fact]
    public void FreeGiftAndRewardedVideoPayCoinsAndTheGiftWaitsForItsTimer()
    {
        G.Boot();
        GameOver(first: true);
        Assert.True(G.Gui.gameOverFreeGiftPanel.activeSelf);
        int gift = Collect("call GuiManager.ShowFreeGiftPanel");
        Assert.InRange(gift, GameSettings.CoinsFromFreeGiftMin, GameSettings.CoinsFromFreeGiftMax);
        Assert.Equal(GameSettings.CoinsFromVideoAd, Collect("call GuiManager.ShowRewardedVideo"));
        Assert.Equal(GameMemory.Instance.CurrentGold, G.Save.currentGold);

        GameOver();
        Assert.False(G.Gui.gameOverFreeGiftPanel.activeSelf);

        GameMemory.Instance.FreeGiftReadyTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        GameOver();
        Assert.True(G.Gui.gameOverFreeGiftPanel.activeSelf);
        Assert.Contains("CoinsFreeGift=" + gift + " CoinsWatchAd=" + GameSettings.CoinsFromVideoAd, G.Do("quit"));
    }

    [Fact]
    public void PrizeBallCostsItsPriceAndGivesACharacter()
    {
        G.Boot();
        G.Options.GiveGold();
        GameOver(first: true);
        G.Do("call GuiManager.ShowCharacterUnlockPanel",
            "call RewardDiscoBall.OnPress true", "wait 1", "call RewardDiscoBall.OnPress true", "wait 1");
        Assert.Equal(0, G.Save.currentGold);
        CharacterSheet found = GameManager.Instance.characterCollection.characters.Single(c => c.characterName == G.Gui.rewardSpawner.labelName.text);
        Assert.True(GameMemory.Instance.CharacterIsOwned(found.id));
        Assert.Equal(2, G.Save.characterUnlockState.Sum());
    }

    [Fact]
    public void ATrialPlaysTheOfferedCharacterForThreeRunsAndAnUnpaidBuyKeepsItLocked()
    {
        G.Boot();
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeTrial = 0;
        CharacterSheet own = GameManager.Instance.worldInfo.CurrentCharacter;
        GameOver(first: true);
        Assert.Contains("Try me for 3 runs!", G.Do("show"));
        int rounds = GameMemory.Instance.RoundsLeftBeforeTrial;
        Assert.InRange(rounds, GameSettings.RoundsBetweenTrialMin, GameSettings.RoundsBetweenTrialMax);
        CharacterSheet offered = G.Gui.gameOverTrial.CharacterToTry;

        G.Do("call GameOverTrial.StartCharacterTrial", "wait 1");
        string runsLeft = "";
        for (int run = 0; run < 3; run++)
        {
            if (run > 0) G.Do("call GuiManager.GameOverRestartGame", "wait 1");
            Assert.Equal(offered, GameManager.Instance.worldInfo.CurrentCharacter);
            G.Hop();
            G.FallBehind();
            G.Do("wait 2");
            runsLeft += G.Gui.gameOverTrial.clockLabel.text;
        }
        Assert.Equal("21!", runsLeft);
        Assert.Equal(rounds, GameMemory.Instance.RoundsLeftBeforeTrial);
        Assert.Contains("refused: not paid", G.Do("call GameOverTrial.CharacterTrialBuy"));
        Assert.False(GameMemory.Instance.CharacterIsOwned(offered.id));
        G.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Assert.Equal(own, GameManager.Instance.worldInfo.CurrentCharacter);
    }

    [Fact]
    public void BuyingTheTriedCharacterSelectsIt()
    {
        G.Boot();
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeTrial = 0;
        GameOver(first: true);
        CharacterSheet offered = G.Gui.gameOverTrial.CharacterToTry;
        G.Do("call GameOverTrial.StartCharacterTrial", "wait 1");
        G.Hop();
        G.FallBehind();
        Paid("call GameOverTrial.CharacterTrialBuy");
        Assert.True(GameMemory.Instance.CharacterIsOwned(offered.id));
        Assert.Equal(DiscoHelper.GetCharacterIndex(offered), GameMemory.Instance.SelectedCharacterIndex);
    }

    [Fact]
    public void LikeAndRatePanelsWaitForTheirCooldowns()
    {
        G.Boot();
        FreeGiftController.instance.SetTimerToMax();
        GameMemory.Instance.RoundsLeftBeforeFacebook = 2;
        GameOver(first: true);
        Assert.False(G.Gui.gameOverLikePanel.activeSelf);
        GameOver();
        Assert.True(G.Gui.gameOverLikePanel.activeSelf);
        GameOver();
        Assert.False(G.Gui.gameOverLikePanel.activeSelf);

        G.Gui.LikeFacebookPage();
        G.Do("wait 2.5", "call GuiManager.CoinPileCollect", "wait 2");
        Assert.Equal(GameSettings.CoinsFromFacebookLike, DiscoLytics.SessionData.CoinsFacebookLike);
        GameMemory.Instance.UnlockCharacter(2);
        GameMemory.Instance.UnlockCharacter(24);
        GameOver();
        Assert.True(G.Gui.gameOverRatePanel.activeSelf);
        Assert.False(G.Gui.gameOverLikePanel.activeSelf);
        GameOver();
        Assert.False(G.Gui.gameOverRatePanel.activeSelf);
    }
}
