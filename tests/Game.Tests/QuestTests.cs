/*
 * Checks the quest panel's text, progress reported to QuestManager, and the rank rise after three
 * quests are done, including the reward character for finishing rank ten.
 */
using Xunit;

public class QuestTests
{
    [Fact]
    public void QuestPanelShowsThreeLocalizedQuestsAndFinishingThemRanksUp()
    {
        Game.Boot();
        Game.ToBoard();
        string screen = Game.Do("show");
        Assert.Contains("questLabel1: Reach lane 3", screen);
        Assert.Contains("questLabel2: Reach lane 5", screen);
        Assert.Contains("questLabel3: Own 1 characters", screen);
        Assert.Equal(1, GameMemory.Instance.QuestLevel);

        // Five hops reach lane 5 and finish both lane quests, and the third is already met with
        // one character owned. The rank goes to 2 and all three flags reset.
        Game.Hop(5);
        Assert.Equal(2, GameMemory.Instance.QuestLevel);
        Assert.Equal(2, Game.Save.questLevel);
        Assert.False(Game.Save.questStateA || Game.Save.questStateB || Game.Save.questStateC);
        Assert.Contains("RANK UP!", Game.Do("show"));
    }

    [Fact]
    public void ProgressReportedBeforeTheQuestManagerStartsCounts()
    {
        Game.Boot();
        QuestManager.Instance = null;
        // A fresh QuestManager that has not yet started still records the lane progress.
        new UnityEngine.GameObject("QuestManager").AddComponent<QuestManager>().ReportProgress(QuestType.REACH_LANE, 3);
        Assert.True(GameMemory.Instance.QuestStateA);
    }

    /// <summary>
    /// Calls Setup, reports progress for three quest types and returns DoShowQuestRewardCharacter;
    /// the test relies on each call finishing one rank.
    /// </summary>
    static bool FinishRank()
    {
        QuestManager quests = QuestManager.Instance;
        quests.Setup();
        quests.ReportProgress(QuestType.BEAT_LAST_RUN, 1);
        quests.ReportProgress(QuestType.ARROWS_HIT, 3);
        quests.ReportProgress(QuestType.REACH_LANE, 25);
        return quests.DoShowQuestRewardCharacter();
    }

    [Fact]
    public void FinishingRankTenUnlocksItsRewardAndOpensTheRewardPanelButRankNineDoesNot()
    {
        Game.Boot();
        int reward = GameManager.Instance.questConfig.rewardChar10.id;
        GameMemory.Instance.QuestLevel = 9;
        Game.ToBoard();

        // Finishing rank 9 only moves to 10; the reward comes with finishing rank 10.
        Assert.False(FinishRank());
        Assert.Equal(10, GameMemory.Instance.QuestLevel);
        Assert.False(GameMemory.Instance.CharacterIsOwned(reward));

        Assert.True(FinishRank());
        Assert.Equal(11, GameMemory.Instance.QuestLevel);
        Assert.True(GameMemory.Instance.CharacterIsOwned(reward));

        Game.Hop();
        Game.FallBehind();
        Assert.True(Game.Gui.gameOverQuestPanel.activeSelf);
    }
}
