/*
 * Shows the current character's experience bar on the game-over screen and animates the experience
 * gained this run. StartExperienceBar resets the flags, spawns the model and calls
 * ExperienceBarSetup. That method rebuilds the experience before the run, finds the level and
 * places the bar where it started. FillExperienceBar then schedules XpResultPop, which flies the
 * score into the bar and starts ExperienceBarFill. BarCounter runs on each tween update, moving
 * the width and label and handling one level-up. xpHasBeenCalculated stops the run's experience
 * being subtracted again until ResetBar clears it.
 */
using System;
using UnityEngine;

public class GameOverXpBar : MonoBehaviour
{
	public CharacterLevels characterLevels;
	public Transform characterSpawnPoint;

	/// <summary>
	/// Bar widths for empty and full; widths in between are scaled linearly by
	/// CalculateExperienceBarFill.
	/// </summary>
	public int experienceBarStartWidth;
	public int experienceBarEndWidth;

	public UISprite experienceBar;
	public UILabel levelLabel;
	public UILabel levelLabelShadow;
	public UILabel progressLabel;
	public UILabel progressLabelShadow;

	public GameObject levelAmountParent;
	public GameObject levelUpFlash;

	/// <summary>
	/// A 1-based level set by CalculateLevel; BarCounter recalculates it from saved experience, and
	/// TriggerLevelUpReward then reads it.
	/// </summary>
	int startLevel;
	int experienceAddedThisRun;
	int experienceBefore;

	/// <summary>
	/// Measured within the current level, not as total experience: from and to are XP into the
	/// level, and max is the XP span of that level.
	/// </summary>
	int barFillFrom;
	int barFillTo;
	int barFillMax;

	string progressStringToShow;
	string levelStringToShow;

	bool levelUpHasOccured;
	bool characterIsMaxLevel;

	bool xpHasBeenCalculated;
	float barFillTime;
	public float xpPopDelay;
	public float xpPopTime;

	/// <summary>
	/// Invoked by ExperienceBarSetup when this run's gain fills the current level.
	/// </summary>
	public Action OnLevelUp;

    // Reward design
    public GameObject rewardParent;
    public GameObject rewardContent;
    public UILabel rewardLabel;
    public UILabel rewardLabelShadow;

    #region Public methods

    public void StartExperienceBar()
	{
        rewardParent.transform.localScale = Vector3.zero;

        levelUpHasOccured = false;
        characterIsMaxLevel = false;
        startLevel = 0;

		if(GameMemory.Instance.CheckIfCharacterIsMaxLevel(GameManager.Instance.worldInfo.CurrentCharacter.id))
		{
			characterIsMaxLevel = true;
		}

		PlaceCharacterModel();
		ExperienceBarSetup();
	}

	public void ResetBar()
	{
		xpHasBeenCalculated = false;
	}

	public void FillExperienceBar()
	{
		if(!xpHasBeenCalculated && !characterIsMaxLevel)
		{
			LeanTween.delayedCall(xpPopDelay, XpResultPop);
		}
	}

	#endregion

	#region Private methods

	void PlaceCharacterModel()
	{
		foreach (Transform item in characterSpawnPoint)
		{
			Destroy(item.gameObject);
		}
		NGUITools.AddChild(characterSpawnPoint.gameObject, GameManager.Instance.worldInfo.CurrentCharacter.playerPrefab);
		DiscoHelper.ChangeLayersRecursively(characterSpawnPoint, 10);
		DiscoHelper.TurnOffParticlesRuntime(characterSpawnPoint.gameObject);
	}

