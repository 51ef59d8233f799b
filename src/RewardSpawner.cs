/*
 * Runs the character reward screen. Normally this is a pick-a-ball phase: physics balls bounce
 * until one is tapped. For a quest reward, the character is revealed at once. Until a ball is
 * chosen, balls that enter the despawner trigger are relaunched through ResetBall; after that they
 * are hidden instead. The chosen ball tweens to the centre and sets openBall when it arrives, and
 * a second tap calls PickBall. PickBall hides the balls, flashes the screen and runs GiveReward,
 * which saves the character and shows either Play or Sell. Both buttons go through CleanUp, which
 * restores the ambient lighting saved in OnEnable and clears the selection flags.
 */
using UnityEngine;

public class RewardSpawner : MonoBehaviour 
{
	[Header("Pick a Ball")]
	public GameObject[] bouncingBalls;
	public Material screenFlash;
	[HideInInspector]
	public bool ballIsChosen = false;
	[HideInInspector]
	public bool openBall = false;
	GameObject chosenBallObject;
	public Light directionalLight;

	[Header("Post Open")]
	public Transform characterModelSpawnPoint;
	public GameObject confettiHolder;
	public GameObject labelYouFoundHolder;
	public GameObject labelNameHolder;
	public GameObject buttonPlay;
	public GameObject buttonSell;
	public GameObject duplicateLabelObject;
	public GameObject rareLabelObject;
	public UILabel labelName;
	public UILabel labelNameShadow;
	public UILabel labelSellAmount;
	public UILabel labelSellAmountShadow;
	/// <summary>
	/// Must be set before the object is enabled, because OnEnable reads it to skip the balls and
	/// reveal the reward at once. CleanUp sets it back to false.
	/// </summary>
	public bool IsQuestRewardCharacter {get;set;}
	CharacterSheet rewardSheet;

	/// <summary>
	/// These hold the scene's ambient settings from OnEnable. Only CleanUp restores them; OnDisable
	/// does not.
	/// </summary>
	Color ambientLightingSaved;
	float ambientIntensitySaved;
	/// <summary>
	/// Launch ranges used by ApplyForce. The force y component is always between 250 and 350, so
	/// every launch has a positive y push.
	/// </summary>
	float forceMinimumX = -30;
	float forceMaximumX = 30;
	float forceMinimumY = 250;
	float forceMaximumY = 350;
	float torqueMinimumX = 1000;
	float torqueMaximumX = 20000;
	float torqueMinimumY = 1000;
	float torqueMaximumY = 20000;

	void OnEnable()
	{
		ambientLightingSaved = RenderSettings.ambientLight;
		ambientIntensitySaved = RenderSettings.ambientIntensity;
		RenderSettings.ambientLight = new Color(0.45f, 0.45f, 0.45f);
		RenderSettings.ambientIntensity = 1.0f;
		directionalLight.enabled = true;
		
		if (!IsQuestRewardCharacter)
		{
			SoundManager.Instance.PlayDiscoSphereMusic(true);
			for (int x = 0; x < bouncingBalls.Length; x++)
			{
				bouncingBalls[x].GetComponent<Rigidbody>().isKinematic = false;
				bouncingBalls[x].SetActive(true);
			}
			
			if (TutorialProgress.TutorialInProgress)
				GuiManager.Instance.tutorialGUI.ActivateTutorialHandTap(Vector3.zero, 0.25f);
		}
		else
		{
			GiveReward();
		}
	}

	void OnDisable()
	{
		foreach(Transform child in characterModelSpawnPoint)
		{
			NGUITools.Destroy(child);
		}
		labelYouFoundHolder.SetActive(false);
		labelNameHolder.SetActive(false);
		confettiHolder.SetActive(false);
		buttonPlay.SetActive(false);
		buttonSell.SetActive(false);
		duplicateLabelObject.SetActive(false);
	}

