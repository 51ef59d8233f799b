using Xunit;

public class QuestTests
{
    [Fact]
    public void QuestPanelShowsThreeLocalizedQuestsAndFinishingThemRanksUp()
    {
        G.Boot();
        G.ToBoard();
        string screen = G.Do("show");
        Assert.Contains("questLabel1: Reach lane 3", screen);
        Assert.Contains("questLabel2: Reach lane 5", screen);
        Assert.Contains("questLabel3: Own 1 characters", screen);
        Assert.Equal(1, GameMemory.Instance.QuestLevel);

        G.Hop(5);
        Assert.Equal(2, GameMemory.Instance.QuestLevel);
        Assert.Equal(2, G.Save.questLevel);
        Assert.False(G.Save.questStateA || G.Save.questStateB || G.Save.questStateC);
        Assert.Contains("RANK UP!", G.Do("show"));
    }

    static string FinishRank()
    {
        G.Do("call QuestManager.Setup", "call QuestManager.ReportProgress BEAT_LAST_RUN 1",
            "call QuestManager.ReportProgress ARROWS_HIT 3", "call QuestManager.ReportProgress REACH_LANE 25");
        return G.Do("call QuestManager.DoShowQuestRewardCharacter");
    }

    [Fact]
    public void FinishingRankTenUnlocksItsRewardAndOpensTheRewardPanelButRankNineDoesNot()
    {
        G.Boot();
        int reward = GameManager.Instance.questConfig.rewardChar10.id;
        GameMemory.Instance.QuestLevel = 9;
        G.ToBoard();

        Assert.Contains("=> False", FinishRank());
        Assert.Equal(10, GameMemory.Instance.QuestLevel);
        Assert.False(GameMemory.Instance.CharacterIsOwned(reward));

        Assert.Contains("=> True", FinishRank());
        Assert.Equal(11, GameMemory.Instance.QuestLevel);
        Assert.True(GameMemory.Instance.CharacterIsOwned(reward));

        G.Hop();
        G.FallBehind();
        Assert.True(G.Gui.gameOverQuestPanel.activeSelf);
    }
}
