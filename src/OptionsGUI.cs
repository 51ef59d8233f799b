/*
 * Copies the saved option values from GameMemory into the toggles each time the panel is enabled,
 * and shows the developer button only when GameManager allows it. The developer group takes the
 * place of the visuals, audio and misc groups while it is open. The unlock and lock actions change
 * character ownership, reload the home scene and save. The trial-module action rewrites tutorial
 * progress and loads the game scene. Each of these then closes the options panel and the developer
 * group. The cheat handlers set GameManager flags, pass coins to the coin label or delete the save
 * file.
 */
using System.IO;
using UnityEngine;

public class OptionsGUI : MonoBehaviour
{
	public UIToggle shadows;
	public UIToggle batterySaver;
	public UIToggle extremeQuality;
	public UIToggle music;
	public UIToggle soundEffects;
	public UIToggle pushNotifications;

	public GameObject extremeQualityGameObject;
    public GameObject restorePurchasesGameObject;

	[Header("Developer")]
	public GameObject visualsGroup;
	public GameObject audioGroup;
	public GameObject miscGroup;
	public GameObject devButton;
	public GameObject devGroup;

	#region Public methods

	void OnEnable()
	{
		UpdateVisuals();
	}

	public void UpdateVisuals()
	{
		shadows.value = GameMemory.Instance.OptionsVisualsShadows;
		batterySaver.value = GameMemory.Instance.OptionsVisualsBatterySaver;

		extremeQuality.value = GameMemory.Instance.OptionsVisualsExtremeQuality;

		music.value = GameMemory.Instance.OptionsAudioMusic;
		soundEffects.value = GameMemory.Instance.OptionsAudioSoundEffects;

		pushNotifications.value = GameMemory.Instance.OptionsMiscPushNotifications;

		devButton.SetActive(GameManager.Instance.showDevMenuInOptions);

		// These two rows are hidden on every refresh, whatever the toggles hold.
		extremeQualityGameObject.SetActive(false);
        restorePurchasesGameObject.SetActive(false);
	}

	public void DeveloperOptionsOpen()
	{
		visualsGroup.SetActive(false);
		audioGroup.SetActive(false);
		miscGroup.SetActive(false);
		devGroup.SetActive(true);
	}
	/// <summary>
	/// Exact inverse of DeveloperOptionsOpen, also called by each unlock and tutorial action.
	/// </summary>
	public void DeveloperOptionsClose()
	{
		visualsGroup.SetActive(true);
		audioGroup.SetActive(true);
		miscGroup.SetActive(true);
		devGroup.SetActive(false);
	}
	#endregion

	#region Unlocks

	public void UnlockAllCharacters()
	{
		foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters)
		{
			GameMemory.Instance.UnlockAndSaveCharacter(character.id);
		}
		GameManager.Instance.LoadHomeScene();
		GameMemory.Instance.SaveGame(true, true);
		GuiManager.Instance.HideOptionsPanel();
		DeveloperOptionsClose();
	}

	public void LockAllCharacters()
	{
		GameMemory.Instance.DevLockAllCharacters();
		GameManager.Instance.LoadHomeScene();
		GameMemory.Instance.SaveGame(true, true);
		GuiManager.Instance.HideOptionsPanel();
		DeveloperOptionsClose();
	}

	public void ForceStartTrialModules()
	{
		// Every event is reset, then exactly these five are marked complete before the game scene
		// loads.
		TutorialProgress.IsInDevMode = true;
		TutorialProgress.TutorialInProgress = true;
		TutorialProgress.ResetAllEvents();
		TutorialProgress.MarkEventAsCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED);
		TutorialProgress.MarkEventAsCompleted(TutorialState.FREE_GIFT_TAKEN);
		TutorialProgress.MarkEventAsCompleted(TutorialState.CHARACTER_UNLOCKED);
		TutorialProgress.MarkEventAsCompleted(TutorialState.HOUSE_ENTERED);
		TutorialProgress.MarkEventAsCompleted(TutorialState.CLOSET_VISITED);
		GameManager.Instance.LoadGameScene();
		GuiManager.Instance.HideOptionsPanel();
		DeveloperOptionsClose();
	}
	#endregion


	#region Cheats
	public void GodMode(bool toggle)
	{
		GameManager.Instance.godMode = toggle;
	}

	public void DiscoConsoleShow(bool toggle)
	{
		GameManager.Instance.enableDiscoConsoleLogging = toggle;

		// Turning logging off also clears the console; turning it on writes one line.
		if(!toggle)
			DiscoConsole.Instance.ClearLog();
		else
			DiscoConsole.Instance.Log("Enabled", DiscoConsole.DiscoLogType.Normal);
	}

	public void GiveGold()
	{
		SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.coinPickUp);
		// Plays the coin sound, passes 100 to the coin label update and saves at once.
		GuiManager.Instance.CoinLabelUpdate(100);
		GameMemory.Instance.SaveGame(true,true);
	}

	public void DeleteSaveGame()
	{
		SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.playerDeath);
		// Only removes the save file under the persistent data path; in-memory state is left as it
		// is.
		File.Delete(Application.persistentDataPath + "/disco.flip");
	}
	#endregion
}
