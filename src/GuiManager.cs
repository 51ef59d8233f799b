/*
 * Runs the game's NGUI interface from one scene-wide instance: the coin counter and flying coin
 * pickups, free-gift coin piles, score bounces, the loading-circle scene transition, the
 * character-select carousel and purchase flow, the game-over screen with its chosen sub-panels,
 * and beat-synced heart bars. Most animation uses LeanTween, and several tween ids are kept in
 * fields so that a new animation can cancel the previous one first. GameManager.OnBeat drives
 * UpdateBeatBars and MusicBeat, and the carousel's onCenter event drives UpdateCharacterInfo;
 * OnEnable subscribes these and OnDisable removes them. Gold, ownership and saves go through
 * GameMemory, and character and scene changes go through GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiManager : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// Signature for the parameterless static hooks below; each is invoked only after a null check,
    /// so having no subscriber is allowed.
    /// </summary>
    public delegate void PlayerGUI();

    #endregion

    #region Static Fields

    /// <summary>
    /// Invoked by CloseCharacterSelect only when character select was not opened from the game
    /// scene.
    /// </summary>
    public static PlayerGUI exitClosetCharacterAnimation;
    /// <summary>
    /// Invoked after a character is unlocked outside trial mode, so listeners can redraw anything
    /// that depends on owned characters.
    /// </summary>
    public static PlayerGUI refreshHouseDecoration;
    /// <summary>
    /// Invoked once, when the character select panel opens during the tutorial after HOUSE_ENTERED
    /// is completed and before CLOSET_VISITED is.
    /// </summary>
    public static PlayerGUI houseTutorialClosetVisited;

    #endregion

    #region Public Fields

    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    public static GuiManager Instance = null;
    public Camera guiCamera;

    [Header("Panels")]
    public GameObject ingameGuiPanel;
    public GameObject characterSelectPanel;
    public GameObject optionsPanel;
    public GameObject unlockCharacterPanel;
    public GameObject coinPanel;
    public GameObject scorePanel;
    public GameObject tutorialPanel;
    [Header("Systems")]
    public SideLabel sideLabel;
    public SoundRecommended soundRecommended;
    public TutorialGUI tutorialGUI;
    public FreeGiftSpawner freeGiftSpawner;
    public RewardSpawner rewardSpawner;
    public GameOverTrial gameOverTrial;
    public QuestGUI questGUI;

    [Header("GameOver GUI")]
    public UISprite darknessLayer;
    public GameOverXpBar gameOverXpBar;
    public GameObject gameOverPanel;
    public BottomBarController bottomBarController;
    public GameObject gameOverFreeGiftPanel;
    public GameObject gameOverRewardPanel;
    public GameObject gameOverWatchVideoPanel;
    public GameObject gameOverFreeGiftNotReadyPanel;
    public GameObject gameOverRewardNotReadyPanel;
    public GameObject gameOverLikePanel;
    public GameObject gameOverRatePanel;
    public GameObject gameOverSendEmailPanel;
    public GameObject gameOverQuestPanel;
    [HideInInspector]
    public float gameOverDelay = 0.5f;
    /// <summary>
    /// Local Y of the first game-over panel. ShowGameOverPanels picks it from the panel count so
    /// the stack stays centred.
    /// </summary>
    private float gameOverPanelsSpawnFrom;

    [Header("Beat Bar GUI")]
    public GameObject heartPanel;
    public GameObject heartRateBarL1;
    public GameObject heartRateBarL2;
    public GameObject heartRateBarR1;
    public GameObject heartRateBarR2;
    public UISprite heartRateBarSpriteL1;
    public UISprite heartRateBarSpriteL2;
    public UISprite heartRateBarSpriteR1;
    public UISprite heartRateBarSpriteR2;
    /// <summary>
    /// Local X where a beat bar comes to rest; the left bars use the negative value.
    /// </summary>
    private const float BEAT_BARS_TARGET_X = 40f;
    /// <summary>
    /// Local X a beat bar starts from on each beat; the left bars use the negative value.
    /// </summary>
    private const float BEAT_BARS_SPAWN_DISTANCE = 380f;
    public GameObject heartBeatObject;
    public AnimationCurve heartBeatAnimationCurve;
    public UISprite beatBorder;

    [Header("Character Select")]
    public GameObject ContentToHide;
    public GameObject itemGrid;
    public UILabel characterNameLabel;
    public UILabel characterNameLabelShadow;
    public Shader unavailableShader;
    public GameObject characterPriceParent;
    public UILabel characterPriceLabel;
    public UILabel characterPriceLabelShadow;
    public GameObject characterPlayIcon;
    public GameObject confettiParticles;

    public GameObject youFoundLabel;
    public GameObject coinDoublerLabel;

    public UILabel ownedCharactersAmount;

    public GameObject characterLevelLabelParent;
    public UILabel characterLevelLabel;
    public UILabel characterLevelLabelShadow;

    public UIButton characterSelectButton;
    public TweenScale characterSelectButtonTween;

    /// <summary>
    /// When true, CloseCharacterSelect loads the game scene and defers world updates until that
    /// load, instead of playing the closet exit. It is reset to false on every close.
    /// </summary>
    [HideInInspector]
    public bool enteredFromGameScene;
    /// <summary>
    /// Ambient light captured when character select opens and restored when it closes, because the
    /// panel swaps in its own fixed lighting.
    /// </summary>
    Color sceneAmbientColour;
    float sceneAmbientColourIntensity;

    public GameObject rareLabel;

    /// <summary>
    /// Carousel spring strength read in Awake, so CenterOnCurrentCharacter can put it back after
    /// its temporary snap.
    /// </summary>
    private float savedStrength;

    /// <summary>
    /// Price text: the store price from IAPManager, or "Buy" when purchasing is disabled.
    /// </summary>
    private string realPriceLabel;
    /// <summary>
    /// A field rather than a local, so for a character with no level to show the hidden level
    /// labels still receive the last text built.
    /// </summary>
    private string characterLevelLabelToShow;
    /// <summary>
    /// Sheet of the centred carousel item. SelectCharacter captures it and UnlockCharacter reads it
    /// again when a purchase completes.
    /// </summary>
    CharacterSheet characterInFocus;

    public BoxCollider dragCollider;

    public GameObject questBall;
    public UILabel questBallLabel;

    [Header("Coins")]
    public float springCoinSpeed;
    public UILabel coinLabel;
    public UILabel coinLabelShadow;
    public GameObject coinIcon;
    /// <summary>
    /// Pool reused by EnableSpringCoin; a coin counts as free while it is inactive.
    /// </summary>
    public GameObject[] springCoins;
    public GameObject bounceParent;

    /// <summary>
    /// Chooses which bar pair animates on the next beat. It alternates L1/R1 and L2/R2 so that one
    /// pair can finish while the other starts.
    /// </summary>
    private bool firstWave = true;
    /// <summary>
    /// Pile coins turned on by the latest CoinPileSpawn. CoinPileHide and CoinPileCollect later act
    /// on exactly this set.
    /// </summary>
    private List<GameObject> spawnedCoinPile = new List<GameObject>();
    public GameObject[] freeGiftCoinPile;
    public GameObject freeGiftCoinLabelParent;
    public UILabel freeGiftCoinLabel;
    public UILabel freeGiftCoinLabelShadow;
    /// <summary>
    /// Count shown on the free-gift label. It holds the visible pile coins plus any coins beyond
    /// the pile size until those are credited.
    /// </summary>
    private int remainingCoinsInPile;

    /// <summary>
    /// Id of the delayed excess-coin credit, so a new spawn cancels a credit still pending from an
    /// earlier one.
    /// </summary>
    private int coinPileSpawnTweenID;
    /// <summary>
    /// Ids of the coin icon and label punch tweens, cancelled before each new bounce so repeated
    /// pickups do not stack.
    /// </summary>
    private int coinLabelBounceID;
    private int coinLabelBounceParentID;
    private float randomCoinScale;
    private float freeGiftCoinLabelRandomScale;

    [Header("SceneTransition")]
    public GameObject loadingPanel;
    public GameObject holeBlocker;
    public Vector3 scaleFrom;
    public Vector3 scaleTo;
    public float scaleTime;

    [Header("Score and XP")]
    public UILabel currentScoreLabel;
    public UILabel currentScoreLabelShadow;
    public GameObject scoreLabelBounceParent;
    public GameObject xpResultParent;
    public UILabel xpResultLabel;
    public UILabel xpResultLabelShadow;

    /// <summary>
    /// Id of the score punch tween; ScoreBouncePanel checks it and cancels the tween before
    /// starting a new one.
    /// </summary>
    private int scoreBouncePanelTweenID;

    #endregion

    #region Public Methods
    /// <summary>
    /// Cleared when a watch-video panel is offered and set again when the game-over panel is
    /// hidden, so that offer appears at most once until the panel is next closed.
    /// </summary>
    private bool canShowMoreAdsThisSession = true;
    [HideInInspector]
    public List<GameObject> panelsToShow = new List<GameObject>();
        
    /// <summary>
    /// Keeps the first instance as the singleton. A duplicate is destroyed, but the rest of its
    /// Awake still runs.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }

        // Captured before anything changes it. CenterOnCurrentCharacter raises the strength to
        // 1000 and then restores this value.
        savedStrength = itemGrid.GetComponent<UICenterOnChild>().springStrength;
    }

    /// <summary>
    /// Each subscription is paired with OnDisable, so a disabled manager stops reacting to beats
    /// and to carousel centring.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnBeat += UpdateBeatBars;
        GameManager.OnBeat += MusicBeat;
        itemGrid.GetComponent<UICenterOnChild>().onCenter += UpdateCharacterInfo;
    }

    void OnDisable()
    {
        GameManager.OnBeat -= UpdateBeatBars;
        GameManager.OnBeat -= MusicBeat;
        itemGrid.GetComponent<UICenterOnChild>().onCenter -= UpdateCharacterInfo;
    }

    #region Player Info ||

    /// <summary>
    /// Showing the panel calls CoinLabelUpdate(0), which refreshes the text from stored gold
    /// without changing the amount.
    /// </summary>
    public void CoinPanelToggle(bool toggleValue)
    {
        coinPanel.SetActive(toggleValue);

        if(toggleValue)
        {
            CoinLabelUpdate(0);
        }
    }

    /// <summary>
    /// Adds value to stored gold, where a negative value spends, and mirrors the new total into the
    /// label and its shadow. For example, gold 120 and value -100 leave both labels showing 20.
    /// </summary>
    public void CoinLabelUpdate(int value)
    {
        GameMemory.Instance.CurrentGold += value;
        coinLabel.text = GameMemory.Instance.CurrentGold.ToString();
        coinLabelShadow.text = GameMemory.Instance.CurrentGold.ToString();
    }

    /// <summary>
    /// Flies one coin from the given transform to the coin icon and schedules a counter bounce.
    /// With the coin doubler on, a second coin follows 0.15 s later, and since each coin adds 1
    /// gold on arrival one pickup then gives 2.
    /// </summary>
    public void EnableSpringCoin(Transform fromPosition)
    {
        AnimateSpringCoin(GetAvailableSpringCoin(), fromPosition);
        BounceCoinPanel();

        if (GameMemory.Instance.CoinDoublerActivated)
        {
            LeanTween.delayedCall(0.15f, () =>
            {
                AnimateSpringCoin(GetAvailableSpringCoin(), fromPosition);
            });
        }
    }

    /// <summary>
    /// Returns the first inactive coin found in pool order.
    /// </summary>
    private GameObject GetAvailableSpringCoin()
    {
        for (int i = 0; i < springCoins.Length; i++)
        {
            if (springCoins[i].activeSelf == false)
            {
                return springCoins[i];
            }
        }

        return springCoins[0]; //If all coins are "active", retun first coin
    }

    /// <summary>
    /// Waits springCoinSpeed, the coin's flight time, so the punch starts as the coin arrives.
    /// Earlier bounces are cancelled and scales reset to one first, so rapid pickups never compound
    /// the scale.
    /// </summary>
    private void BounceCoinPanel()
    {
        LeanTween.delayedCall(springCoinSpeed, () =>
        {
            LeanTween.cancel(coinLabelBounceID);
            LeanTween.cancel(coinLabelBounceParentID);

            bounceParent.transform.localScale = Vector3.one;
            coinIcon.transform.localScale = Vector3.one;

            // The punch ease swings around the start scale; the completion handler snaps it back
            // to exactly one.
            coinLabelBounceParentID = LeanTween.scale(bounceParent, new Vector3(1.5f, 1.5f, 1.5f), springCoinSpeed).setEase(LeanTweenType.punch).setOnComplete(() =>
            {
                bounceParent.transform.localScale = Vector3.one;
            }).id;

            coinLabelBounceID = LeanTween.scale(coinIcon, new Vector3(1.5f, 1.5f, 1.5f), springCoinSpeed).setEase(LeanTweenType.punch).setOnComplete(() =>
            {
                coinIcon.transform.localScale = Vector3.one;
            }).id;
        });
    }

    /// <summary>
    /// Places the coin over the source transform in GUI space, then tweens it to the coin icon. On
    /// start it plays the pickup sound at half flight and scales in from zero over the first half.
    /// On completion it adds one gold and deactivates the coin, which returns it to the pool.
    /// </summary>
    private void AnimateSpringCoin(GameObject springCoin, Transform from)
    {
        springCoin.SetActive(true);
        NGUIMath.OverlayPosition(springCoin.transform, from);
        // Z is forced to 0 after the overlay so the coin lies on the GUI plane.
        springCoin.transform.position = new Vector3(springCoin.transform.position.x, springCoin.transform.position.y, 0);

        LeanTween.move(springCoin, coinIcon.transform.position, springCoinSpeed).setEase(LeanTweenType.easeOutQuad).setOnStart(() =>
        {
            LeanTween.delayedCall(springCoinSpeed / 2, () =>
            {
                SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.coinPickUp);
            });

            LeanTween.scale(springCoin, springCoin.transform.localScale, springCoinSpeed / 2).setEase(LeanTweenType.easeOutQuad).setFrom(Vector3.zero);
        }).setOnComplete(() =>
        {
            CoinLabelUpdate(1);
            springCoin.SetActive(false);
        });
    }

    #endregion 

    #region Distribute Free Gift ||

    /// <summary>
    /// Activates up to freeGiftCoinPile.Length coins that burst outward, and credits any coins
    /// beyond that directly after 1.25 s. For example, amount 30 with 20 pile coins shows 20 coins
    /// and leaves 10 excess. The label starts at 30, and after 1.25 s it holds 20 while gold rises
    /// by 10.
    /// </summary>
    public void CoinPileSpawn(int amount)
    {
        int excessCoins = 0;

        // Cancels an excess credit still pending from an earlier spawn before the pile state is
        // reset.
        LeanTween.cancel(coinPileSpawnTweenID);

        if (amount > freeGiftCoinPile.Length)
        {
            excessCoins = amount - freeGiftCoinPile.Length;
            amount = freeGiftCoinPile.Length;
        }

        remainingCoinsInPile = amount + excessCoins;
        spawnedCoinPile.Clear();

        // The label is shrunk to zero and then grows back to its own original scale with an
        // elastic ease, starting after 0.05 s.
        Vector3 originalScale = freeGiftCoinLabelParent.transform.localScale;
        freeGiftCoinLabelParent.transform.localScale = Vector3.zero;
        freeGiftCoinLabelParent.SetActive(true);
        FreeGiftCoinLabelCounter(remainingCoinsInPile);
        LeanTween.scale(freeGiftCoinLabelParent, originalScale, 1f).setDelay(0.05f).setEase(LeanTweenType.easeOutElastic);

        for (int i = 0; i < amount; i++)
        {
            freeGiftCoinPile[i].SetActive(true);
            spawnedCoinPile.Add(freeGiftCoinPile[i]);

            freeGiftCoinPile[i].transform.localPosition = Vector3.zero;
            // Each coin gets a random uniform scale from 0.85 to 1, with z scale 0.
            randomCoinScale = Random.Range(0.85f, 1.0f);
            freeGiftCoinPile[i].transform.localScale = new Vector3(randomCoinScale, randomCoinScale, 0);

            Vector3 randomSphere = Random.insideUnitSphere;
            // Takes only the x and y of a random point in the unit sphere, normalises them to a
            // flat direction, and scales the result to a distance of 50 to 150.
            Vector3 randomToPoint = Vector3.Normalize(new Vector3(randomSphere.x, randomSphere.y, 0)) * Random.Range(50f, 150f);
            // The 5 to 10 s ease-out-expo drift does most of its movement early, so coins spread
            // quickly and then creep.
            LeanTween.moveLocal(freeGiftCoinPile[i], randomToPoint, Random.Range(5f, 10f)).setEase(LeanTweenType.easeOutExpo);
        }

        // The id is stored so that a later CoinPileSpawn can cancel this credit.
        coinPileSpawnTweenID = LeanTween.delayedCall(1.25f, () =>
        {
            remainingCoinsInPile -= excessCoins;
            CoinLabelUpdate(excessCoins);
        }).id;
    }

    /// <summary>
    /// Stops and hides the coins from the latest spawn and the label, without crediting any gold.
    /// </summary>
    public void CoinPileHide()
    {
        foreach (GameObject coin in spawnedCoinPile)
        {
            LeanTween.cancel(coin);
            coin.SetActive(false);
        }

        freeGiftCoinLabelParent.SetActive(false);
    }

    /// <summary>
    /// Sends pile coins to the coin icon one after another, with launches spread evenly across 0.5
    /// s. Each coin decrements the label count when it starts and adds one gold when it lands. For
    /// example, 20 coins give a gap of 0.025 s, so launches run from 0.025 s to 0.5 s. A fixed 1.5
    /// s after the call, all pile coins are hidden, the game is saved and the free-gift panel is
    /// hidden.
    /// </summary>
    public void CoinPileCollect()
    {
        CoinPanelToggle(true);

        float doDelay = 0f;

        // Float division, so an empty pile raises no exception; the loop below then simply does
        // not run.
        float delayBetween = 0.5f / spawnedCoinPile.Count;
        foreach (GameObject coin in spawnedCoinPile)
        {
            doDelay += delayBetween;
            LeanTween.delayedCall(doDelay, () =>
            {
                // Stops the burst drift so the move tween alone controls the coin's position.
                LeanTween.cancel(coin);

                LeanTween.move(coin, coinIcon.transform.position, springCoinSpeed).setEase(LeanTweenType.easeInOutQuad).setOnStart(() =>
                {
                    BounceCoinPanel();

                    remainingCoinsInPile--;
                    FreeGiftCoinLabelCounter(remainingCoinsInPile);

                    LeanTween.delayedCall(springCoinSpeed / 2, () =>
                    {
                        SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.coinPickUp);
                    });
                }).setOnComplete(() =>
                {
                    coin.SetActive(false);
                    CoinLabelUpdate(1);

                    // The label hides only when the count reaches exactly zero. That also requires
                    // the excess-coin subtraction scheduled in CoinPileSpawn to have run already.
                    if (remainingCoinsInPile == 0)
                    {
                        freeGiftCoinLabelParent.SetActive(false);
                    }
                });
            });
        }

        // This cleanup runs on a fixed timer, not when the last coin lands.
        LeanTween.delayedCall(1.5f, () =>
        {
            foreach (GameObject coin in spawnedCoinPile)
            {
                coin.SetActive(false);
            }

            //Save the collect		
            GameMemory.Instance.SaveGame(true, true);
            freeGiftSpawner.HideFreeGiftPanel();
        });
    }

    /// <summary>
    /// Writes the same count to the label and its shadow.
    /// </summary>
    private void FreeGiftCoinLabelCounter(int coinsLeftToTween)
    {
        freeGiftCoinLabel.text = coinsLeftToTween.ToString();
        freeGiftCoinLabelShadow.text = coinsLeftToTween.ToString();
    }

    #endregion

    #region Score and XP System ||

    /// <summary>
    /// Sets the score text, adding a 1.3 punch of the score panel when requested.
    /// </summary>
    public void ScoreUpdateCurrentScore(int totalScore, bool scoreBounce)
    {
        if (scoreBounce)
        {
            ScoreBouncePanel(1.3f);
        }

        currentScoreLabel.text = totalScore.ToString();
        currentScoreLabelShadow.text = totalScore.ToString();
    }

    /// <summary>
    /// If a punch is still running, it is cancelled and the scale reset to one, so each punch
    /// starts from rest and scales never accumulate.
    /// </summary>
    public void ScoreBouncePanel(float bounceScale)
    {
        if (LeanTween.isTweening(scoreBouncePanelTweenID))
        {
            LeanTween.cancel(scoreBouncePanelTweenID);
            scoreLabelBounceParent.transform.localScale = Vector3.one;
        }

        scoreBouncePanelTweenID = LeanTween.scale(scoreLabelBounceParent, new Vector3(bounceScale, bounceScale, bounceScale), 0.5f).setEase(LeanTweenType.punch).id;
    }

    #endregion

    #region Scene Transition ||
    /// <summary>
    /// Activates the loading panel and scales it to scaleTo. At the end it turns on the hole
    /// blocker and then calls OnComplete, which may be null. SceneTransitionExpand performs the
    /// reverse.
    /// </summary>
    public void SceneTransitionShrink(System.Action OnComplete = null)
    {
        loadingPanel.SetActive(true);
        LeanTween.scale(loadingPanel, scaleTo, scaleTime).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            holeBlocker.SetActive(true);

            if (OnComplete != null)
                OnComplete();
        });
    }
    /// <summary>
    /// Turns the hole blocker off first, then scales the panel back to scaleFrom. It sets that
    /// scale exactly and deactivates the panel when the tween ends.
    /// </summary>
    public void SceneTransitionExpand()
    {
        holeBlocker.SetActive(false);
        LeanTween.scale(loadingPanel, scaleFrom, scaleTime).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            loadingPanel.transform.localScale = scaleFrom;
            loadingPanel.SetActive(false);

        });
    }
    #endregion

    #region Character Select ||

    /// <summary>
    /// Raises the carousel spring to 1000 around the CenterOn call, then puts back the strength
    /// read in Awake.
    /// </summary>
    public void CenterOnCurrentCharacter(int index)
    {
        itemGrid.GetComponent<UICenterOnChild>().springStrength = 1000;
        itemGrid.GetComponent<UICenterOnChild>().CenterOn(itemGrid.GetComponent<UIGrid>().GetChild(index));
        itemGrid.GetComponent<UICenterOnChild>().springStrength = savedStrength;
    }

    /// <summary>
    /// Centres the child whose grid index is the current centred index plus modifier, for example
    /// -1 for the previous item or +1 for the next.
    /// </summary>
    void CycleCharacter(int modifier)
    {
        itemGrid.GetComponent<UICenterOnChild>().CenterOn(itemGrid.GetComponent<UIGrid>().GetChild(itemGrid.GetComponent<UIGrid>().GetIndex(itemGrid.GetComponent<UICenterOnChild>().centeredObject.transform) + modifier));
    }

    /// <summary>
    /// For an owned character, either switches on random mode with a random owned pick or fixes the
    /// chosen sheet, then closes. For a character not owned, quest rewards do nothing. Otherwise it
    /// unlocks directly when purchasing is disabled, or starts a store purchase that calls
    /// UnlockCharacter when it succeeds.
    /// </summary>
    public void SelectCharacter()
    {
        characterInFocus = itemGrid.GetComponent<UICenterOnChild>().centeredObject.GetComponent<CharacterSelectItem>().selectedSheet;

        if (GameMemory.Instance.CharacterIsOwned(characterInFocus.id))
        {
            if (itemGrid.GetComponent<UICenterOnChild>().centeredObject.GetComponent<CharacterSelectItem>().pickRandomCharacter)
            {
                GameManager.Instance.RandomCharacterMode = true;
                SetNewRandomCharacter();
                GameManager.Instance.UpdateWorldInfo();
            }
            else
            {
                GameManager.Instance.RandomCharacterMode = false;
                GameManager.Instance.worldInfo.CurrentCharacter = characterInFocus;
                GameMemory.Instance.SelectedCharacterIndex = DiscoHelper.GetCharacterIndex(characterInFocus);

                // From the house the world updates now; from the game scene the update is deferred
                // by flag until the scene loads.
                if (!enteredFromGameScene)
                {
                    GameManager.Instance.UpdateWorldInfo();
                }
                else
                {
                    GameManager.Instance.UpdateWorldInfoOnLoad = true;
                }
            }

            CloseCharacterSelect();
        }
        else
        {
            //If quest reward, cancel
            if (characterInFocus.isQuestReward)
                return;

            if (GameManager.Instance.disablePurchasing)
            {
                UnlockCharacter(characterInFocus.id);
            }
            else
            {
                IAPManager.Instance.InitiatePurchase(characterInFocus.productID, UnlockCharacter);
            }
        }
    }

    /// <summary>
    /// In trial mode the id argument is ignored: the trial character from gameOverTrial is unlocked
    /// and selected, the trial ends, and the trial-buy gift is shown. Otherwise the sheet of the
    /// currently centred carousel item is unlocked.
    /// </summary>
    public void UnlockCharacter(int id)
    {
        if (GameManager.Instance.CharacterTrialMode)
        {
            GameManager.Instance.DisableCharacterTrial(true);

            GameMemory.Instance.UnlockAndSaveCharacter(gameOverTrial.CharacterToTry.id);
            GameMemory.Instance.SelectedCharacterIndex = DiscoHelper.GetCharacterIndex(gameOverTrial.CharacterToTry);
            GameManager.Instance.worldInfo.CurrentCharacter = gameOverTrial.CharacterToTry;
            ShowFreeGiftTrialChar();
        }
        else
        {
            GameMemory.Instance.UnlockAndSaveCharacter(itemGrid.GetComponent<UICenterOnChild>().centeredObject.GetComponent<CharacterSelectItem>().selectedSheet.id);
            GameManager.Instance.worldInfo.CurrentCharacter = characterInFocus;
            // Here the saved index is the item's grid position, while SelectCharacter derives it
            // through DiscoHelper.
            GameMemory.Instance.SelectedCharacterIndex = itemGrid.GetComponent<UIGrid>().GetIndex(itemGrid.GetComponent<UICenterOnChild>().centeredObject.transform);
            
            
            if (!enteredFromGameScene)
            {
                GameManager.Instance.UpdateWorldInfo();
            }
            else
            {
                GameManager.Instance.UpdateWorldInfoOnLoad = true;
            }

            UpdateCharactersOwnedLabel();

            if(refreshHouseDecoration != null)
            {
                refreshHouseDecoration();
            }

            // Id -2 is the entry UpdateCharacterInfo labels as the coin doubler. Owning it sets
            // the flag that EnableSpringCoin reads to send a second coin.
            if (GameManager.Instance.worldInfo.CurrentCharacter.id == -2)
            {
                GameMemory.Instance.CoinDoublerActivated = true;
            }


            CloseCharacterSelect();
        }
    }

    /// <summary>
    /// Undoes ShowCharacerSelectPanel. It removes its own back-button entry, resets the character's
    /// rotation, re-enables the main camera, hides the content, and parks the panel at y -1000
    /// instead of deactivating it straight away. It then either plays the closet exit and unfreezes
    /// input after 0.5 s, or blocks the next interstitial and loads the game scene. Finally it
    /// saves, clears enteredFromGameScene and restores the ambient light.
    /// </summary>
    private void CloseCharacterSelect()
    {
        GameManager.Instance.BackButtonHistoryRemove(CloseCharacterSelect);

        GameManager.Instance.ActivePlayer.characterHolder.transform.eulerAngles = Vector3.zero;

        GameManager.Instance.ActiveCamera.ToggleMainCameraRendering(true);

        ContentToHide.SetActive(false);
        characterSelectPanel.transform.localPosition = new Vector3(0, -1000, 0);

        int id = 0;
        LeanTween.cancel(id);
        // Two seconds later the panel is deactivated only if its content is still hidden, so
        // reopening it in that window keeps it alive.
        id = LeanTween.delayedCall(2f, () =>
        {
            if (!ContentToHide.activeSelf)
            {
                ShowCharacerSelectPanel(false);
            }
        }).id;

        if (!enteredFromGameScene)
        {
            if (exitClosetCharacterAnimation != null)
            {
                exitClosetCharacterAnimation();
            }

            LeanTween.delayedCall(0.5f, () =>
            {
                GameManager.Instance.MovementInputFrozen = false;
            });
        }
        else
        {
            FyberManager.Instance.BlockNextInterstitialRequest();
            GameManager.Instance.LoadGameScene();
        }

        GameMemory.Instance.SaveGame(true, true);
        enteredFromGameScene = false;

        //Reset to Ambient colour for house
        RenderSettings.ambientLight = sceneAmbientColour;
        RenderSettings.ambientIntensity = sceneAmbientColourIntensity;
    }

    /// <summary>
    /// Runs each time the carousel centres an item. Sheet id -1 is the random entry, with a
    /// localised name and no level; id -2 shows the coin-doubler label until the doubler is active.
    /// </summary>
    public void UpdateCharacterInfo(GameObject character)
    {
        CharacterSelectItem selectItem = character.GetComponent<CharacterSelectItem>();

        if (youFoundLabel.activeSelf)
        {
            youFoundLabel.SetActive(false);
        }

        if (selectItem.selectedSheet.showAsRare)
        {
            rareLabel.SetActive(true);
        }
        else
        {
            rareLabel.SetActive(false);
        }

        if(selectItem.selectedSheet.id == -2 && !GameMemory.Instance.CoinDoublerActivated)
        {
            coinDoublerLabel.SetActive(true);
        }
        else
        {
            coinDoublerLabel.SetActive(false);
        }

        //Set Character Name Label
        if (selectItem.selectedSheet.id == -1)
        {
            string characterName = I2.Loc.ScriptLocalization.Get("CharacterSelect/Random");
            characterNameLabel.text = characterName;
            characterNameLabelShadow.text = characterName;
        }
        else
        {
            characterNameLabel.text = selectItem.selectedSheet.characterName;
            characterNameLabelShadow.text = selectItem.selectedSheet.characterName;
        }

        //Set Level Label Visibility And Text
        if (GameMemory.Instance.CharacterIsOwned(selectItem.selectedSheet.id) && selectItem.selectedSheet.id != -1)
        {
            characterLevelLabelParent.SetActive(true);

            // A stored level equal to the number of level entries plus one counts as max. For
            // example, 5 entries make level 6 show "Max Level".
            if (GameMemory.Instance.CharacterLevelGet(selectItem.selectedSheet.id) == GameManager.Instance.characterLevels.levels.Length + 1)
            {                
                characterLevelLabelToShow = I2.Loc.ScriptLocalization.Get("CharacterSelect/Max Level");
                characterLevelLabel.color = GameManager.Instance.colorConfig.characterSelectLevelMax;
            }
            else
            {
                characterLevelLabelToShow = I2.Loc.ScriptLocalization.Get("CharacterSelect/LevelX");
                // The localised template's "{X}" is replaced with the stored level number.
                characterLevelLabelToShow = characterLevelLabelToShow.Replace("{X}", GameMemory.Instance.CharacterLevelGet(selectItem.selectedSheet.id).ToString());
                characterLevelLabel.color = GameManager.Instance.colorConfig.characterSelectLevelDefault;
            }
        }
        else
        {
            characterLevelLabelParent.SetActive(false);
        }

        //Set Level Label Text
        characterLevelLabel.text = characterLevelLabelToShow;
        characterLevelLabelShadow.text = characterLevelLabelToShow;

        //Update Select AND Buy Button
        if (GameMemory.Instance.CharacterIsOwned(selectItem.selectedSheet.id))
        {
            characterPriceParent.SetActive(false);
            questBall.SetActive(false);
            characterPlayIcon.SetActive(true);

            characterSelectButton.defaultColor = GameManager.Instance.colorConfig.buttonGreen;
            characterSelectButton.pressed = GameManager.Instance.colorConfig.buttonGreenDown;

            characterSelectButtonTween.enabled = true;
        }
        else
        {
            characterPriceParent.SetActive(!selectItem.selectedSheet.isQuestReward);
            questBall.SetActive(selectItem.selectedSheet.isQuestReward);
            characterPlayIcon.SetActive(false);

            // The scale is reset because disabling the pulse tween leaves it at whatever scale it
            // had reached.
            characterSelectButton.transform.parent.localScale = Vector3.one;
            characterSelectButtonTween.enabled = false;

            //If quest reward, show unlock level
            if (selectItem.selectedSheet.isQuestReward)
            {
                questBallLabel.text = selectItem.selectedSheet.questUnlockLevel.ToString();
            }
            else //Buying w/ real money or find for free
            {
                if(GameManager.Instance.disablePurchasing)
                {
                    realPriceLabel = "Buy";
                }
                else
                {
                    realPriceLabel = IAPManager.Instance.GetProductPrice(selectItem.selectedSheet.productID);
                }

                characterPriceLabel.text = realPriceLabel;
                characterPriceLabelShadow.text = realPriceLabel;
            }

            characterSelectButton.defaultColor = GameManager.Instance.colorConfig.buttonOrange;
            characterSelectButton.pressed = GameManager.Instance.colorConfig.buttonOrangeDown;
        }
    }

    /// <summary>
    /// Picks a random owned character, stores its index, and swaps only the player model. The full
    /// world update waits for the next load through UpdateWorldInfoOnLoad.
    /// </summary>
    public void SetNewRandomCharacter()
    {
        GameManager.Instance.worldInfo.CurrentCharacter = GameManager.Instance.characterCollection.FetchRandomOwnedCharacter();
        GameMemory.Instance.SelectedCharacterIndex = DiscoHelper.GetCharacterIndex(GameManager.Instance.worldInfo.CurrentCharacter);
        GameManager.Instance.UpdatePlayerModelOnly();
        GameManager.Instance.UpdateWorldInfoOnLoad = true;
    }

    /// <summary>
    /// Regenerates the character lists before counting, then shows "owned / total".
    /// </summary>
    public void UpdateCharactersOwnedLabel()
    {
        GameManager.Instance.characterCollection.GenerateCharacterLists();
        ownedCharactersAmount.text = GameManager.Instance.characterCollection.ownedCharacters.Count.ToString() + " / " + GameManager.Instance.characterCollection.characters.Length.ToString();
    }

    #endregion

    #region Preview Toggles and Panels ||
    void ShowPanel(GameObject panel, bool show)
    {
        panel.SetActive(show);
    }

    /// <summary>
    /// The side label is hidden whether the panel is shown or hidden.
    /// </summary>
    public void ShowIngameGuiPanel(bool show)
    {
        sideLabel.Hide();
        ShowPanel(ingameGuiPanel, show);
    }

    /// <summary>
    /// If the panel is already active, it is deactivated first so that showing it again always runs
    /// a fresh activation. Opening registers the back-button close, handles the tutorial closet
    /// step, turns off main camera rendering, shows the content at the origin, enables dragging
    /// after 0.2 s, swaps in a fixed ambient light and stops the confetti. Closing only disables
    /// dragging.
    /// </summary>
    public void ShowCharacerSelectPanel(bool toggle)
    {
        if (characterSelectPanel.activeSelf)
        {
            characterSelectPanel.SetActive(false);
        }

        characterSelectPanel.SetActive(toggle);

        if (toggle)
        {
            GameManager.Instance.BackButtonHistoryAdd(CloseCharacterSelect);

            if(TutorialProgress.TutorialInProgress && TutorialProgress.IsEventCompleted(TutorialState.HOUSE_ENTERED) && !TutorialProgress.IsEventCompleted(TutorialState.CLOSET_VISITED))
            {
                TutorialProgress.MarkEventAsCompleted(TutorialState.CLOSET_VISITED);
                DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_13_CLOSET_VISITED);
                if(houseTutorialClosetVisited != null)
                {
                    houseTutorialClosetVisited();
                }
            }

            GameManager.Instance.ActiveCamera.ToggleMainCameraRendering(false);
            ContentToHide.SetActive(true);
            characterSelectPanel.transform.localPosition = Vector3.zero;

            // The drag collider waits 0.2 s after opening, so the carousel only takes drags after
            // that short delay.
            LeanTween.delayedCall(0.2f, () =>
            {
                dragCollider.enabled = true;
            });
            
            //Do Lighting Checks for cosmetics
            sceneAmbientColour = RenderSettings.ambientLight;
            sceneAmbientColourIntensity = RenderSettings.ambientIntensity;
            RenderSettings.ambientLight = new Color32(124, 115, 115, 255);
            RenderSettings.ambientIntensity = 1.0f;

            //Stop particles
            confettiParticles.SetActive(false);
        }
        else
        {
            dragCollider.enabled = false;
        }
    }
    /// <summary>
    /// Hiding also stops any iTween running on this manager's GameObject.
    /// </summary>
    public void ScorePanelToggle(bool toggle)
    {
        if (!toggle)
        {
            iTween.Stop(this.gameObject);
        }
        ShowPanel(scorePanel, toggle);

    }
    /// <summary>
    /// Showing rebuilds the sub-panels. Hiding clears the darkness layer to full transparency and
    /// allows the video offer again.
    /// </summary>
    public void GameOverPanelToggle(bool toggle)
    {
        gameOverPanel.SetActive(toggle);
        if (toggle)
        {
            UpdateGameOverSubPanel();
        }
        else
        {
            darknessLayer.color = new Color(0, 0, 0, 0);
            canShowMoreAdsThisSession = true;
        }
    }

    /// <summary>
    /// Swaps the game-over panel for the options panel; HideOptionsPanel performs the reverse.
    /// </summary>
    public void ShowOptionsPanel()
    {
        gameOverPanel.SetActive(false);
        optionsPanel.SetActive(true);
    }

    public void HideOptionsPanel()
    {
        gameOverPanel.SetActive(true);
        optionsPanel.SetActive(false);
    }

    /// <summary>
    /// Spends PriceForCharacters through a negative CoinLabelUpdate, hides the coin panel and main
    /// camera rendering, shows the unlock panel, and records that the prize was taken.
    /// </summary>
    public void ShowCharacterUnlockPanel()
    {
        CoinLabelUpdate(-GameSettings.PriceForCharacters);
        CoinPanelToggle(false);

        GameManager.Instance.ActiveCamera.ToggleMainCameraRendering(false);

        gameOverPanel.SetActive(false);
        unlockCharacterPanel.SetActive(true);

        DiscoLytics.GameOverData.PrizeTaken = true;
    }

    /// <summary>
    /// The first free gift taken during the tutorial uses the tutorial gift type and completes that
    /// step; later gifts use the normal type and are recorded for analytics.
    /// </summary>
    public void ShowFreeGiftPanel()
    {
        gameOverPanel.SetActive(false);

        FyberManager.Instance.VideoPlacement = FyberManager.RewardedVideoPlacement.GAME_OVER;

        if (TutorialProgress.TutorialInProgress && !TutorialProgress.IsEventCompleted(TutorialState.FREE_GIFT_TAKEN))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialState.FREE_GIFT_TAKEN);
            DiscoLytics.TutorialProgressEvent(DiscoLytics.TutorialProgressEventSteps.TUTORIAL_STEP_10_FREE_GIFT_TAKEN);
            freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.FreeGiftTutorial);
        }
        else
        {
            freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.FreeGift);
            DiscoLytics.GameOverData.GiftTaken = true;
        }
    }

    public void ShowFreeGiftHouse()
    {
        freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.FreeGift);
    }

    public void ShowFreeGiftVideo()
    {
        gameOverPanel.SetActive(false);
        freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.VideoAd);
    }

    public void ShowFreeGiftTrialChar()
    {
        gameOverPanel.SetActive(false);
        freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.TrialCharBuy);
    }

    /// <summary>
    /// Sets up the level-up gift and then stores the number of coins it should award.
    /// </summary>
    public void ShowFreeGiftLevelUp(int coinsToSpawn)
    {
        gameOverPanel.SetActive(false);
        freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.LevelUpReward);
        freeGiftSpawner.LevelUpRewardSize = coinsToSpawn;
    }
    #endregion

    #region GameOver Panel ||

    #region Game Over Panels ||
    /// <summary>
    /// Rebuilds the game-over contents. It hides the previous panels, hides the bottom bar, cleans
    /// up the trial and restarts the XP bar. Without a level-up, the panels are chosen in priority
    /// order: tutorial steps, trial mode, then a quest-reward character, an affordable character or
    /// ready gift, a due trial, a like offer, a rate offer, and finally a video offer with a
    /// not-ready panel.
    /// </summary>
    private void UpdateGameOverSubPanel()
    {
        foreach (GameObject panel in panelsToShow)
        {
            panel.SetActive(false);
        }

        panelsToShow.Clear();

        ToggleBottomBar(false);

        gameOverTrial.CleanUp();

        //Reset XP Bar
        gameOverXpBar.gameObject.SetActive(false);

        bool levelUp = false;
        bool hideInteractions = false;
        bool toggleBottomBar = true;

        // The lambda captures the local, so levelUp is already true below only if
        // StartExperienceBar invokes OnLevelUp during the call itself.
        gameOverXpBar.OnLevelUp = () =>
        {
            levelUp = true;
        };

        gameOverXpBar.gameObject.SetActive(true);
        gameOverXpBar.StartExperienceBar();

        ShowExperienceBar(levelUp);

        //Left
        if(!TutorialProgress.TutorialInProgress)
        {
            gameOverSendEmailPanel.SetActive(GameManager.Instance.enableSendEmailPanel);
        }

        //Right
        if (!levelUp)
        {
            if(TutorialProgress.TutorialInProgress && !TutorialProgress.IsInDevMode)
            {
                if(!TutorialProgress.IsEventCompleted(TutorialState.FREE_GIFT_TAKEN))
                {
                    // In the tutorial, the first play of a session shows only a highlighted Play
                    // button; later plays offer the free gift panel.
                    if(DiscoLytics.SessionData.TotalPlaysInSession > 1)
                    {
                        bottomBarController.Show(BottomBarController.BottomButtonType.NONE, false, false, false, false, true);
                        panelsToShow.Add(gameOverFreeGiftPanel);
                        ShowGameOverPanels();
                    }
                    else
                    {
                        bottomBarController.Show(BottomBarController.BottomButtonType.PLAY, true, false, false, false, true);
                        bottomBarController.ShowTutorialDarknessHighlight();
                    }
                }
                else if(!TutorialProgress.IsEventCompleted(TutorialState.CHARACTER_UNLOCKED))
                {
                    bottomBarController.Show(BottomBarController.BottomButtonType.NONE, false, false, false, false, true);
                    panelsToShow.Add(gameOverRewardPanel);
                    ShowGameOverPanels();
                }
                else
                {
                    bottomBarController.Show(BottomBarController.BottomButtonType.HOME, false, true, false, false, true);
                    bottomBarController.ShowTutorialDarknessHighlightHome();
                }
            }
            else
            {
                if (!GameManager.Instance.CharacterTrialMode)
                {
                    if (!QuestManager.Instance.DoShowQuestRewardCharacter())
                    {
                        // Shows a pair of panels, each in its ready or not-ready form. For
                        // example, gold 50 with price 100 and a ready gift shows RewardNotReady
                        // and FreeGift.
                        if ( GameMemory.Instance.CurrentGold >= GameSettings.PriceForCharacters || FreeGiftController.instance.CheckIfReady())
                        {
                            if (GameMemory.Instance.CurrentGold >= GameSettings.PriceForCharacters)
                            {
                                panelsToShow.Add(gameOverRewardPanel);
                                DiscoLytics.GameOverData.PrizeShown = true;
                            }
                            else
                            {
                                panelsToShow.Add(gameOverRewardNotReadyPanel);
                            }

                            if (FreeGiftController.instance.CheckIfReady())
                            {
                                panelsToShow.Add(gameOverFreeGiftPanel);
                                DiscoLytics.GameOverData.GiftShown = true;
                            }
                            else
                            {
                                panelsToShow.Add(gameOverFreeGiftNotReadyPanel);
                            }
                        }
                        else if (GameMemory.Instance.RoundsLeftBeforeTrial <= 0 && GameManager.Instance.characterCollection.NumberOfUnownedCharacters() > 0 && GameManager.Instance.characterCollection.trialCharacters.Count > 0) //Activate Trial of Character
                        {
                            // The tier is raised to at least 1. The next trial comes after a
                            // random round count from Min to Max inclusive, since the integer
                            // Random.Range excludes its upper bound, multiplied by the tier. For
                            // example, Min 3, Max 5 and tier 2 give 6, 8 or 10 rounds.
                            int freeGiftTier = GameMemory.Instance.CurrentFreeGiftTier;

                            if (freeGiftTier <= 0)
                                freeGiftTier = 1;

                            GameMemory.Instance.RoundsLeftBeforeTrial = Random.Range(GameSettings.RoundsBetweenTrialMin, GameSettings.RoundsBetweenTrialMax + 1) * freeGiftTier;
                            GameMemory.Instance.SaveGame(true, true);

                            gameOverTrial.Setup();        
                            DiscoLytics.GameOverData.TrialShown = true;
                        }
                        else if (FacebookManager.ReadyToShow)
                        {
                            panelsToShow.Add(gameOverRewardNotReadyPanel);
                            panelsToShow.Add(gameOverLikePanel);
                            // Starts the like-panel cooldown so the offer does not return until it
                            // expires.
                            FacebookManager.SetGameOverPanelCooldown(GameSettings.FacebookLikeCooldown);

                        }
                        else if (RateAppManager.ReadyToShow)
                        {
                            panelsToShow.Add(gameOverRatePanel);
                            RateAppManager.SetGameOverPanelCooldown(GameSettings.RateAppCooldown);
                        }
                        else
                        {
                            // The video panel is offered only if no offer has been made since the
                            // game-over panel was last hidden and a video is available.
                            if (canShowMoreAdsThisSession)
                            {
                                if (FyberManager.Instance.VideoIsAvailable())
                                {
                                    canShowMoreAdsThisSession = false;

                                    panelsToShow.Add(gameOverWatchVideoPanel);
                                    DiscoLytics.GameOverData.AdShown = true;
                                }
                            }

                            // If one video's coins would reach the character price, the
                            // reward-not-ready panel is shown. Otherwise Random.Range(0, 2)
                            // returns 0 or 1 to pick one of the two not-ready panels, and the
                            // bottom bar then shows without a highlighted button.
                            if (GameMemory.Instance.CurrentGold + GameSettings.CoinsFromVideoAd >= GameSettings.PriceForCharacters)
                            {
                                panelsToShow.Add(gameOverRewardNotReadyPanel);
                            }
                            else
                            {
                                if (Random.Range(0, 2) > 0)
                                {
                                    panelsToShow.Add(gameOverRewardNotReadyPanel);
                                }
                                else
                                {
                                    panelsToShow.Add(gameOverFreeGiftNotReadyPanel);
                                }
                                hideInteractions = true;
                            }
                        }
                    }
                    else
                    {
                        // Quest-reward screens show only the quest panel and keep the bottom bar
                        // hidden.
                        panelsToShow.Add(gameOverQuestPanel);
                        toggleBottomBar = false;
                    }
                    ShowGameOverPanels();
                }
                else
                {
                    gameOverTrial.Setup();
                }
                // The second argument is highlightPlay, so when hideInteractions is true the bar
                // shows with no highlighted button.
                ToggleBottomBar(toggleBottomBar, !hideInteractions);
            }
        }
    }

    /// <summary>
    /// Showing waits gameOverDelay and then shows the bar with Play highlighted or with no
    /// highlight. Hiding happens at once.
    /// </summary>
    private void ToggleBottomBar(bool show, bool highlightPlay = true)
    {
        if (show)
        {
            if (highlightPlay)
            {
                LeanTween.delayedCall(gameOverDelay, () =>
                {
                    bottomBarController.Show(BottomBarController.BottomButtonType.PLAY, true, true, true, true, true);
                });
            }
            else
            {
                LeanTween.delayedCall(gameOverDelay, () =>
                {
                    bottomBarController.Show(BottomBarController.BottomButtonType.NONE, true, true, true, true, true);
                });
            }
        }
        else
        {
            bottomBarController.Hide();
        }
    }
    #endregion

    /// <summary>
    /// Centres the stack 80 units apart: 3 panels start at y 80, 0 and -80; 2 at 40 and -40; one at
    /// 0. Larger counts also start at 0 and step down by 80. Each panel starts 0.2 s after the one
    /// before.
    /// </summary>
    private void ShowGameOverPanels()
    {
        if(panelsToShow.Count == 3)
        {
            gameOverPanelsSpawnFrom = 80;
        }
        else if(panelsToShow.Count == 2)
        {
            gameOverPanelsSpawnFrom = 40;
        }
        else
        {
            gameOverPanelsSpawnFrom = 0f;
        }

        for (int i = 0; i < panelsToShow.Count; i++)
        {
            TweenInGameOverPanels(panelsToShow[i], gameOverPanelsSpawnFrom + -80 *i, gameOverDelay + 0.2f * i);
        }
    }

    /// <summary>
    /// Places the panel off-screen left at x -550 and slides it to x 0 over 0.25 s after the delay.
    /// </summary>
    public void TweenInGameOverPanels(GameObject panel, float yPos, float timeDelay)
    {
        panel.SetActive(true);
        panel.transform.localPosition = new Vector3(-550, yPos, 0);
        LeanTween.moveLocalX(panel, 0f, 0.25f).setDelay(timeDelay).setEase(LeanTweenType.easeOutQuad);
    }

    /// <summary>
    /// The bar sits lower, at 37.5 instead of 190, when a level-up is shown. It slides in from x
    /// -600 and only starts filling once it has arrived.
    /// </summary>
    private void ShowExperienceBar(bool levelUp)
    {
        float height = levelUp ? 37.5f : 190;
        gameOverXpBar.transform.localPosition = new Vector3(-600, height, 0);

        LeanTween.moveLocalX(gameOverXpBar.gameObject, 0f, 0.25f).setDelay(gameOverDelay).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            gameOverXpBar.FillExperienceBar();
        });
    }

    public void GameOverRestartGame()
    {
        GameManager.Instance.LoadGameScene();
    }

    public void GameOverLoadHouse()
    {
        GameManager.Instance.LoadHomeScene();
    }

    /// <summary>
    /// Records that the ad was taken before requesting the rewarded video for the game-over
    /// placement.
    /// </summary>
    public void ShowRewardedVideo()
    {
        DiscoLytics.GameOverData.AdTaken = true;

        FyberManager.Instance.ShowRewardedVideo(FyberManager.RewardedVideoPlacement.GAME_OVER);
    }

    /// <summary>
    /// Opens the page, marks it liked, and closes the game-over panel. The like gift is set up 1 s
    /// later, and the next interstitial is blocked.
    /// </summary>
    public void LikeFacebookPage()
    {
        FacebookManager.OpenFacebookPage();
        GameMemory.Instance.FacebookPageLiked = true;
        GameOverPanelToggle(false);

        LeanTween.delayedCall(1, () =>
        {
            freeGiftSpawner.Setup(FreeGiftSpawner.GiftType.FacebookLike);
        });

        FyberManager.Instance.BlockNextInterstitialRequest(); 
    }

    /// <summary>
    /// Shows the unlock panel for a quest-reward character. Unlike ShowCharacterUnlockPanel, it
    /// spends no gold.
    /// </summary>
    public void UnlockQuestReward()
    {
        rewardSpawner.IsQuestRewardCharacter = true;

        CoinPanelToggle(false);
        GameManager.Instance.ActiveCamera.ToggleMainCameraRendering(false);

        gameOverPanel.SetActive(false);
        unlockCharacterPanel.SetActive(true);
    }
    #region Rate panel
    /// <summary>
    /// Opens the rating page and marks the game as rated. Re-showing the game-over panel rebuilds
    /// its sub-panels through UpdateGameOverSubPanel.
    /// </summary>
    public void RateGame()
    {
        RateAppManager.OpenRateApp();
        GameMemory.Instance.GameRated = true;
        GameOverPanelToggle(true);

        FyberManager.Instance.BlockNextInterstitialRequest();
    }
    #endregion

    /// <summary>
    /// Opens the platform mail handler addressed to the configured support address.
    /// </summary>
    public void SendEmail()
    {
        Application.OpenURL("mailto:" + Config.BETA_SUPPORT_EMAIL);
    }

    /// <summary>
    /// Fills the localised share text's "{X}" with the current score, appends the store link, and
    /// blocks the next interstitial.
    /// </summary>
    public void Share()
    {
        string shareText = I2.Loc.ScriptLocalization.Get("ThirdParty/ShareDialog");
        shareText = shareText.Replace("{X}", GameManager.Instance.scoreManager.CurrentScore.ToString());
        string gPlayURLDF = "https://play.google.com/store/apps/details?id=com.example.discoflip";
        NativeShare.OpenNativeShareDialog(shareText + " " + gPlayURLDF);

        FyberManager.Instance.BlockNextInterstitialRequest();
    }
    #endregion

    #region BeatGUI ||

    /// <summary>
    /// Places the heart panel at y 180, sets up and shows the quests, then starts the pre-bars
    /// before the first beat.
    /// </summary>
    public void SetupIngameStartUI()
    {
        heartPanel.transform.localPosition = new Vector3(0.0f, 180f, 0f);
        QuestManager.Instance.Setup();
        questGUI.ShowOverview();
        StartPreBars();
    }

    /// <summary>
    /// On each beat while a game runs or the tutorial is unfinished, it scales the heart toward 2
    /// along the inspector curve over 0.3 s and fades the border alpha from 0.6 to 0 over 0.6 s.
    /// </summary>
    void MusicBeat()
    {
        if (GameManager.Instance.GameIsRunning || !GameMemory.Instance.TutorialCompleted)
        {
            LeanTween.scale(heartBeatObject, new Vector3(2f, 2f, 2f), 0.3f).setEase(heartBeatAnimationCurve);
            LeanTween.value(0.6f, 0, 0.6f).setOnUpdate((float value) =>
            {
                beatBorder.color = new Color(1, 1, 1, value);
            });
        }
    }

    /// <summary>
    /// Brings in only the L2/R2 pair from ±285 over 1.5 s, fading in after 0.475 s. The first beat
    /// then uses L1/R1, because firstWave starts true.
    /// </summary>
    void StartPreBars()
    {
        BeatBarTween(heartRateBarL2, heartRateBarSpriteL2, -BEAT_BARS_TARGET_X, -285f, 1.5f, 0.475f);
        BeatBarTween(heartRateBarR2, heartRateBarSpriteR2, BEAT_BARS_TARGET_X, 285f, 1.5f, 0.475f);
    }

    /// <summary>
    /// Each beat sends one pair from ±380 to ±40 over 2 s, fading in after 0.95 s, and flips
    /// firstWave so the other pair goes next.
    /// </summary>
    public void UpdateBeatBars()
    {
        if (GameManager.Instance.GameIsRunning || !GameMemory.Instance.TutorialCompleted)
        {
            if (firstWave)
            {
                BeatBarTween(heartRateBarL1, heartRateBarSpriteL1, -BEAT_BARS_TARGET_X, -BEAT_BARS_SPAWN_DISTANCE, 2f, 0.95f);
                BeatBarTween(heartRateBarR1, heartRateBarSpriteR1, BEAT_BARS_TARGET_X, BEAT_BARS_SPAWN_DISTANCE, 2f, 0.95f);
                firstWave = false;
            }
            else if (!firstWave)
            {
                BeatBarTween(heartRateBarL2, heartRateBarSpriteL2, -BEAT_BARS_TARGET_X, -BEAT_BARS_SPAWN_DISTANCE, 2f, 0.95f);
                BeatBarTween(heartRateBarR2, heartRateBarSpriteR2, BEAT_BARS_TARGET_X, BEAT_BARS_SPAWN_DISTANCE, 2f, 0.95f);
                firstWave = true;
            }
        }
    }

    /// <summary>
    /// Resets the alpha to 0, then moves the bar from fromX to targetX while its height shrinks
    /// from 300 to 120 with ease-in, both over timeMultiplier seconds. It fades in over 0.25 s
    /// after fadeInDelay. For example, multiplier 2 and delay 0.95 give a 2 s move with the fade
    /// done by 1.2 s.
    /// </summary>
    void BeatBarTween(GameObject beatBar, UISprite sprite, float targetX, float fromX, float timeMultiplier, float fadeInDelay)
    {
        sprite.color = new Color(1f, 1f, 1f, 0f);

        LeanTween.moveLocalX(beatBar, targetX, 1f * timeMultiplier).setFrom(fromX);
        LeanTween.value(300f, 120f, 1f * timeMultiplier).setOnUpdate((float value) =>
        {
            sprite.height = (int)value;
        }).setEase(LeanTweenType.easeInQuad);
        LeanTween.value(0, 1f, 0.25f).setDelay(fadeInDelay).setOnUpdate((float value) =>
        {
            sprite.color = new Color(1, 1, 1, value);
        }).setEase(LeanTweenType.easeInQuad);
    }

    /// <summary>
    /// Puts all four bars back to x ±330, keeping their y, fully opaque white and 300 high. It sets
    /// firstWave so the next beat starts with L1/R1.
    /// </summary>
    public void StopHeartRateBars()
    {
        firstWave = true;
        heartRateBarL1.transform.localPosition = new Vector3(-330f, heartRateBarL1.transform.localPosition.y, 0f);
        heartRateBarR1.transform.localPosition = new Vector3(330f,  heartRateBarR1.transform.localPosition.y, 0f);
        heartRateBarL2.transform.localPosition = new Vector3(-330f, heartRateBarL2.transform.localPosition.y, 0f);
        heartRateBarR2.transform.localPosition = new Vector3(330f,  heartRateBarR2.transform.localPosition.y, 0f);

        heartRateBarSpriteL1.color = Color.white;
        heartRateBarSpriteL2.color = Color.white;
        heartRateBarSpriteR1.color = Color.white;
        heartRateBarSpriteR2.color = Color.white;

        heartRateBarSpriteL1.height = 300;
        heartRateBarSpriteL2.height = 300;
        heartRateBarSpriteR1.height = 300;
        heartRateBarSpriteR2.height = 300;
    }
    /// <summary>
    /// Slides the heart panel down to local y -50 over 0.5 s.
    /// </summary>
    public void LowerDiscoBall()
    {
        LeanTween.moveLocalY(heartPanel, -50, 0.5f).setEase(LeanTweenType.easeOutQuad);
    }
    #endregion 
    
    void Update()
    {
    }
    #endregion
}
