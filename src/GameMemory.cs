/*
 * Keeps the player's progress in memory as a singleton and moves it to and from a JSON save held
 * in a local file and, when the player is signed in and cloud saving is enabled, in cloud storage.
 * LoadGame collects whichever copies exist; CompareAndLoad picks one by time played, optionally
 * checks its SHA-256 hash, and copies it into properties and two dictionaries keyed by character
 * id before starting the game. SaveGame does the reverse: it builds a SaveData with a fresh hash
 * and writes it to the chosen targets. Option toggles and prompt cooldowns are kept in
 * PlayerPrefs, outside the hashed save. The character dictionaries are filled during loading, so
 * LoadGame must finish before the per-character methods are used.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using I2.Loc;

public class GameMemory : MonoBehaviour
{
    //OBSERVER
    public Action OnSave;
    //----

    public static GameMemory Instance = null;

	private const string FILE_NAME = "disco.flip";
    private const string GAME_VERSION = "1.0";

    /// <summary>
    /// Character id to owned flag; saved as the parallel lists characterIds and
    /// characterUnlockState, with the flag stored as 0 or 1.
    /// </summary>
    private Dictionary<int, bool> unlockedCharacters = new Dictionary<int, bool>();

    public int CurrentGold { get; set; }
    public int CurrentHighScore { get; set; }
    public int CurrentFreeGiftTier { get; set; }
    public int FreeGiftReadyTime { get; set; }
    public int RoundsLeftBeforeTrial { get; set; }
    public int SelectedCharacterIndex { get; set; }
    /// <summary>
    /// Holds the total from the loaded save; SaveGame adds the current session's time only to the
    /// written copy and never updates this property.
    /// </summary>
    public long TimePlayedInSeconds { get; set; }
	public bool TutorialCompleted { get; set; }
    public bool CoinDoublerActivated { get; set; }
    public float FishFactor { get; set; }
    public int TotalAppStarts { get; set; }

    public bool FacebookPageLiked { get; set; }
    public int RoundsLeftBeforeFacebook { get; set; }

    public bool GameRated { get; set; }
    public int RoundsLeftBeforeRateApp { get; set; }

    //The string-bools from SO
    public bool OptionsVisualsShadows { get; set; }
    public bool OptionsVisualsBatterySaver { get; set; }
    public bool OptionsVisualsExtremeQuality { get; set; }
    public bool OptionsAudioMusic { get; set; }
    public bool OptionsAudioSoundEffects { get; set; }
    public bool OptionsMiscPushNotifications { get; set; }
    public bool NotificationPromptShown { get; set; }
    
    //Persistent data
	private string saveGameLocalFilePath;
    /// <summary>
    /// Set when a cloud read fails; SaveGame then skips every cloud write, and nothing shown clears
    /// it, so a cloud copy that could not be read is not overwritten this session.
    /// </summary>
    private bool cloudSaveLoadError = false;
	/// <summary>
	/// Character id to accumulated experience, capped by UpdateCharacterExperience at the last
	/// level's totalExperienceNeeded.
	/// </summary>
	private Dictionary<int, int> characterExperience = new Dictionary<int, int>();
    /// <summary>
    /// Filled once per load by FindCharactersAtCurrentMaxLevel; TagCharacterAsMaxLevel sets entries
    /// to true.
    /// </summary>
    private Dictionary<int, bool> charactersAtCurrentMaxLevelDic = new Dictionary<int, bool>();

    //Quest
    public int QuestLevel { get; set; }
    public bool QuestStateA { get; set; }
    public bool QuestStateB { get; set; }
    public bool QuestStateC { get; set; }

    //For debugging
    public bool checkFileIntegrityOnLoad = false;
    /// <summary>
    /// Gates both cloud loading and cloud saving, always together with
    /// AppInitializer.Authenticated.
    /// </summary>
    public bool useCloudSave;

    //Singleton
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        } else if (Instance != this)
        {
            Destroy(gameObject);
        }
        
		// Application.persistentDataPath survives between app runs, so the save is found again on
		// the next start.
		saveGameLocalFilePath = Application.persistentDataPath + "/" + FILE_NAME;
    }

    //Game logic
    public void LoadGame()
    {
        // Null means "no save" to CompareAndLoad. The local file is read synchronously, but the
        // cloud read completes in a callback, so CompareAndLoad then runs from whichever
        // GooglePlayManager callback fires, with localSave captured by the closure.
        SaveData localSave = null;
        SaveData cloudSave = null;

        if (File.Exists(saveGameLocalFilePath))
        {
            DiscoConsole.Instance.Log(string.Format("Local Save found!"));

            string dataAsString = File.ReadAllText(saveGameLocalFilePath);
            localSave = JsonUtility.FromJson<SaveData>(dataAsString);
        }
        else
        {
            DiscoConsole.Instance.Log(string.Format("No Local Save found"));
        }       

        if (AppInitializer.Authenticated && useCloudSave)
        {
            DiscoConsole.Instance.Log(string.Format("Looking for cloud save..."), DiscoConsole.DiscoLogType.GooglePlay);

			GooglePlayManager.Instance.LoadCloudData(FILE_NAME, delegate (string cloudDataAsString)
            {
                // An empty cloud string counts as no cloud save, leaving cloudSave null.
                if (cloudDataAsString.Length > 0)
                {
                    DiscoConsole.Instance.Log(string.Format("Cloud Save found!"), DiscoConsole.DiscoLogType.GooglePlay);

                    cloudSave = JsonUtility.FromJson<SaveData>(cloudDataAsString);
                }
                else
                {
                    DiscoConsole.Instance.Log(string.Format("No Cloud Save found"), DiscoConsole.DiscoLogType.GooglePlay);
                }

                //Check and load
                CompareAndLoad(localSave, cloudSave);
            },
            delegate (string errorMessage)
            {
                DiscoConsole.Instance.Log("Cloud Save couldn't be read: " + errorMessage, DiscoConsole.DiscoLogType.GooglePlay);

                // The decision then falls back to the local copy alone, as if no cloud save
                // existed.
                cloudSaveLoadError = true;

                //Check and load
                CompareAndLoad(localSave, cloudSave);
            });
        }
        else
        {
            //Check and load
            CompareAndLoad(localSave, cloudSave);
        }
    }

    void CompareAndLoad(SaveData localSave, SaveData cloudSave)
    {
        // Four cases: with neither copy, defaults are built and written to both targets; with only
        // local, it is read and pushed to the cloud alone (SaveGame(false)); with only cloud, it
        // is read and written locally alone (SaveGame(true, false)); with both, the larger
        // timePlayedInSeconds wins and ties go to the cloud, for example cloud 3600 against local
        // 3500 loads cloud, and nothing is written back in that case.
        if (localSave == null && cloudSave == null)
        {
            DiscoConsole.Instance.Log("Creating new save file at (" + saveGameLocalFilePath + ")");

            CreateNewSaveFile();
            SaveGame();
        }
        else if (localSave != null && cloudSave == null)
        {
            DiscoConsole.Instance.Log(string.Format("Loading local save..."));
            CheckSaveIntegrityAndRead(localSave);

            SaveGame(false);
        }
        else if (localSave == null && cloudSave != null)
        {
            DiscoConsole.Instance.Log(string.Format("Loading cloud save..."));
            CheckSaveIntegrityAndRead(cloudSave);

            SaveGame(true, false);
        }
        else if (cloudSave.timePlayedInSeconds >= localSave.timePlayedInSeconds)
        {
            DiscoConsole.Instance.Log(string.Format("Both local and cloud saves exist. Cloud is newer or identical, loading cloud..."));
            CheckSaveIntegrityAndRead(cloudSave);
        }
        else
        {
            DiscoConsole.Instance.Log(string.Format("Both local and cloud saves exist. Local save has more time played, loading local..."));
            CheckSaveIntegrityAndRead(localSave);
        }

        // Must follow reading, because it indexes characterExperience for every character in the
        // collection.
        FindCharactersAtCurrentMaxLevel();

        GameManager.Instance.StartDiscoFlip();
    }
    
    /// <summary>
    /// Copies each saved field into its property, then rebuilds the dictionaries from three lists
    /// that are parallel by index. Dictionary.Add throws on a repeated id, so this expects empty
    /// dictionaries and unique characterIds. Convert.ToBoolean makes any nonzero unlock state true.
    /// </summary>
    private void ReadGameData(SaveData data)
    {
        //Read regular game data
        CurrentGold = data.currentGold;
        CurrentHighScore = data.currentHighScore;
        CurrentFreeGiftTier = data.currentFreeGiftTier;
        FreeGiftReadyTime = data.freeGiftReadyTime;
        RoundsLeftBeforeTrial = data.roundsLeftBeforeTrial;
        SelectedCharacterIndex = data.selectedCharacterIndex;
        TimePlayedInSeconds = data.timePlayedInSeconds;
        TutorialCompleted = data.tutorialCompleted;
		FacebookPageLiked = data.facebookPageLiked;
        GameRated = data.gameRated;
        // The save field totalGameSessions feeds the TotalAppStarts property.
        TotalAppStarts = data.totalGameSessions;

        QuestLevel = data.questLevel;
        QuestStateA = data.questStateA;
        QuestStateB = data.questStateB;
        QuestStateC = data.questStateC;

        //Convert serialized characterunlockstate and characterids to IDictionary.. 
        for (int i = 0; i < data.characterIds.Count; i++)
        {
            unlockedCharacters.Add(data.characterIds[i], Convert.ToBoolean(data.characterUnlockState[i]));
            characterExperience.Add(data.characterIds[i], data.characterExperience[i]);
        }

        //Special case for CoinDoubler
        CoinDoublerActivated = CharacterIsOwned(-2);

        //Read our player prefs string bools
        LoadPlayerPrefsData();

        //Check for new characters which need to be added to save
        CheckForNewCharacters();
    }

    /// <summary>
    /// Each PlayerPrefs default applies only when its key is missing: push notifications, music and
    /// sound effects default on, visual options off. The Facebook cooldown defaults to the remote
    /// GameSettings.FacebookLikeCooldown and the rate cooldown defaults to 0.
    /// </summary>
    private void LoadPlayerPrefsData()
    {
        // Used only as the default for shadows.
        bool simpleStartupState = false;

        //OptionsMisc/Advanced/Perfomance
        //This is a non standard string bool. The stringified name is "optionsMiscPushNotificationsFUCK"
        OptionsMiscPushNotifications = PlayerPrefsBool.GetBool("optionsMiscPushNotificationsFUCK", true);
        OptionsVisualsShadows = PlayerPrefsBool.GetBool("optionsVisualsShadows", simpleStartupState);
        OptionsVisualsBatterySaver = PlayerPrefsBool.GetBool("optionsVisualsBatterySaver", false);
        OptionsVisualsExtremeQuality = PlayerPrefsBool.GetBool("optionsVisualsExtremeQuality", false);

        //OptionsAudio
        OptionsAudioMusic = PlayerPrefsBool.GetBool("optionsAudioMusic", true);
        OptionsAudioSoundEffects = PlayerPrefsBool.GetBool("optionsAudioSoundEffects", true);

        NotificationPromptShown = PlayerPrefsBool.GetBool("notificationPromptShown", false);

        RoundsLeftBeforeFacebook = PlayerPrefs.GetInt("facebookPanelCooldown", GameSettings.FacebookLikeCooldown);
        RoundsLeftBeforeRateApp = PlayerPrefs.GetInt("ratePanelCooldown", 0);
    }
    
    /// <summary>
    /// Both targets are written by default. Order matters: every field is set first, then the hash
    /// is computed, then the JSON is built, so the stored hash sits inside the JSON and covers
    /// exactly the written values.
    /// </summary>
    public void SaveGame(bool saveToLocal = true, bool saveToCloud = true)
    {
        SaveData dataToSave = new SaveData();

        //Save some arbitrary game data
        dataToSave.gameVersion = GAME_VERSION;

        dataToSave.currentGold = CurrentGold;
        dataToSave.currentHighScore = CurrentHighScore;
        dataToSave.currentFreeGiftTier = CurrentFreeGiftTier;
        dataToSave.freeGiftReadyTime = FreeGiftReadyTime;
        dataToSave.roundsLeftBeforeTrial = RoundsLeftBeforeTrial;
        dataToSave.selectedCharacterIndex = SelectedCharacterIndex;
        // Saved time is the loaded total plus seconds since app start; for example, 3500 loaded
        // and Time.time 120.7 gives 3620, because the cast truncates. Each save in a session
        // recomputes from the same base, so time is not counted twice.
        dataToSave.timePlayedInSeconds = TimePlayedInSeconds + (long)Time.time;
        dataToSave.tutorialCompleted = TutorialCompleted;
        dataToSave.facebookPageLiked = FacebookPageLiked;
        dataToSave.gameRated = GameRated;
        dataToSave.totalGameSessions = TotalAppStarts;

        // Ids and unlock states come from the same dictionary's Keys and Values; experience comes
        // from the separate characterExperience dictionary's Values.
        dataToSave.characterIds = unlockedCharacters.Keys.ToList();
        dataToSave.characterUnlockState = unlockedCharacters.Values.ToList().ConvertAll(Convert.ToInt32);
        dataToSave.characterExperience = characterExperience.Values.ToList();

        //Quest
        if (QuestLevel < 1) { QuestLevel = 1; }
        dataToSave.questLevel = QuestLevel;
        dataToSave.questStateA = QuestStateA;
        dataToSave.questStateB = QuestStateB;
        dataToSave.questStateC = QuestStateC;

        //Calculate expected save hash to avoid cheating and assign to data
        dataToSave.hash = CalculateHash(dataToSave);

        //Save to JSON format in string
        string dataAsString = JsonUtility.ToJson(dataToSave);

        //Save it locally
        if (saveToLocal)
        {
            File.WriteAllText(saveGameLocalFilePath, dataAsString);
            DiscoConsole.Instance.Log(string.Format("Game Saved locally!"));
        }   
        
        //Save it in the cloud
        if (saveToCloud && !cloudSaveLoadError && AppInitializer.Authenticated && useCloudSave) {
			GooglePlayManager.Instance.SaveCloudData(FILE_NAME, dataAsString, delegate()
            {
                DiscoConsole.Instance.Log(string.Format("Game saved in cloud!"), DiscoConsole.DiscoLogType.GooglePlay);
            });
        }

        // Cooldowns are stored only while the related panel's goal is unmet, so a liked or rated
        // state leaves the last stored cooldown untouched.
        if (!FacebookPageLiked) { PlayerPrefs.SetInt("facebookPanelCooldown", RoundsLeftBeforeFacebook); }
        if (!GameRated) { PlayerPrefs.SetInt("ratePanelCooldown", RoundsLeftBeforeRateApp); }

        //OBSERVER
        if (OnSave != null) { OnSave(); }
    }
    
    /// <summary>
    /// Builds defaults: every character in the collection is locked with 0 experience, id 20 is
    /// owned if present, the trial countdown is 8, and the selected index is the quest-reward count
    /// plus one (5 quest rewards gives 6). It uses Add, so the dictionaries must not already hold
    /// these ids. It writes nothing; callers save afterwards.
    /// </summary>
    private void CreateNewSaveFile()
    {
        //Set default characters owned
        foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters)
        {
            unlockedCharacters.Add(character.id, false);
            characterExperience.Add(character.id, 0);
        }

        //Special case for CoinDoubler
        if (unlockedCharacters.ContainsKey(20))
        {
            unlockedCharacters[20] = true;
        }

        //Set Selected Character to the initial tutorial character!
        RoundsLeftBeforeTrial = 8;
        SelectedCharacterIndex = GameManager.Instance.characterCollection.questRewardCharactersAscending.Length + 1;

        //Read our player prefs string bools
        LoadPlayerPrefsData();
    }

    private void CheckSaveIntegrityAndRead(SaveData data)
    {
        // On a mismatch the loaded data is discarded entirely, defaults are rebuilt, and the fresh
        // save overwrites the local copy and, when allowed, the cloud copy.
        if (checkFileIntegrityOnLoad)
        {

            if (IsHashIntact(data))
            {
                DiscoConsole.Instance.Log(string.Format("Save integrity OK!"));

                ReadGameData(data);
            }
            else
            {
                DiscoConsole.Instance.Log(string.Format("Save integrity lost - resetting save game"));
                ResetImportantGameData();

                SaveGame();
            }
        }
        else
        {
            ReadGameData(data);
        }
    }
    
    //Wipes save game and reinitializes
    public void ResetImportantGameData()
    {
        // Starts from the CreateNewSaveFile defaults and then overrides them: gold and high score
        // become 0, the free gift timer is set to its maximum, the trial countdown becomes 10
        // instead of 8, and the tutorial is marked done. It does not save.
        CreateNewSaveFile();

        CurrentGold = 0;
        CurrentHighScore = 0;
        FreeGiftController.instance.SetTimerToMax();
        RoundsLeftBeforeTrial = 10;

        TutorialCompleted = true;
    }
    
    /// <summary>
    /// Recomputes with the same CalculateHash and compares strings exactly, so any change to a
    /// hashed field makes the check fail; gameRated and gameVersion are not hashed.
    /// </summary>
    private bool IsHashIntact(SaveData loadedData)
    {
        //Do not evaluate player prefs equipment since they don't change at runtime
        string calculatedHash = CalculateHash(loadedData);

        return calculatedHash == loadedData.hash;
    }

    //Calculates a hash of the save file data
    private string CalculateHash(SaveData data)
    {
        // Each character contributes id, unlock state as 0 or 1, and experience, concatenated with
        // no separator, so id 3, unlocked, with 250 experience gives "31250". Bools enter as
        // "True" or "False" through ToString.
        string characterHashData = string.Empty;

        for (int i = 0; i < data.characterIds.Count; i++)
        {
            characterHashData += data.characterIds[i].ToString();
            characterHashData += Convert.ToInt16(data.characterUnlockState[i]).ToString();
            characterHashData += data.characterExperience[i].ToString();
        }

        List<string> dataToHash = new List<string> {
            data.currentGold.ToString(),
            data.currentHighScore.ToString(),
            data.currentFreeGiftTier.ToString(),
            data.freeGiftReadyTime.ToString(),
            data.roundsLeftBeforeTrial.ToString(),
            data.selectedCharacterIndex.ToString(),
            data.timePlayedInSeconds.ToString(),
            data.tutorialCompleted.ToString(),
            data.facebookPageLiked.ToString(),
            characterHashData
        };

        //We add game sessions here to prevent a bug
        if (data.totalGameSessions != 0)
        {
            // Added only when nonzero, so a save holding 0 hashes as if the field were absent.
            dataToHash.Add(data.totalGameSessions.ToString());
        }

        //Ignores on character level, we dont want to kill savefile because of this

        if (data.questLevel != 0) {
            // The four quest fields are hashed only when questLevel is nonzero.
            dataToHash.Add(data.questLevel.ToString());
            dataToHash.Add(data.questStateA.ToString());
            dataToHash.Add(data.questStateB.ToString());
            dataToHash.Add(data.questStateC.ToString());
        }

        // Fields are joined with "!", and the result is hashed with SHA-256 over its UTF-8 bytes.
        string dataHashString = string.Join("!", dataToHash.ToArray());

        // Create a new SHA256 object.
        SHA256Managed crypt = new SHA256Managed();
        // this will contain the hash values.
        byte[] crypto = crypt.ComputeHash(Encoding.UTF8.GetBytes(dataHashString), 0, Encoding.UTF8.GetByteCount(dataHashString));
        // Will hold converted bytes to string representation.
        string hash = string.Empty;

        foreach (byte theByte in crypto)
        {
            // Each of the 32 hash bytes becomes two lowercase hex digits, giving a 64-character
            // string.
            hash += theByte.ToString("x2");
        }

        return hash;
    }

    //Check if we need to add a newly added character to savedata and unlockedCharacters. AKA ones that come with updates.
    //Use case : we introduce a new game object (e.g. new character) with a new guid and need to inform our savedata about it.
    private void CheckForNewCharacters()
    {
        // Characters in the collection but missing from the loaded save are added as locked with 0
        // experience; the game saves only if at least one was added.
        bool changeMade = false;

        foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters)
        {
            //If it doesnt exist in our save data
            if (!unlockedCharacters.ContainsKey(character.id))
            {
                //Add it!
                changeMade = true;
                unlockedCharacters.Add(character.id, false);
                characterExperience.Add(character.id, 0);
            }
        }

        //Save if there has been a change
        if (changeMade) { SaveGame(); }
    }

    //UNLOCKS THE SPECIFIED CHARACTER -- WHILE KEEPING IT'S PREVIOUS UNLOCKSTATE (DO NOT USE UNLESS YOU WANT THAT)
    public void UnlockCharacter(int id)
    {
        // Ids not in the dictionary are ignored; nothing is saved.
        if (unlockedCharacters.ContainsKey(id))
        {
            unlockedCharacters[id] = true;
        }
    }

    //UNLOCKS THE SPECIFIED CHARACTER -- WHILE KEEPING IT'S PREVIOUS UNLOCKSTATE (DO NOT USE UNLESS YOU WANT THAT)
    public void UnlockAndSaveCharacter(int id)
    {
        // For an unknown id the flag is not set, but the lists are still regenerated, the event is
        // still sent and the game still saves.
        if (unlockedCharacters.ContainsKey(id))
        {
            unlockedCharacters[id] = true;
        }

        //Remove character from list of unlockable characters
        GameManager.Instance.characterCollection.GenerateCharacterLists();

        //LYTICS EVENT
        DiscoLytics.CharacterUnlockEvent(id.ToString());

        SaveGame();
    }

    //Checks if the player has a certain character unlocked
    public bool CharacterIsOwned(int id)
    {
        //Special debug case for when we select the full pile
        if (id == -1) { return true; }

        // -1 always counts as owned; ids not in the dictionary count as not owned.
        if (unlockedCharacters.ContainsKey(id))
        {
            return unlockedCharacters[id];
        }
        else
        {
            return false;
        }
    }

    //Used for development needs
    public void DevLockAllCharacters()
    {
        // Rebuilds ownership only; experience is kept, and nothing is saved.
        unlockedCharacters.Clear();

        foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters)
        {
            //Add it!
            unlockedCharacters.Add(character.id, false);
        }

        //Special case for CoinDoubler
        if (unlockedCharacters.ContainsKey(20))
        {
            unlockedCharacters[20] = true;
        }
    }

    //Save XP add to a character
    public void UpdateCharacterExperience(int id, int experienceToAdd)
    {
        // The indexer throws KeyNotFoundException for an unknown id. With a cap of 1000, current
        // 950 plus 100 stores 1000, while 400 plus 100 stores 500. Nothing is saved here.
        int currentCharacterExp = characterExperience[id];

		if ((currentCharacterExp + experienceToAdd) > GameManager.Instance.characterLevels.levels[GameManager.Instance.characterLevels.levels.Length - 1].totalExperienceNeeded) {
			currentCharacterExp = GameManager.Instance.characterLevels.levels[GameManager.Instance.characterLevels.levels.Length - 1].totalExperienceNeeded;
		} else {
			currentCharacterExp += experienceToAdd;
		}

        characterExperience[id] = currentCharacterExp;
    }

    //Get the experience from a character
    public int CharacterExperienceGet(int id)
    {
        // Throws KeyNotFoundException for an unknown id.
        return characterExperience[id];
    }

    //Get the current level of a character
    public int CharacterLevelGet(int id)
    {
        // Counts the thresholds met in order, stopping at the first unmet one. With thresholds
        // 100, 300 and 600: 0 experience gives 1, 350 gives 3, and 600 or more gives 4, which
        // equals levels.Length + 1.
        int charLevel = 1;

        for (int i = 0; i < GameManager.Instance.characterLevels.levels.Length; i++)
        {
            if (CharacterExperienceGet(id) >= GameManager.Instance.characterLevels.levels[i].totalExperienceNeeded)
            {
                charLevel++;
            }
            else
            {
                break;
            }
        }

        return charLevel;
    }

    private void FindCharactersAtCurrentMaxLevel() {
        // Uses exact equality with the last threshold, which matches because
        // UpdateCharacterExperience stores exactly that cap once it is exceeded. Add throws if
        // this runs twice without the dictionary being cleared.
        int maxExp = GameManager.Instance.characterLevels.levels[GameManager.Instance.characterLevels.levels.Length - 1].totalExperienceNeeded;
        foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters) {
            if (characterExperience[character.id] == maxExp) {
                charactersAtCurrentMaxLevelDic.Add(character.id, true);
            }
            else {
                charactersAtCurrentMaxLevelDic.Add(character.id, false);
            }
        }
    }

    public void TagCharacterAsMaxLevel(int characterId) {
        // The indexer also adds an id that is missing; the achievement is requested on every call.
        charactersAtCurrentMaxLevelDic[characterId] = true;
        AchievementManager.UnlockCharacterAchievement(characterId);
    }

    public bool CheckIfCharacterIsMaxLevel(int characterId) {
        // Throws for ids that were not in the collection at load time; the achievement is
        // requested every time this returns true.
        bool isAtMaxLevel = charactersAtCurrentMaxLevelDic[characterId];
        if (isAtMaxLevel) {
            AchievementManager.UnlockCharacterAchievement(characterId);
        }
        return isAtMaxLevel;
    }

    //OPTIONS SAVING
    //Shadows
    public void OptionsToggleVisualsShadows(bool toggle)
    {
        // Each toggle writes PlayerPrefs immediately and updates its property; options are not
        // part of the save file or its hash.
        PlayerPrefsBool.SetBool("optionsVisualsShadows", toggle);
        OptionsVisualsShadows = toggle;
    }

    //Battery saver
    public void OptionsToggleVisualsBatterySaver(bool toggle)
    {
        PlayerPrefsBool.SetBool("optionsVisualsBatterySaver", toggle);
        OptionsVisualsBatterySaver = toggle;
    }

    //Extreme quality
    public void OptionsToggleVisualsExtremeQuality(bool toggle)
    {
        PlayerPrefsBool.SetBool("optionsVisualsExtremeQuality", toggle);
        OptionsVisualsExtremeQuality = toggle;
    }

    //Music
    public void OptionsToggleAudioMusic(bool toggle)
    {
        PlayerPrefsBool.SetBool("optionsAudioMusic", toggle);
        OptionsAudioMusic = toggle;
    }

    //SoundEffects
    public void OptionsToggleAudioSoundEffects(bool toggle)
    {
        PlayerPrefsBool.SetBool("optionsAudioSoundEffects", toggle);
        OptionsAudioSoundEffects = toggle;
    }

    //PushNotifications
    public void OptionsToggleMiscPushNotifications(bool toggle)
    {
        // Must use the same key as LoadPlayerPrefsData, or the setting is lost on the next load.
        PlayerPrefsBool.SetBool("optionsMiscPushNotificationsFUCK", toggle);
        OptionsMiscPushNotifications = toggle;
    }

    public void NotificationPromptMarkShown()
    {
        // One-way: nothing shown sets this back to false.
        PlayerPrefsBool.SetBool("notificationPromptShown", true);
        NotificationPromptShown = true;
    }
}
