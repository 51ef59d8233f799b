using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests
{
    static int Bobbing() => GameManager.OnBeat.GetInvocationList().Count(d => d.Method.Name == "StandBobbing");

    [Fact]
    public void TutorialBoardIsReachedFromTheHouseSurvivesDeathsWithOneBobPerBeatAndCompletes()
    {
        G.Boot(played: false);
        Assert.Equal((int)SceneIndex.Home, SceneManager.GetActiveScene().buildIndex);
        G.ToBoard();
        Assert.Equal((int)SceneIndex.Board, SceneManager.GetActiveScene().buildIndex);
        Assert.True(TutorialProgress.TutorialInProgress);

        // Three times: up to the enemy's row and into its loop; the tutorial puts the player back.
        for (int death = 0; death < 3; death++)
        {
            while (G.Player.transform.position.z > -22) G.Hop();
            G.Do("key RightArrow", "wait 5");
            Assert.Equal("Enemy", G.Player.DeathSource);
            Assert.Equal(-21f, G.Player.transform.position.z);
        }
        Assert.Equal(1, Bobbing());
        Assert.False(G.Save.tutorialCompleted);

        for (int i = 0; i < 20 && !G.Save.tutorialCompleted; i++) G.Hop();
        Assert.True(G.Save.tutorialCompleted);
        Assert.True(GameMemory.Instance.TutorialCompleted);
    }

    [Fact]
    public void TheHouseEnteredPastTheClosetStageKeepsItsClosetButton()
    {
        G.Boot();
        G.Options.ForceStartTrialModules();
        G.Do("wait 1");
        G.Hop();
        G.FallBehind();
        G.Do("call GuiManager.GameOverLoadHouse", "wait 1");
        Assert.True(TutorialProgress.TutorialInProgress);
        HouseInteriorManager house = UnityEngine.Object.FindObjectOfType<HouseInteriorManager>();
        Assert.Equal(UnityEngine.Vector3.one, house.buttonCloset.button.transform.localScale);
    }
}
