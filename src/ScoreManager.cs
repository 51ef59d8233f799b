/*
 * Turns the player's board row into a score, fires high-score and last-run markers, and reports
 * lane quests as the score rises. At run end, SetAndSubmitScore stores the score, updates the high
 * score and submits it to the social leaderboard. It does this only when the score agrees with the
 * player's position. ScoreToAddAsExperience hands the run's score to the caller once and then
 * clears it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
using GooglePlayGames;
using Facebook.Unity;

public class ScoreManager : MonoBehaviour {

	public static ScoreManager Instance = null;

	public int CurrentScore { get; set;	}
    /// <summary>
    /// Offset added to every computed score. It is negative during the tutorial so its rows do not
    /// count.
    /// </summary>
    public int ScoreModifier { get; set; }

    public int ScoreLastRun { get; set; }

    public HighScoreLine ActiveHighScoreLine { get; set; }
    public HighScoreLine ActiveLastRunLine { get; set; }

	private int _scoreToAddAsExperience;

	public int ScoreToAddAsExperience {

		// The value can be read only once. It returns the stored score and resets it to 0, so a
		// second read gives 0.
		get {

			int score = _scoreToAddAsExperience;
			_scoreToAddAsExperience = 0;

			return score;
		}
	}

    public void CheckScore(int currentRow) {

        if (!GameMemory.Instance.TutorialCompleted) {
            // For example, a tutorial length of 10 gives a modifier of -11.
            ScoreModifier = -GameManager.Instance.boardManager.TutorialModuleLength;
            ScoreModifier -= 1;
        }

        // Convert Mathf level index to actual, intuitive player facing level system.
        currentRow = (currentRow - 2) * -1;
        currentRow += 1; // we also dont want to start at level 0
        currentRow += ScoreModifier;

        // The score only rises. Revisiting lower rows changes nothing.
        if (currentRow > CurrentScore) {

            CurrentScore = currentRow;
            GuiManager.Instance.ScoreUpdateCurrentScore(CurrentScore, scoreBounce: true);

            // The high-score marker takes priority. The last-run marker is only checked when the
            // high-score branch is not entered.
            if (ActiveHighScoreLine != null && currentRow > GameMemory.Instance.CurrentHighScore) {
                if (!ActiveHighScoreLine.HasAlreadyFired) {
                    ActiveHighScoreLine.Fire();
                    QuestManager.Instance.ReportProgress(QuestType.BEAT_HIGHSCORE, 1);
                }
            }
            else if (ActiveLastRunLine != null && currentRow > ScoreLastRun){
                if (!ActiveLastRunLine.HasAlreadyFired) {
                    ActiveLastRunLine.Fire();
                    QuestManager.Instance.ReportProgress(QuestType.BEAT_LAST_RUN, 1);
                }
            }
                
            if (GameManager.Instance.RandomCharacterMode) {
                QuestManager.Instance.ReportProgress(QuestType.REACH_LANE_RANDOM_CHARACTER, 1);
            }
            // Reported once per call that raises the score, not per row gained.
            QuestManager.Instance.ReportProgress(QuestType.REACH_LANE, 1);
        }
    }

    public void SetAndSubmitScore() {

        ScoreLastRun = CurrentScore;

		_scoreToAddAsExperience = CurrentScore;

        // Recomputes the score from the player's z position with the same formula as CheckScore.
        // The cast truncates toward zero, so z = -7.5 gives -9.5, then -9, then 9 + 1 = 10 plus
        // the modifier.
        int ScoreFromGamePosition = (int)(GameManager.Instance.ActivePlayer.transform.localPosition.z - 2.0f) * -1 + 1 + ScoreModifier;

        // The score is accepted only when it is within 9 of the position-based value. Otherwise
        // neither the high score nor the leaderboard is updated.
        if (CurrentScore > ScoreFromGamePosition - 10 && CurrentScore < ScoreFromGamePosition + 10) {
            
            if (CurrentScore > GameMemory.Instance.CurrentHighScore) {
                GameMemory.Instance.CurrentHighScore = CurrentScore;
            }

            Social.ReportScore (CurrentScore, "YOUR_LEADERBOARD_ID", (bool success) => {

            });
        }
    }

    public void ResetScore() {

        CurrentScore = 0;
        ScoreModifier = 0;
        GuiManager.Instance.ScoreUpdateCurrentScore(CurrentScore, false);
    }

    public void ShowLeaderboard() {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }
}
