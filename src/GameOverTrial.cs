/*
 * Runs the game-over panel that offers a character trial or continues one already running. Setup
 * calls Prepare first, which hides the buttons, speech bubble and clock and removes any old model.
 * It then branches on GameManager.CharacterTrialMode. Outside trial mode it picks a random unowned
 * character, shows the play button and sets the bonus text. In trial mode it keeps CharacterToTry
 * from an earlier Setup, shows the buy button and animates a clock of tries left. Both paths spawn
 * the model, tween in the panel and grow the model and highlight from zero scale.
 */
using UnityEngine;

public class GameOverTrial : MonoBehaviour
{
	public Transform characterSpawnPoint;

	public GameObject trialPanel;
	public GameObject bonusPanel;
	public GameObject speechBubble;
	public GameObject backgroundHighlight;
	public GameObject clockObject;
	public GameObject buttonPlay;
	public GameObject buttonBuy;

	public UILabel speechBubbleLabel;
	public UILabel speechBubbleLabelShadow;
	public UILabel bonusLabel;
	public UILabel bonusLabelShadow;
	public UILabel clockLabel;

	/// <summary>
	/// Assigned only in the non-trial branch of Setup, so the trial-mode branch and both purchase
	/// handlers read whatever an earlier call on this component left here.
	/// </summary>
	public CharacterSheet CharacterToTry { get; private set; }


	#region Public methods

	public void Setup()
	{
		Prepare();
		if (!GameManager.Instance.CharacterTrialMode)
		{
			CharacterToTry = GameManager.Instance.characterCollection.FetchRandomUnownedCharacter();
			buttonPlay.SetActive(true);
			SpeechBubbleLabelText(I2.Loc.ScriptLocalization.Get("GameOver/TrialTryMe"));
			BonusLabelText(I2.Loc.ScriptLocalization.Get("GameOver/TrialBonus") + " " + GameSettings.CoinsFromTrialCharBuy);
		}
		else
		{
			// In trial mode the bonus panel slides in 0.2 s later than the trial panel tween
			// below, so the two arrive one after the other.
			GuiManager.Instance.TweenInGameOverPanels(bonusPanel, -87.5f, GuiManager.Instance.gameOverDelay + 0.2f);
			buttonBuy.SetActive(true);
			AnimateClock();

			// With one try left the speech bubble warns of the last chance; otherwise the bubble
			// stays hidden, because Prepare turned it off.
			if (GameManager.Instance.CharacterTrialTries == 1)
			{
				SpeechBubbleLabelText(I2.Loc.ScriptLocalization.Get("GameOver/TrialLastChance"));
			}
		}

		// The model becomes a child of the spawn point, is moved to layer 8 through its whole
		// hierarchy and has its particles switched off.
		NGUITools.AddChild(characterSpawnPoint.gameObject, CharacterToTry.playerPrefab);
		DiscoHelper.ChangeLayersRecursively(characterSpawnPoint, 8);
		DiscoHelper.TurnOffParticlesRuntime(characterSpawnPoint.gameObject);

		GuiManager.Instance.TweenInGameOverPanels(trialPanel, -47.5f, GuiManager.Instance.gameOverDelay);

		// Both start at zero scale so the tweens can grow them; the highlight tween starts when
		// the model tween starts, after gameOverDelay + 0.25 s.
		characterSpawnPoint.gameObject.transform.localScale = Vector3.zero;
		backgroundHighlight.transform.localScale = Vector3.zero;

		LeanTween.scale(characterSpawnPoint.gameObject, new Vector3(100.0f, 100.0f, 100.0f), 0.25f).setDelay(GuiManager.Instance.gameOverDelay + 0.25f).setEase(LeanTweenType.easeOutQuad).setOnStart(() => {
			LeanTween.scale(backgroundHighlight, new Vector3(4.0f, 4.0f, 4.0f), 0.25f).setEase(LeanTweenType.easeOutQuad);
		});
	}

	/// <summary>
	/// Undoes anything a previous Setup showed. The clock is parked at local x 300 so AnimateClock
	/// can slide it to 150, and its label is shrunk to zero for a later pop.
	/// </summary>
	void Prepare()
	{
		buttonPlay.SetActive(false);
		buttonBuy.SetActive(false);
		speechBubble.SetActive(false);
		clockObject.SetActive(false);
		clockObject.transform.localPosition = new Vector3(300.0f, clockObject.transform.localPosition.y, 0.0f);
		clockLabel.transform.localScale = Vector3.zero;
		foreach (Transform item in characterSpawnPoint)
		{
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Destroys the spawned model and hides both panels that Setup tweened in.
	/// </summary>
	public void CleanUp()
	{
		foreach (Transform item in characterSpawnPoint)
		{
			Destroy(item.gameObject);
		}
		trialPanel.SetActive(false);
		bonusPanel.SetActive(false);
	}

	#endregion


	#region Private methods

	/// <summary>
	/// Writes the text to the label and its shadow, then pops the bubble. It stays at zero scale
	/// for 1 s, jumps to scale 1 through setFrom and springs down to 0.55 over 0.7 s.
	/// </summary>
	void SpeechBubbleLabelText(string text)
	{
		speechBubble.SetActive(true);
		speechBubbleLabel.text = text;
		speechBubbleLabelShadow.text = text;
		speechBubble.transform.localScale = Vector3.zero;
		LeanTween.scale(speechBubble, new Vector3(0.55f, 0.55f, 0.55f), 0.7f).setEase(LeanTweenType.easeOutElastic).setDelay(1.0f).setFrom(new Vector3(1f, 1f, 1f));
	}

	void BonusLabelText(string text)
	{
		bonusLabel.text = text;
		bonusLabelShadow.text = text;
	}

	/// <summary>
	/// Slides the clock in after 1 s and activates it only when the move starts. On arrival the
	/// label shows the tries left after this one, e.g. CharacterTrialTries 3 shows "2" and 1 shows
	/// "!". It then pops in from the zero scale that Prepare set.
	/// </summary>
	void AnimateClock()
	{
		LeanTween.moveLocalX(clockObject, 150.0f, 0.3f).setDelay(1.0f).setEase(LeanTweenType.easeInQuad).setOnStart(() => {
			clockObject.SetActive(true);
		}).setOnComplete(() => {
			clockLabel.text = (GameManager.Instance.CharacterTrialTries == 1) ? "!" : "" + (GameManager.Instance.CharacterTrialTries - 1);
			LeanTween.scale(clockLabel.gameObject, new Vector3(0.8156778f, 0.8156778f, 0.8156778f), 0.7f).setEase(LeanTweenType.easeOutElastic).setDelay(0.3f);
		});
	}

	#endregion


	#region Events

	public void StartCharacterTrial()
	{
		// The analytics flag is set before the game manager switches into trial mode.
		DiscoLytics.GameOverData.TrialTaken = true;
		GameManager.Instance.EnableCharacterTrial();
	}

	public void CharacterTrialBuy()
	{
		// With purchasing disabled the character unlocks at once; otherwise a store purchase
		// starts with UnlockCharacter as its completion callback.
		if(GameManager.Instance.disablePurchasing)
			GuiManager.Instance.UnlockCharacter(CharacterToTry.id);
		else
			IAPManager.Instance.InitiatePurchase(CharacterToTry.productID, GuiManager.Instance.UnlockCharacter);
	}

	public void CharacterTrialBought()
	{
		GameManager.Instance.LoadGameScene();
	}

	#endregion
}