	void ExperienceBarSetup()
	{
		experienceAddedThisRun = GameManager.Instance.scoreManager.ScoreToAddAsExperience;

		if(!characterIsMaxLevel)
		{
			// Saved experience already includes this run, so on the first pass subtracting the
			// run's gain recovers the value from before the run. Once XpResultPop has run, the
			// saved total is used as it is.
			if(!xpHasBeenCalculated)
			{
				experienceBefore = GameMemory.Instance.CharacterExperienceGet(GameManager.Instance.worldInfo.CurrentCharacter.id) - experienceAddedThisRun;
			}
			else
			{
				experienceBefore = GameMemory.Instance.CharacterExperienceGet(GameManager.Instance.worldInfo.CurrentCharacter.id);
			}

			// Check what level is being fetched
			CalculateLevel(experienceBefore);

			// Calculate bar values
			if(startLevel == 1)
			{
				// Level 1 has no lower threshold, so raw XP is the progress, e.g. 40 against a
				// threshold of 100 shows 40/100.
				barFillFrom = experienceBefore;

				barFillTo = barFillFrom + experienceAddedThisRun;
				barFillMax = characterLevels.levels[startLevel - 1].totalExperienceNeeded;

				progressStringToShow = experienceBefore + "/" + characterLevels.levels[startLevel - 1].totalExperienceNeeded;
			}
			else
			{
				// Higher levels subtract the previous threshold: with thresholds 100 and 250, 180
				// XP gives 80 of a span of 150.
				barFillFrom = experienceBefore - characterLevels.levels[startLevel - 2].totalExperienceNeeded;

				barFillTo = barFillFrom + experienceAddedThisRun;
				barFillMax = characterLevels.levels[startLevel - 1].totalExperienceNeeded - characterLevels.levels[startLevel - 2].totalExperienceNeeded;

				progressStringToShow = (experienceBefore - characterLevels.levels[startLevel - 2].totalExperienceNeeded) + "/" + (characterLevels.levels[startLevel - 1].totalExperienceNeeded - characterLevels.levels[startLevel - 2].totalExperienceNeeded);
			}

			// Ensure the value doesn't exceed what is needed
			if(barFillTo > barFillMax)
			{
				barFillTo = barFillMax;
			}

			// Reaching the span means this run levels up, so listeners are told now; otherwise the
			// reward for the next level is previewed.
			if(barFillTo >= barFillMax)
			{
				if(OnLevelUp != null)
					OnLevelUp();
			}
			else
			{
				ShowNextLevelUpRewardSign();
			}

			// Set appropriate label values
			levelStringToShow = startLevel.ToString();

			// Calculate the start width
			experienceBar.width = CalculateExperienceBarFill(barFillFrom, barFillMax);
		}
		else
		{
			// At max level startLevel is length + 1, so levels[startLevel - 2] is the last
			// threshold; the label shows it over itself and the bar is drawn full.
			CalculateLevel(GameMemory.Instance.CharacterExperienceGet(GameManager.Instance.worldInfo.CurrentCharacter.id));
			progressStringToShow = characterLevels.levels[startLevel - 2].totalExperienceNeeded + "/" + characterLevels.levels[startLevel - 2].totalExperienceNeeded;
			levelStringToShow = I2.Loc.ScriptLocalization.Get("GameOver/Max");
			experienceBar.width = experienceBarEndWidth;
		}

		// Set label values
		progressLabel.text = progressStringToShow;
		progressLabelShadow.text = progressStringToShow;
		levelLabel.text = levelStringToShow;
		levelLabelShadow.text = levelStringToShow;
	}

