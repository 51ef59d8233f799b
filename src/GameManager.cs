using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game together across scenes: it starts the save load, loads the house and the board,
/// sets up each run and ends it at the player's death. Lives in the start-up scene and is kept
/// across scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance = null;

    //BEAT EVENTS, fired by SoundManager from the music's playback time
    public static Action OnPrePreBeat;
    public static Action OnPreBeat;
    public static Action OnBeat;
    public static Action OnHalfBeat;
    public static Action OnPostBeat;

    /// <summary>
    /// Called by the camera on the first step of a run.
    /// </summary>
    public Action OnRunStart;

    /// <summary>
    /// Runs a trial character may be played for.
    /// </summary>
    private const int CHARACTER_TRIAL_TRIES = 3;
    /// <summary>
    /// Lets the death play out before the game over panel opens.
    /// </summary>
    private const float GAME_OVER_PANEL_DELAY = 1f;

    [Header("Data")]
    public WorldInfo worldInfo;
    public CharacterLevels characterLevels;
    public CharacterCollection characterCollection;
    public GameSettingsDefault gameSettingsDefault;
    public CustomModulesAssets customModules;
    public ColorConfig colorConfig;
    public PrefabConfig prefabConfig;
    public QuestConfig questConfig;

    [Header("Run")]
    public ScoreManager scoreManager;
    public BoardManager boardManager;
    public GameSpeedHandler gameSpeedHandler;

    [Header("Debug")]
    public bool godMode;
    public bool showStats;
    public bool disablePurchasing;
    public bool enableDiscoConsoleLogging;
    public bool showDevMenuInOptions;
    public bool enableSendEmailPanel;
    public bool disableCameraScroll;

    public PlayerMovement ActivePlayer { get; set; }
    public CameraScript ActiveCamera { get; set; }

    public bool MovementInputFrozen { get; set; }
    public bool GameIsRunning { get; set; }
    public bool RandomCharacterMode { get; set; }
    public bool CharacterTrialMode { get; set; }
    public int CharacterTrialTries { get; set; }
    public bool UpdateWorldInfoOnLoad { get; set; }

    private List<Action> backButtonHistory = new List<Action>();
    private CharacterSheet characterBeforeTrial;
    /// <summary>
    /// Set at a death and cleared when the next run is loaded or the player leaves the game over
    /// panel for a trial, the closet or a prize character.
    /// </summary>
    private bool runEnded;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// The save is read once every start-up object is awake; GameMemory calls StartDiscoFlip when
    /// it has picked a save.
    /// </summary>
    void Start()
    {
        GuiManager.Instance.soundRecommended.Enable();
        GameMemory.Instance.LoadGame();
    }

    void Update()
    {
        // The device's back key undoes the newest entry, which removes itself.
        if (Input.GetKeyDown(KeyCode.Escape) && backButtonHistory.Count > 0)
        {
            backButtonHistory[backButtonHistory.Count - 1]();
        }
    }

    void OnApplicationQuit()
    {
        DiscoLytics.SendAppSuspendEvent();
    }

    #region Start-up

    /// <summary>
    /// Everything that needs the save, then the house. A new save starts in the house too, where
    /// the tutorial leads the player to the board.
    /// </summary>
    public void StartDiscoFlip()
    {
        GameMemory.Instance.TotalAppStarts++;
        TutorialProgress.TutorialInProgress = !GameMemory.Instance.TutorialCompleted;

        GameSettings.InitDifficultyCurves();

        characterCollection.GenerateCharacterLists();
        characterCollection.GenerateRewardCharacterList();
        characterCollection.GenerateCharacterSelectionList();

        worldInfo.CurrentCharacter = characterCollection.characterSelectIndexList[GameMemory.Instance.SelectedCharacterIndex];
        worldInfo.GenerateInfo();

        DiscoLytics.MarkAudioUserProperty(GameMemory.Instance.OptionsAudioMusic);

        GuiManager.Instance.soundRecommended.Disable();

        LoadHomeScene();
    }

    #endregion

    #region Scenes

    public void LoadGameScene()
    {
        // Restarting after a death: a trial counts down its runs, and the random character mode
        // draws the next character.
        if (runEnded)
        {
            runEnded = false;
            DiscoLytics.SendGameOverEvent();

            if (CharacterTrialMode)
            {
                CharacterTrialTries--;
                if (CharacterTrialTries <= 0)
                {
                    DisableCharacterTrial(true);
                }
            }
            else if (RandomCharacterMode)
            {
                GuiManager.Instance.SetNewRandomCharacter();
            }
        }

        ReleaseBoard();
        SceneManager.LoadScene((int)SceneIndex.Board);
    }

    public void LoadHomeScene()
    {
        LeaveGameOver();

        if (CharacterTrialMode)
        {
            DisableCharacterTrial(true);
        }

        ReleaseBoard();
        SceneManager.LoadScene((int)SceneIndex.Home);
    }

    /// <summary>
    /// The board's pooled pieces go back to the pool while their chunks still exist.
    /// </summary>
    private void ReleaseBoard()
    {
        boardManager.ReleaseAllChunks();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == (int)SceneIndex.Board)
        {
            GameIsRunning = false;
            MovementInputFrozen = true;

            // The world is generated before the board's own objects start, because they read it.
            if (UpdateWorldInfoOnLoad)
            {
                UpdateWorldInfoOnLoad = false;
                UpdateWorldInfo();
            }
            else
            {
                UpdatePlayerModelOnly();
            }

            StartCoroutine(SetupRun());
        }
        else if (scene.buildIndex == (int)SceneIndex.Home)
        {
            SetupHome();
        }
        else
        {
            return;
        }

        if (GuiManager.Instance.loadingPanel.activeSelf)
        {
            GuiManager.Instance.SceneTransitionExpand();
        }
    }

    private void SetupHome()
    {
        GameIsRunning = false;
        MovementInputFrozen = false;
        Time.timeScale = 1f;

        UpdatePlayerModelOnly();

        GuiManager.Instance.GameOverPanelToggle(false);
        GuiManager.Instance.ShowIngameGuiPanel(false);
        GuiManager.Instance.ScorePanelToggle(false);
        GuiManager.Instance.CoinPanelToggle(true);

        SoundManager.Instance.PlayHouseMusic(true);

        if (TutorialProgress.TutorialInProgress && TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED) && !TutorialProgress.IsEventCompleted(TutorialState.HOUSE_ENTERED))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialState.HOUSE_ENTERED);
            DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_12_HOUSE_ENTERED);
        }
    }

    /// <summary>
    /// Waits one frame so every object of the board scene has run its Start (the pool and the
    /// quest manager read their config there), then lays out the board and starts the run.
    /// </summary>
    private IEnumerator SetupRun()
    {
        yield return null;

        GuiManager.Instance.GameOverPanelToggle(false);

        // Speed first: laying out the board asks the speed handler where the speed-up strips go.
        gameSpeedHandler.ResetGameSpeed();
        scoreManager.ResetScore();
        boardManager.ResetData();
        boardManager.StartSetup();

        GuiManager.Instance.ShowIngameGuiPanel(true);
        GuiManager.Instance.ScorePanelToggle(true);
        GuiManager.Instance.CoinPanelToggle(true);
        GuiManager.Instance.SetupIngameStartUI();

        SoundManager.Instance.PlayBoardMusic();

        DiscoLytics.GameOverData.RunStartTime = Time.time;
        DiscoLytics.SessionData.TotalPlaysInSession++;

        GameIsRunning = true;
        MovementInputFrozen = false;
    }

    #endregion

    #region Run

    /// <summary>
    /// The end of a run, called once by the player at its death: score, experience and counters
    /// are stored, then the game over panel opens and the game is saved. The GameOver event waits
    /// until the player leaves the panel, so it carries the offers the panel made.
    /// </summary>
    public void GameOver()
    {
        GameIsRunning = false;
        MovementInputFrozen = true;
        runEnded = true;

        DiscoLytics.GameOverData.RunEndTime = Time.time;

        scoreManager.SetAndSubmitScore();
        // The experience bar on the game over panel expects this run's score to be stored already.
        GameMemory.Instance.UpdateCharacterExperience(worldInfo.CurrentCharacter.id, scoreManager.CurrentScore);
        GuiManager.Instance.gameOverXpBar.ResetBar();

        if (!CharacterTrialMode && GameMemory.Instance.RoundsLeftBeforeTrial > 0) { GameMemory.Instance.RoundsLeftBeforeTrial--; }
        if (GameMemory.Instance.RoundsLeftBeforeFacebook > 0) { GameMemory.Instance.RoundsLeftBeforeFacebook--; }
        if (GameMemory.Instance.RoundsLeftBeforeRateApp > 0) { GameMemory.Instance.RoundsLeftBeforeRateApp--; }

        GuiManager.Instance.StopHeartRateBars();

        StartCoroutine(ShowGameOver());
    }

    private IEnumerator ShowGameOver()
    {
        yield return new WaitForSeconds(GAME_OVER_PANEL_DELAY);

        ActiveCamera.ToggleGaussianBlurGameOver(true);
        GuiManager.Instance.GameOverPanelToggle(true);
        // Saved once the panel is built: the last coins have landed and its cooldowns are set.
        GameMemory.Instance.SaveGame();
    }

    /// <summary>
    /// Reached at the end of the tutorial module: from here on the run plays like any other.
    /// </summary>
    public void CompleteTutorialModule()
    {
        TutorialProgress.MarkEventAsCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED);
        DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_09_MODULE_COMPLETED);

        GameMemory.Instance.TutorialCompleted = true;
        GameMemory.Instance.SaveGame();
    }

    #endregion

    #region Character

    public void UpdateWorldInfo()
    {
        worldInfo.GenerateInfo();
        UpdatePlayerModelOnly();
    }

    /// <summary>
    /// Replaces the model under the player's character holder with the current character's.
    /// </summary>
    public void UpdatePlayerModelOnly()
    {
        foreach (Transform model in ActivePlayer.characterHolder.transform)
        {
            Destroy(model.gameObject);
        }

        Instantiate(worldInfo.CurrentCharacter.playerPrefab, ActivePlayer.characterHolder.transform);
    }

    /// <summary>
    /// Plays the character offered on the game over panel for a few runs.
    /// </summary>
    public void EnableCharacterTrial()
    {
        LeaveGameOver();
        characterBeforeTrial = worldInfo.CurrentCharacter;
        CharacterTrialMode = true;
        CharacterTrialTries = CHARACTER_TRIAL_TRIES;

        worldInfo.CurrentCharacter = GuiManager.Instance.gameOverTrial.CharacterToTry;
        UpdateWorldInfoOnLoad = true;
        LoadGameScene();
    }

    /// <summary>
    /// The player leaves the game over panel for the house, a trial, the closet or a prize
    /// character: the run that ended sends its GameOver event and is then done with, so the next
    /// load neither counts it as a trial run nor draws a random character over the pick.
    /// </summary>
    public void LeaveGameOver()
    {
        if (runEnded) { DiscoLytics.SendGameOverEvent(); }
        runEnded = false;
    }

    public void DisableCharacterTrial(bool resetCharacter)
    {
        CharacterTrialMode = false;
        CharacterTrialTries = 0;

        if (resetCharacter)
        {
            worldInfo.CurrentCharacter = characterBeforeTrial;
            UpdateWorldInfoOnLoad = true;
        }
    }

    #endregion

    #region Back button

    public void BackButtonHistoryAdd(Action action)
    {
        backButtonHistory.Add(action);
    }

    public void BackButtonHistoryRemove(Action action)
    {
        backButtonHistory.Remove(action);
    }

    #endregion
}
