/*
 * Checks tutorial flow through the Game harness: a fresh boot walks to the board, dies three times
 * and hops until the save records completion, while a forced trial run that falls behind reloads
 * the house with its closet button intact.
 */
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Counts OnBeat subscribers named StandBobbing, so duplicate subscriptions left by respawns
    /// show as more than one.
    /// </summary>
    static int Bobbing() => GameManager.OnBeat.GetInvocationList().Count(d => d.Method.Name == "StandBobbing");

    [Fact]
    public void TutorialBoardIsReachedFromTheHouseSurvivesDeathsWithOneBobPerBeatAndCompletes()
    {
        Game.Boot(played: false);
        Assert.Equal((int)SceneIndex.Home, SceneManager.GetActiveScene().buildIndex);
        Game.ToBoard();
        Assert.Equal((int)SceneIndex.Board, SceneManager.GetActiveScene().buildIndex);
        Assert.True(TutorialProgress.TutorialInProgress);

        // Three times: up to the enemy's row and into its loop; the tutorial puts the player back.
        for (int death = 0; death < 3; death++)
        {
            while (Game.Player.transform.position.z > -22) Game.Hop();
            Game.Do("key RightArrow", "wait 5");
            Assert.Equal("Enemy", Game.Player.DeathSource);
            // Each respawn must return the player to z -21, so the next pass hops from there.
            Assert.Equal(-21f, Game.Player.transform.position.z);
        }
        Assert.Equal(1, Bobbing());
        Assert.False(Game.Save.tutorialCompleted);

        // Capped at 20 hops so a stalled tutorial fails the assertion instead of looping forever.
        for (int i = 0; i < 20 && !Game.Save.tutorialCompleted; i++) Game.Hop();
        Assert.True(Game.Save.tutorialCompleted);
        Assert.True(GameMemory.Instance.TutorialCompleted);
    }

    [Fact]
    public void TheHouseEnteredPastTheClosetStageKeepsItsClosetButton()
    {
        Game.Boot();
        Game.Options.ForceStartTrialModules();
        Game.Do("wait 1");
        Game.Hop();
        Game.FallBehind();
        Game.Do("call GuiManager.GameOverLoadHouse", "wait 1");
        Assert.True(TutorialProgress.TutorialInProgress);
        HouseInteriorManager house = UnityEngine.Object.FindObjectOfType<HouseInteriorManager>();
        // A unit scale means the closet button is still shown.
        Assert.Equal(UnityEngine.Vector3.one, house.buttonCloset.button.transform.localScale);
    }
}
