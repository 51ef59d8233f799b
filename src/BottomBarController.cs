using UnityEngine;

/// <summary>
/// The row of buttons under the game-over panels. It only shows and hides them; each button is
/// bound to a public method elsewhere: play to GuiManager.GameOverRestartGame, home to
/// GuiManager.GameOverLoadHouse, share to GuiManager.Share, leaderboard to
/// ScoreManager.ShowLeaderboard, options to GuiManager.ShowOptionsPanel and closet to OpenCloset.
/// </summary>
public class BottomBarController : MonoBehaviour
{
    /// <summary>
    /// The button that pulses to draw the eye; NONE pulses none.
    /// </summary>
    public enum BottomButtonType { NONE, PLAY, HOME }

    public GameObject buttonPlay;
    public GameObject buttonHome;
    public GameObject buttonShare;
    public GameObject buttonLeaderboard;
    public GameObject buttonOptions;
    public GameObject buttonCloset;

    [Header("Tutorial")]
    public GameObject tutorialDarknessPlay;
    public GameObject tutorialDarknessHome;

    private GameObject highlightedButton;
    private int highlightTweenID;

    public void Show(BottomButtonType highlight, bool showPlay, bool showHome, bool showShare, bool showLeaderboard, bool showOptions)
    {
        StopHighlight();

        gameObject.SetActive(true);
        buttonPlay.SetActive(showPlay);
        buttonHome.SetActive(showHome);
        buttonShare.SetActive(showShare);
        buttonLeaderboard.SetActive(showLeaderboard);
        buttonOptions.SetActive(showOptions);
        // The closet comes with the full bar only, and not between a trial's runs, which keep the
        // tried character.
        buttonCloset.SetActive(showPlay && showHome && !GameManager.Instance.CharacterTrialMode);
        tutorialDarknessPlay.SetActive(false);
        tutorialDarknessHome.SetActive(false);

        if (highlight == BottomButtonType.PLAY)
        {
            highlightedButton = buttonPlay;
        }
        else if (highlight == BottomButtonType.HOME)
        {
            highlightedButton = buttonHome;
        }

        if (highlightedButton != null)
        {
            highlightTweenID = LeanTween.scale(highlightedButton, new Vector3(1.15f, 1.15f, 1.15f), 0.4f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().id;
        }
    }

    /// <summary>
    /// Opens the closet over the board, centred on the selected character, as the house's closet
    /// does; with enteredFromGameScene set, closing it loads the board again with the new world.
    /// </summary>
    public void OpenCloset()
    {
        GameManager.Instance.LeaveGameOver();
        GuiManager.Instance.enteredFromGameScene = true;
        GuiManager.Instance.gameOverPanel.SetActive(false);
        GuiManager.Instance.ShowCharacerSelectPanel(true);
        GuiManager.Instance.CenterOnCurrentCharacter(GameMemory.Instance.SelectedCharacterIndex);
        GuiManager.Instance.UpdateCharactersOwnedLabel();
    }

    public void Hide()
    {
        StopHighlight();
        tutorialDarknessPlay.SetActive(false);
        tutorialDarknessHome.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Darkens the screen around the Play button, the only way on in the first tutorial game over.
    /// </summary>
    public void ShowTutorialDarknessHighlight()
    {
        tutorialDarknessPlay.SetActive(true);
    }

    public void ShowTutorialDarknessHighlightHome()
    {
        tutorialDarknessHome.SetActive(true);
    }

    private void StopHighlight()
    {
        if (highlightedButton != null)
        {
            LeanTween.cancel(highlightTweenID);
            highlightedButton.transform.localScale = Vector3.one;
            highlightedButton = null;
        }
    }
}