	void ApplyForce(GameObject ball)
	{
		ball.GetComponent<Rigidbody>().isKinematic = false;
		ball.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(forceMinimumX,forceMaximumX), Random.Range(forceMinimumY,forceMaximumY),0));
		// This constructor takes only two arguments, so the torque's z component is 0.
		ball.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(torqueMinimumX,torqueMaximumX), Random.Range(torqueMinimumY,torqueMaximumY)));
	}
	
	public void ResetBall(GameObject ballToReset)
	{
		if (!ballIsChosen)
		{
			// Random.Range with int arguments excludes its maximum, so x falls in -140..109. The y
			// position is fixed at -442 and the current z is kept. ApplyForce then makes the body
			// non-kinematic again.
			ballToReset.GetComponent<Rigidbody>().isKinematic = true;
			ballToReset.transform.localPosition = new Vector3(Random.Range(-140,110), -442, ballToReset.transform.localPosition.z);
			ApplyForce(ballToReset);
		}
		else
		{
			ballToReset.SetActive(false);
		}
	}
	
	public void StopBouncing(GameObject touchedBall)
	{
		// Making the body kinematic keeps physics from moving the ball while the tweens carry it.
		touchedBall.GetComponent<Rigidbody>().isKinematic = true;
		chosenBallObject = touchedBall;
		TweenToCenter(touchedBall);
	}
	
	void TweenToCenter(GameObject touchedBall)
	{
		SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.discoSphereSelect);
		
		// The move and rotate tweens run at the same time. The 0.2 s rotation enables the ball's
		// TweenScale, and the ball becomes openable only after the 0.75 s move finishes.
		LeanTween.moveLocal(touchedBall, Vector3.zero, 0.75f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
			openBall = true;
		});
		
		LeanTween.rotate(touchedBall, new Vector3(-70, 0, 0), 0.2f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
			chosenBallObject.GetComponent<TweenScale>().enabled = true;
		});
	}
	
	/// <summary>
	/// RewardDiscoBall calls this only while openBall is true.
	/// </summary>
	public void PickBall()
	{
		ResetAllBallPositions();
		ScreenFlash();
		GiveReward();
		
		if (TutorialProgress.TutorialInProgress)
			GuiManager.Instance.tutorialGUI.DeactivateTutorialHandTap();
	}
	
	void ResetAllBallPositions()
	{
		for (int x = 0; x < bouncingBalls.Length; x++)
		{
			bouncingBalls[x].GetComponent<Rigidbody>().isKinematic = true;
			// Parks each ball at a staggered spot before hiding it. For example, ball 2 goes to
			// (600, -300, -40).
			bouncingBalls[x].transform.localPosition = new Vector3(600, -700 + (200 * x), -320 + (x * 140));
			bouncingBalls[x].SetActive(false);
		}
	}
	
	void ScreenFlash()
	{
		SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.discoSphereOpen);
		
		// Fades the flash material's alpha from 1 to 0 over one second.
		LeanTween.value(1.0f, 0.0f, 1.0f).setEase(LeanTweenType.easeInQuad).setOnUpdate( (float value) => {
			screenFlash.color = new Color(1, 1, 1,  value);
		});
	}
	
	void GiveReward()
	{
		bool isNew = false;

		// Give character
		if (TutorialProgress.TutorialInProgress && !TutorialProgress.IsEventCompleted(TutorialState.CHARACTER_UNLOCKED))
		{
			rewardSheet = GameSettings.TutorialCharacterUnlock;
		}
		else if (IsQuestRewardCharacter)
		{
			// Quest rewards count as new even if the character is already owned, so they always
			// get Play rather than Sell.
			isNew = true;
			rewardSheet = QuestManager.Instance.GetCharacterSheet(GameMemory.Instance.QuestLevel);
		}
		else
		{
			rewardSheet = GameManager.Instance.characterCollection.FetchRandomRewardCharacter();
		}
		
		// Send to memory
		if (!GameMemory.Instance.CharacterIsOwned(rewardSheet.id))
		{
			isNew = true;
			GameMemory.Instance.UnlockAndSaveCharacter(rewardSheet.id);
		}
		else
		{
			GameMemory.Instance.SaveGame(true,true);
		}

		// Scale in
		NGUITools.AddChild(characterModelSpawnPoint.gameObject, rewardSheet.playerPrefab);
		DiscoHelper.ChangeLayersRecursively(characterModelSpawnPoint, 8);
		DiscoHelper.TurnOffParticlesRuntime(characterModelSpawnPoint.gameObject);
		SoundManager.Instance.PlayHouseMusic(true);
		characterModelSpawnPoint.localScale = Vector3.zero;
		LeanTween.scale(characterModelSpawnPoint.gameObject, new Vector3(160, 160, 160), 0.8f).setDelay(0.1f).setEase(LeanTweenType.easeOutBounce);
		// The rare label is switched on here but hidden only in CleanUp, not in OnDisable.
		LeanTween.delayedCall(0.2f, () => { labelYouFoundHolder.SetActive(true); if (rewardSheet.showAsRare) rareLabelObject.SetActive(true); });
	
		labelNameHolder.SetActive(true);
		labelName.text = rewardSheet.characterName;
		labelNameShadow.text = rewardSheet.characterName;

		if (isNew)
		{
			confettiHolder.SetActive(true);
			buttonPlay.SetActive(true);
		}
		else
		{
			buttonSell.SetActive(true);
			duplicateLabelObject.SetActive(true);
			labelSellAmount.text = GameSettings.CoinsFromDuplicateCharacter.ToString();
			labelSellAmountShadow.text = GameSettings.CoinsFromDuplicateCharacter.ToString();
		}
	}

	/// <summary>
	/// Stores the character and its selected index before CleanUp deactivates this object. It then
	/// loads the game scene last.
	/// </summary>
	public void ButtonSelectAndPlay()
	{
		GameManager.Instance.LeaveGameOver();
		GameManager.Instance.worldInfo.CurrentCharacter = rewardSheet;
		GameMemory.Instance.SelectedCharacterIndex = DiscoHelper.GetCharacterIndex(rewardSheet);
		
		CleanUp();
		
		GameManager.Instance.UpdateWorldInfoOnLoad = true;

		// Detect if this is the "New Tutorial" - The tutorial step you get a new character
		if (TutorialProgress.TutorialInProgress && !TutorialProgress.IsEventCompleted(TutorialState.CHARACTER_UNLOCKED))
		{
			TutorialProgress.MarkEventAsCompleted(TutorialState.CHARACTER_UNLOCKED);
			DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_11_CHARACTER_UNLOCKED);
		}

		GameManager.Instance.LoadGameScene();
	}

	/// <summary>
	/// Closes the screen and opens the free gift spawner for a duplicate character.
	/// </summary>
	public void ButtonSell()
	{
		CleanUp();
		GuiManager.Instance.freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.DublicateCharacter);
		GuiManager.Instance.CoinPanelToggle(true);
	}
	
	void CleanUp()
	{
		// chosenBallObject is set only in the pick-a-ball path, so quest rewards skip the ball
		// reset.
		if (!IsQuestRewardCharacter)
		{
			ballIsChosen = false;
			openBall = false;
			chosenBallObject.transform.localScale = new Vector3(100, 100, 100);
			chosenBallObject.GetComponent<TweenScale>().enabled = false;
		}

		RenderSettings.ambientLight = ambientLightingSaved;
		RenderSettings.ambientIntensity = ambientIntensitySaved;
		
		GuiManager.Instance.CoinPanelToggle(true);
		GameManager.Instance.ActiveCamera.ToggleMainCameraRendering(true);
		rareLabelObject.SetActive(false);
		// Deactivating runs OnDisable, which destroys the spawned model and hides the labels. The
		// quest flag is cleared after that, so the next enable defaults to pick-a-ball.
		this.gameObject.SetActive(false);
		
		IsQuestRewardCharacter = false;
	}
}