	/// <summary>
	/// Counts how many thresholds the value meets and stops at the first one it misses. Example
	/// with thresholds 100, 250, 450: 0 gives 1, 120 gives 2 and 500 gives 4, which is length + 1.
	/// </summary>
	void CalculateLevel(int calculateFrom)
	{
		startLevel = 1;
		for (int i = 0; i < characterLevels.levels.Length; i++)
		{
			if(calculateFrom >= characterLevels.levels[i].totalExperienceNeeded)
			{
				startLevel++;
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Sets xpHasBeenCalculated first so a later setup reads saved XP as it is. The score popup is
	/// reset to full size at a fixed spot, then moves to the progress label while shrinking over
	/// xpPopTime. The panel dips to 0.9 and back, and the bar fill starts 0.1 s before the popup
	/// lands.
	/// </summary>
	void XpResultPop()
	{
		xpHasBeenCalculated = true;
		GuiManager.Instance.xpResultParent.SetActive(true);
		GuiManager.Instance.xpResultParent.transform.localScale = Vector3.one;
		GuiManager.Instance.xpResultParent.transform.localPosition = new Vector3(9f, -30f, 0f);

		GuiManager.Instance.xpResultLabel.text = string.Empty + GameManager.Instance.scoreManager.CurrentScore;
		GuiManager.Instance.xpResultLabelShadow.text = string.Empty + GameManager.Instance.scoreManager.CurrentScore;

		LeanTween.move(GuiManager.Instance.xpResultParent, progressLabel.transform.position, xpPopTime).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.scale(GuiManager.Instance.xpResultParent, Vector3.zero, xpPopTime).setEase(LeanTweenType.easeInOutQuad)
			.setOnStart(() => {
				GuiManager.Instance.ScoreBouncePanel(1.3f);
			}).setOnComplete(() => {
				GuiManager.Instance.xpResultParent.SetActive(false);
			});

		LeanTween.scale(gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.05f).setDelay(xpPopTime - 0.1f).setOnComplete(() => {
			LeanTween.scale(gameObject, Vector3.one, 0.1f);
		});

		LeanTween.delayedCall(xpPopTime - 0.1f, () => {
			ExperienceBarFill();
		});
	}

	void ExperienceBarFill()
	{
		// No fill is run when the level is already length + 1.
		if(startLevel != characterLevels.levels.Length + 1)
		{
			// Duration is 1 s per 20 XP, limited to 0.2 to 1 s. A gain of 2 gives 0.1, raised to
			// 0.2; a gain of 60 gives 3, capped at 1.
			barFillTime = (barFillTo - barFillFrom) / 20f;

			if(barFillTime < 0.2f)
			{
				barFillTime = 0.2f;
			}
			else if(barFillTime > 1)
			{
				barFillTime = 1f;
			}

			LeanTween.value(barFillFrom, barFillTo, barFillTime).setOnUpdate((float value) => {
				BarCounter((int)value);
			});
		}
	}

	/// <summary>
	/// Called with each tweened value. Below max it updates the label, width and tick sound. On
	/// first reaching max it runs the level-up once, guarded by levelUpHasOccured.
	/// </summary>
	void BarCounter(int amount)
	{
		// Max ensurance so bar cannot exceed
		if(amount > barFillMax)
		{
			amount = barFillMax;
		}

		// The exact-max value is left to the level-up branch below; the denominators here match
		// those in ExperienceBarSetup.
		if(amount < barFillMax)
		{
			if(startLevel == 1)
			{
				progressStringToShow = amount + "/" + characterLevels.levels[startLevel - 1].totalExperienceNeeded;
			}
			else if(startLevel != characterLevels.levels.Length + 1)
			{
				progressStringToShow = amount + "/" + (characterLevels.levels[startLevel - 1].totalExperienceNeeded - characterLevels.levels[startLevel - 2].totalExperienceNeeded);
			}

			experienceBar.width = CalculateExperienceBarFill(amount, barFillMax);

			if(!levelUpHasOccured)
			{
				SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.experienceBarFillIncrement);
			}
		}

		if(!levelUpHasOccured && amount == barFillMax)
		{
			// Set one final time to ensure that it is 100%
			experienceBar.width = experienceBarEndWidth;
			progressStringToShow = amount + "/" + amount;

			levelUpHasOccured = true;

			// Saved experience already holds the new total, so recalculating gives the new level.
			// A result of length + 1 means the character just reached the cap and is tagged as max
			// level in GameMemory.
			CalculateLevel(GameMemory.Instance.CharacterExperienceGet(GameManager.Instance.worldInfo.CurrentCharacter.id));
			string nextLevel = startLevel.ToString();

			if(startLevel == characterLevels.levels.Length + 1)
			{
				characterIsMaxLevel = true;
				GameMemory.Instance.TagCharacterAsMaxLevel(GameManager.Instance.worldInfo.CurrentCharacter.id);
				nextLevel = "MAX";
			}

			levelLabel.text = nextLevel;
			levelLabelShadow.text = nextLevel;

			// Flash animation
			levelAmountParent.transform.localScale = new Vector3(4f, 4f, 1f);
			levelUpFlash.SetActive(true);
			LeanTween.scale(levelAmountParent, new Vector3(0.65f, 0.65f, 0.65f), 0.5f).setEase(LeanTweenType.easeOutQuad);
			LeanTween.scale(levelUpFlash, new Vector3(levelUpFlash.transform.localScale.x, 1.3f, levelUpFlash.transform.localScale.z), 0.1f).setEase(LeanTweenType.easeInQuad);
			LeanTween.scale(levelUpFlash, new Vector3(levelUpFlash.transform.localScale.x, 0.5f, levelUpFlash.transform.localScale.z), 0.2f).setDelay(0.2f).setEase(LeanTweenType.easeOutQuad);
			
			LeanTween.delayedCall(1.5f, TriggerLevelUpReward);

			SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.experienceLevelUp);
		}

		// Set one last time so label will get max correct
		progressLabel.text = progressStringToShow;
		progressLabelShadow.text = progressStringToShow;
	}

	void TriggerLevelUpReward()
	{
		levelUpFlash.SetActive(false);

		// startLevel is now the new level, so startLevel - 2 indexes the threshold just passed,
		// and its coinReward is granted.
		GuiManager.Instance.ShowFreeGiftLevelUp(characterLevels.levels[startLevel - 2].coinReward);
	}

	/// <summary>
	/// Maps XP linearly between the two widths, e.g. start 20, end 220 and 30 of 60 gives 20 + 100
	/// = 120.
	/// </summary>
	int CalculateExperienceBarFill(int currentXp, int targetXp)
	{
		float barFillAmount = experienceBarEndWidth - experienceBarStartWidth;
		barFillAmount *= (float)currentXp / targetXp;

		int amount = (int)barFillAmount;

		if(amount > experienceBarEndWidth)
		{
			amount = experienceBarEndWidth;
		}

		return amount + experienceBarStartWidth;
	}

	void ShowNextLevelUpRewardSign()
	{
		// Reads the reward stored at index level - 1 for the level the character is at now.
		int rewardNextLevelUp = characterLevels.levels[GameMemory.Instance.CharacterLevelGet(GameManager.Instance.worldInfo.CurrentCharacter.id)-1].coinReward;

		int offset;

		// Shifts the content by digit count: above 99 gives x 5, above 9 gives -7, otherwise -21.
		if (rewardNextLevelUp > 99) offset = 5;
		else if (rewardNextLevelUp > 9) offset = -7;
		else offset = -21;

		rewardContent.transform.localPosition = new Vector3(offset, rewardContent.transform.localPosition.y, rewardContent.transform.localPosition.z);
		rewardLabel.text = rewardNextLevelUp.ToString();
		rewardLabelShadow.text = rewardNextLevelUp.ToString();

		// Pops in after 1.3 s from the zero scale set in StartExperienceBar.
		LeanTween.scale(rewardParent, new Vector3(.55f, .55f, .55f), .7f).setEase(LeanTweenType.easeOutElastic).setDelay(1.3f);

	}
    #endregion
}
