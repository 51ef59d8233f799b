// The GUI of the Init scene: GuiManager with its panels and child systems, as NGUI widgets without art.
using UnityEngine;

/// <summary>
/// Each panel is an object with a UIPanel, so the screen (`show`) lists it while it is active; the
/// widgets the code reads sit under the panel that shows them. Static captions that a scene would
/// carry (button texts, panel titles) are set on labels, so the screen reads plainly.
/// </summary>
public static class Gui
{
    public static void Build(GameObject parent)
    {
        // Everything below hangs under this GuiManager object, and every GuiManager field is
        // assigned here before the scene runs. The only outside inputs are parent's GameMemory
        // child and its GameManager component, which BuildInit creates before calling Build.
        GameObject root = Builder.Go("GuiManager", parent);
        GuiManager gui = root.AddComponent<GuiManager>();
        gui.guiCamera = Builder.Add<Camera>("GuiCamera", root);
        gui.darknessLayer = Builder.Add<UISprite>("darknessLayer", root);
        // Alpha 0 makes the darkness layer fully transparent at the start; because its RGB is
        // black, raising only the alpha darkens the screen.
        gui.darknessLayer.color = new Color(0, 0, 0, 0);
        gui.springCoinSpeed = 0.5f;
        gui.scaleTime = 0.4f;
        gui.scaleFrom = new Vector3(20, 20, 1);
        gui.scaleTo = Vector3.one;

        // In-game: the beat bars and the score.
        gui.ingameGuiPanel = Builder.Panel("ingameGuiPanel", root, false);
        gui.heartPanel = Builder.Go("heartPanel", gui.ingameGuiPanel);
        gui.heartRateBarSpriteL1 = Builder.Add<UISprite>("heartRateBarL1", gui.heartPanel);
        gui.heartRateBarSpriteL2 = Builder.Add<UISprite>("heartRateBarL2", gui.heartPanel);
        gui.heartRateBarSpriteR1 = Builder.Add<UISprite>("heartRateBarR1", gui.heartPanel);
        gui.heartRateBarSpriteR2 = Builder.Add<UISprite>("heartRateBarR2", gui.heartPanel);
        // The bar fields come in pairs: the UISprite fields and these GameObject fields point at
        // the same four objects.
        gui.heartRateBarL1 = gui.heartRateBarSpriteL1.gameObject;
        gui.heartRateBarL2 = gui.heartRateBarSpriteL2.gameObject;
        gui.heartRateBarR1 = gui.heartRateBarSpriteR1.gameObject;
        gui.heartRateBarR2 = gui.heartRateBarSpriteR2.gameObject;
        // Fill takes the object to build under and the names of gui fields, and later lines read
        // those fields back (characterPriceParent, questBall). So a field must be named in a Fill
        // before anything uses it.
        Builder.Fill(gui, gui.heartPanel, "heartBeatObject", "beatBorder");

        gui.scorePanel = Builder.Panel("scorePanel", root, false);
        gui.scoreLabelBounceParent = Builder.Go("scoreLabelBounceParent", gui.scorePanel);
        Builder.Fill(gui, gui.scoreLabelBounceParent, "currentScoreLabel", "currentScoreLabelShadow");

        gui.coinPanel = Builder.Panel("coinPanel", root, false);
        gui.bounceParent = Builder.Go("bounceParent", gui.coinPanel);
        Builder.Fill(gui, gui.bounceParent, "coinLabel", "coinLabelShadow");
        Builder.Fill(gui, gui.coinPanel, "coinIcon");
        // Many names the copies by index, so the six objects are "springCoin 0" to "springCoin 5".
        gui.springCoins = Many("springCoin", gui.coinPanel, 6);

        // The closet. The grid stays active with its panel, so CharacterCollection finds "Grid".
        gui.characterSelectPanel = Builder.Panel("characterSelectPanel", root, false);
        gui.itemGrid = Builder.Go("Grid", gui.characterSelectPanel);
        // UIGrid lays out the grid's children and UICenterOnChild snaps the view onto one of them;
        // both sit on the object named "Grid".
        gui.itemGrid.AddComponent<UIGrid>();
        gui.itemGrid.AddComponent<UICenterOnChild>();
        gui.dragCollider = Builder.Box(Builder.Go("dragArea", gui.characterSelectPanel), 700, 400, 1, true, false);
        // A drag ends with the grid centred on a child (UICenterOnChild.CenterOn -> onCenter ->
        // UpdateCharacterInfo): the press names the child's index.
        Builder.Bind(gui.dragCollider.gameObject, gui, nameof(GuiManager.CenterOnCurrentCharacter));
        gui.ContentToHide = Builder.Go("ContentToHide", gui.characterSelectPanel, false);
        GameObject buttonParent = Builder.Go("selectButtonParent", gui.ContentToHide);
        // The TweenScale is on the button's parent rather than the button, so a scale tween
        // resizes everything under selectButtonParent together.
        gui.characterSelectButtonTween = buttonParent.AddComponent<TweenScale>();
        gui.characterSelectButton = Builder.Add<UIButton>("selectButton", buttonParent);
        Builder.Bind(gui.characterSelectButton.gameObject, gui, nameof(GuiManager.SelectCharacter));
        Builder.Fill(gui, gui.ContentToHide, "characterNameLabel", "characterNameLabelShadow", "characterPriceParent", "characterPlayIcon",
            "confettiParticles", "youFoundLabel", "coinDoublerLabel", "ownedCharactersAmount", "characterLevelLabelParent", "rareLabel", "questBall");
        // This reads characterPriceParent, which the Fill above has just assigned; the next two
        // lines do the same with characterLevelLabelParent and questBall, so all three must stay
        // after it.
        Builder.Fill(gui, gui.characterPriceParent, "characterPriceLabel", "characterPriceLabelShadow");
        Builder.Fill(gui, gui.characterLevelLabelParent, "characterLevelLabel", "characterLevelLabelShadow");
        Builder.Fill(gui, gui.questBall, "questBallLabel");
        Caption(gui.youFoundLabel, "You found");
        Caption(gui.coinDoublerLabel, "Doubles every coin");
        Caption(gui.rareLabel, "Rare character");
        // These five start hidden. They are captioned first, so they already carry their text when
        // code shows them.
        Builder.Off(gui.youFoundLabel, gui.coinDoublerLabel, gui.rareLabel, gui.questBall, gui.confettiParticles);

        gui.optionsPanel = Builder.Panel("optionsPanel", root, false);
        // Transform.Find with a plain name searches only parent's direct children, so the
        // "GameMemory" child must exist before Build is called. Otherwise Find gives null and the
        // GetComponent call throws.
        Options(gui, parent.transform.Find("GameMemory").GetComponent<GameMemory>());

        gui.unlockCharacterPanel = Builder.Panel("unlockCharacterPanel", root, false);
        // Prize adds the RewardSpawner to unlockCharacterPanel itself, so the spawner and the
        // panel share one object.
        gui.rewardSpawner = Prize(gui.unlockCharacterPanel);

        gui.gameOverPanel = Builder.Panel("gameOverPanel", root, false);
        // GameManager must already be on parent with scoreManager set, and BuildInit does this
        // before calling Build; the Leaderboard button is bound to that ScoreManager.
        GameOver(gui, parent.GetComponent<GameManager>().scoreManager);

        gui.tutorialPanel = Builder.Panel("tutorialPanel", root, false);
        gui.questGUI = Quests(root);

        // The one-argument Fill returns the component it was given, so the SideLabel can be
        // created, filled and stored in one expression.
        gui.sideLabel = Builder.Fill(Builder.Add<SideLabel>("SideLabel", root, false));
        gui.soundRecommended = Splash(root);
        gui.tutorialGUI = TutorialCursors(root);

        FreeGiftSpawner gifts = Builder.Add<FreeGiftSpawner>("FreeGiftSpawner", root);
        // The free-gift panel is a child of the FreeGiftSpawner object rather than of root, so
        // deactivating the spawner's object also hides the panel.
        gifts.freeGiftPanel = Builder.Panel("freeGiftPanel", gifts.gameObject, false);
        Builder.Fill(gifts, gifts.freeGiftPanel);
        // collectButton is read only after the Fill above has assigned it. Its press goes to
        // GuiManager.CoinPileCollect, not to the spawner.
        Button(gifts.collectButton, "Collect", gui, nameof(GuiManager.CoinPileCollect));
        gui.freeGiftSpawner = gifts;
        // Twenty coin objects, "coin 0" to "coin 19", sit under the free-gift panel.
        gui.freeGiftCoinPile = Many("coin", gifts.freeGiftPanel, 20);
        gui.freeGiftCoinLabelParent = Builder.Go("freeGiftCoinLabelParent", gifts.freeGiftPanel, false);
        Builder.Fill(gui, gui.freeGiftCoinLabelParent, "freeGiftCoinLabel", "freeGiftCoinLabelShadow");

        gui.loadingPanel = Builder.Panel("loadingPanel", root, false);
        // The loading panel starts at scaleFrom, which is 20 times the unit scale on x and y with
        // z kept at 1, rather than at scaleTo.
        gui.loadingPanel.transform.localScale = gui.scaleFrom;
        gui.holeBlocker = Builder.Go("holeBlocker", root, false);
        // This last Fill runs after every named field above has been set, with root as the object
        // to build under.
        Builder.Fill(gui, root);
    }

    static GameObject[] Many(string name, GameObject parent, int count)
    {
        // count fixes the array length exactly. A count of 0 gives an empty array, and a negative
        // count throws OverflowException before the loop runs.
        GameObject[] objects = new GameObject[count];
        // Each copy is named with a space and its index, for example "coin 7".
        for (int i = 0; i < count; i++) objects[i] = Builder.Go(name + " " + i, parent, false);
        return objects;
    }

    /// <summary>A static caption on a widget, as the scene's own label text.</summary>
    static GameObject Caption(GameObject go, string text)
    {
        // The label is a child named "caption" on go. go itself is returned, so Button, Panel and
        // Cursor can chain through this call.
        Builder.Label("caption", go, text);
        return go;
    }

    static GameObject Panel(string name, GameObject parent, string caption)
    {
        // Unlike Builder.Panel, this overload takes a caption as its third argument and always
        // passes false to Builder.Panel.
        return Caption(Builder.Panel(name, parent, false), caption);
    }

    /// <summary>A captioned button whose press calls target's method.</summary>
    static GameObject Button(GameObject go, string caption, Component target, string method)
    {
        // Caption runs first and returns the same object, so the press binding lands on the
        // captioned widget; callers store whatever Bind returns.
        return Builder.Bind(Caption(go, caption), target, method);
    }

    /// <summary>Each toggle reports its value to its GameMemory.OptionsToggle* method, as the scene binds it.</summary>
    static void Options(GuiManager gui, GameMemory memory)
    {
        GameObject panel = gui.optionsPanel;
        // OptionsGUI sits on the panel object itself, and its group fields point at children of
        // that same panel.
        OptionsGUI options = panel.AddComponent<OptionsGUI>();
        options.visualsGroup = Caption(Builder.Go("visualsGroup", panel), "Visuals");
        options.audioGroup = Caption(Builder.Go("audioGroup", panel), "Audio");
        options.miscGroup = Caption(Builder.Go("miscGroup", panel), "Misc");
        // The player-facing toggles bind straight to GameMemory, while the developer toggles
        // further down bind to OptionsGUI.
        options.shadows = Toggle("shadows", options.visualsGroup, "Shadows", memory, nameof(GameMemory.OptionsToggleVisualsShadows));
        options.batterySaver = Toggle("batterySaver", options.visualsGroup, "Battery saver", memory, nameof(GameMemory.OptionsToggleVisualsBatterySaver));
        options.extremeQuality = Toggle("extremeQuality", options.visualsGroup, "Extreme quality", memory, nameof(GameMemory.OptionsToggleVisualsExtremeQuality));
        // extremeQualityGameObject is the toggle's own object, kept alongside the UIToggle
        // reference.
        options.extremeQualityGameObject = options.extremeQuality.gameObject;
        options.music = Toggle("music", options.audioGroup, "Music", memory, nameof(GameMemory.OptionsToggleAudioMusic));
        options.soundEffects = Toggle("soundEffects", options.audioGroup, "Sound effects", memory, nameof(GameMemory.OptionsToggleAudioSoundEffects));
        options.pushNotifications = Toggle("pushNotifications", options.miscGroup, "Push notifications", memory, nameof(GameMemory.OptionsToggleMiscPushNotifications));
        options.restorePurchasesGameObject = Caption(Builder.Go("restorePurchases", options.miscGroup), "Restore purchases");
        options.devButton = Button(Builder.Go("devButton", panel), "Developer", options, nameof(OptionsGUI.DeveloperOptionsOpen));
        // The developer group is reached through devButton, which calls DeveloperOptionsOpen; its
        // close button is one of the group's own buttons made in the loop below.
        options.devGroup = Caption(Builder.Go("devGroup", panel, false), "Developer options");
        Toggle("godMode", options.devGroup, "God mode", options, nameof(OptionsGUI.GodMode));
        Toggle("discoConsole", options.devGroup, "Console", options, nameof(OptionsGUI.DiscoConsoleShow));
        // Each name serves three purposes: object name, visible caption and method to call. For
        // example, the GiveGold button shows "GiveGold" and calls OptionsGUI.GiveGold.
        foreach (string method in new[] { nameof(OptionsGUI.GiveGold), nameof(OptionsGUI.UnlockAllCharacters), nameof(OptionsGUI.LockAllCharacters),
            nameof(OptionsGUI.ForceStartTrialModules), nameof(OptionsGUI.DeleteSaveGame), nameof(OptionsGUI.DeveloperOptionsClose) })
            Button(Builder.Go(method, options.devGroup), method, options, method);
        // Back is bound to GuiManager.HideOptionsPanel, not to OptionsGUI.
        Button(Builder.Go("closeButton", panel), "Back", gui, nameof(GuiManager.HideOptionsPanel));
    }

    static UIToggle Toggle(string name, GameObject parent, string caption, Component target, string method)
    {
        // The toggle's object is captioned and bound like any button, and the UIToggle component
        // is what gets returned.
        UIToggle toggle = Builder.Add<UIToggle>(name, parent);
        Button(toggle.gameObject, caption, target, method);
        return toggle;
    }

    /// <summary>The prize ball screen: three balls to pick from, then the character found.</summary>
    static RewardSpawner Prize(GameObject panel)
    {
        RewardSpawner prize = panel.AddComponent<RewardSpawner>();
        Caption(panel, "Pick a ball");
        GameObject balls = Builder.Go("balls", panel);
        prize.bouncingBalls = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The balls sit 150 apart in a row: i = 0, 1, 2 gives x = -150, 0, 150.
            GameObject ball = Builder.Go("Ball " + i, balls).At(-150 + 150 * i, 0, 0);
            // A kinematic Rigidbody is moved only by code, not by physics forces, so the balls
            // hold still until a script moves them.
            ball.AddComponent<Rigidbody>().isKinematic = true;
            ball.AddComponent<MeshRenderer>();
            Builder.Box(ball, 100, 100, 100, false);
            // An enabled NGUI tweener starts playing by itself, so the ball's scale tween is
            // switched off until code plays it.
            ball.AddComponent<TweenScale>().enabled = false;
            ball.AddComponent<RewardDiscoBall>();
            prize.bouncingBalls[i] = ball;
        }
        // The despawner lies 700 below the balls, and its 2000 by 1000 box spans well past the row
        // at x = -150 to 150.
        GameObject floor = Builder.Go("ballDespawner", panel).At(0, -700, 0);
        Builder.Box(floor, 2000, 100, 1000, true);
        floor.AddComponent<RewardDespawner>();

        prize.screenFlash = Assets.Art<Material>("ScreenFlash");
        Builder.Fill(prize, panel, "directionalLight", "characterModelSpawnPoint", "confettiHolder", "labelYouFoundHolder", "labelNameHolder",
            "buttonPlay", "buttonSell", "duplicateLabelObject", "rareLabelObject");
        // labelNameHolder and buttonSell are read here only because the Fill above has just
        // assigned them.
        Builder.Fill(prize, prize.labelNameHolder, "labelName", "labelNameShadow");
        Builder.Fill(prize, prize.buttonSell, "labelSellAmount", "labelSellAmountShadow");
        Caption(prize.labelYouFoundHolder, "You found");
        Button(prize.buttonPlay, "Play", prize, nameof(RewardSpawner.ButtonSelectAndPlay));
        Button(prize.buttonSell, "Sell", prize, nameof(RewardSpawner.ButtonSell));
        Caption(prize.duplicateLabelObject, "Duplicate! Sell it for coins");
        Caption(prize.rareLabelObject, "Rare character");
        // Everything except the balls starts hidden. Captions and bindings are set before this, so
        // each object is complete when shown.
        Builder.Off(prize.confettiHolder, prize.labelYouFoundHolder, prize.labelNameHolder, prize.buttonPlay, prize.buttonSell,
            prize.duplicateLabelObject, prize.rareLabelObject);
        return prize;
    }

    static void GameOver(GuiManager gui, ScoreManager scores)
    {
        GameObject panel = gui.gameOverPanel;
        Caption(panel, "Game over");

        GameOverXpBar xp = Builder.Add<GameOverXpBar>("GameOverXpBar", panel);
        // The XP bar runs from a width of 10 to 300, so full progress spans 290 units of width.
        xp.experienceBarStartWidth = 10;
        xp.experienceBarEndWidth = 300;
        xp.xpPopDelay = 0.3f;
        xp.xpPopTime = 0.5f;
        xp.levelAmountParent = Builder.Go("levelAmountParent", xp.gameObject);
        xp.rewardParent = Builder.Go("rewardParent", xp.gameObject);
        xp.rewardContent = Caption(Builder.Go("rewardContent", xp.rewardParent), "Next level reward");
        Builder.Fill(xp, xp.levelAmountParent, "levelLabel", "levelLabelShadow");
        Builder.Fill(xp, xp.rewardContent, "rewardLabel", "rewardLabelShadow");
        // None of the named Fills lists levelUpFlash, and it is first read right after this
        // one-argument call.
        Builder.Fill(xp);
        Caption(xp.levelUpFlash, "Level up!");
        Builder.Off(xp.levelUpFlash);
        gui.gameOverXpBar = xp;

        // The bottom bar sends presses to three targets: most go to GuiManager, Leaderboard goes
        // to the ScoreManager passed in, and Closet goes to the bar itself.
        BottomBarController bar = Builder.Add<BottomBarController>("BottomBar", panel, false);
        bar.buttonPlay = Button(Builder.Go("buttonPlay", bar.gameObject), "Play", gui, nameof(GuiManager.GameOverRestartGame));
        bar.buttonHome = Button(Builder.Go("buttonHome", bar.gameObject), "Home", gui, nameof(GuiManager.GameOverLoadHouse));
        bar.buttonShare = Button(Builder.Go("buttonShare", bar.gameObject), "Share", gui, nameof(GuiManager.Share));
        bar.buttonLeaderboard = Button(Builder.Go("buttonLeaderboard", bar.gameObject), "Leaderboard", scores, nameof(ScoreManager.ShowLeaderboard));
        bar.buttonOptions = Button(Builder.Go("buttonOptions", bar.gameObject), "Options", gui, nameof(GuiManager.ShowOptionsPanel));
        bar.buttonCloset = Button(Builder.Go("buttonCloset", bar.gameObject), "Closet", bar, nameof(BottomBarController.OpenCloset));
        bar.tutorialDarknessPlay = Builder.Go("tutorialDarknessPlay", bar.gameObject, false);
        bar.tutorialDarknessHome = Builder.Go("tutorialDarknessHome", bar.gameObject, false);
        gui.bottomBarController = bar;

        GameOverTrial trial = Builder.Add<GameOverTrial>("GameOverTrial", panel);
        trial.trialPanel = Panel("trialPanel", trial.gameObject, "Try this character");
        trial.bonusPanel = Panel("bonusPanel", trial.gameObject, "Trial");
        // trialPanel and bonusPanel are set just above. The next Fills read speechBubble and
        // clockObject, which this and the following Fill assign.
        Builder.Fill(trial, trial.trialPanel, "characterSpawnPoint", "speechBubble", "backgroundHighlight", "buttonPlay", "bonusLabel", "bonusLabelShadow");
        Builder.Fill(trial, trial.speechBubble, "speechBubbleLabel", "speechBubbleLabelShadow");
        Builder.Fill(trial, trial.bonusPanel, "clockObject", "buttonBuy");
        Builder.Fill(trial, trial.clockObject, "clockLabel");
        Button(trial.buttonPlay, "Try it", trial, nameof(GameOverTrial.StartCharacterTrial));
        Button(trial.buttonBuy, "Buy", trial, nameof(GameOverTrial.CharacterTrialBuy));
        // The two buttons, the speech bubble and the clock start hidden.
        Builder.Off(trial.buttonPlay, trial.buttonBuy, trial.speechBubble, trial.clockObject);
        gui.gameOverTrial = trial;

        // Each Builder.Bind returns the captioned panel, so the same object is both stored in gui
        // and made pressable.
        gui.gameOverFreeGiftPanel = Builder.Bind(Panel("gameOverFreeGiftPanel", panel, "Free gift ready!"), gui, nameof(GuiManager.ShowFreeGiftPanel));
        gui.gameOverRewardPanel = Builder.Bind(Panel("gameOverRewardPanel", panel, "Prize ball ready!"), gui, nameof(GuiManager.ShowCharacterUnlockPanel));
        gui.gameOverWatchVideoPanel = Builder.Bind(Panel("gameOverWatchVideoPanel", panel, "Watch a video for coins"), gui, nameof(GuiManager.ShowRewardedVideo));
        // The two not-ready panels get no binding, so a press on them calls nothing set up here.
        gui.gameOverFreeGiftNotReadyPanel = Panel("gameOverFreeGiftNotReadyPanel", panel, "Next free gift soon");
        gui.gameOverRewardNotReadyPanel = Panel("gameOverRewardNotReadyPanel", panel, "Collect coins for a prize ball");
        gui.gameOverLikePanel = Builder.Bind(Panel("gameOverLikePanel", panel, "Like us for coins"), gui, nameof(GuiManager.LikeFacebookPage));
        gui.gameOverRatePanel = Builder.Bind(Panel("gameOverRatePanel", panel, "Rate the game"), gui, nameof(GuiManager.RateGame));
        gui.gameOverSendEmailPanel = Builder.Bind(Panel("gameOverSendEmailPanel", panel, "Send us feedback"), gui, nameof(GuiManager.SendEmail));
        gui.gameOverQuestPanel = Builder.Bind(Panel("gameOverQuestPanel", panel, "Quest reward unlocked!"), gui, nameof(GuiManager.UnlockQuestReward));

        gui.xpResultParent = Builder.Go("xpResultParent", panel, false);
        Builder.Fill(gui, gui.xpResultParent, "xpResultLabel", "xpResultLabelShadow");
    }

    static QuestGUI Quests(GameObject root)
    {
        // QuestGUI is a child of root, and its overview, toast and rank-up toast are captioned
        // panels under it.
        QuestGUI quests = Builder.Add<QuestGUI>("QuestGUI", root);
        quests.overviewObject = Panel("overviewObject", quests.gameObject, "Quests");
        Builder.Fill(quests, quests.overviewObject, "questLevelHeadline", "questLevelHeadlineLeft", "questLabel1", "questLabel2", "questLabel3",
            "questLabelShadow1", "questLabelShadow2", "questLabelShadow3", "questStars1", "questStars2", "questStars3",
            "questBG1", "questBG2", "questBG3", "progressionPanel", "colliderDrawer");
        // progressionPanel here, and progressionDrawer two lines down, must already have been
        // assigned by the Fill just before each call.
        Builder.Fill(quests, quests.progressionPanel, "progressionArrow", "progressionDrawer");
        // colliderDrawer is reached through .gameObject, so it is a component; a press on its
        // object calls ToggleProgressDrawer.
        Builder.Bind(quests.colliderDrawer.gameObject, quests, nameof(QuestGUI.ToggleProgressDrawer));
        Builder.Fill(quests, quests.progressionDrawer, "progressionDrawerContent");
        quests.progressBars = new QuestProgressBar[5];
        // Five bars, "progressBar 0" to "progressBar 4", go under progressionDrawerContent. The
        // one-argument Fill returns each bar, so it goes straight into the array.
        for (int i = 0; i < 5; i++) quests.progressBars[i] = Builder.Fill(Builder.Add<QuestProgressBar>("progressBar " + i, quests.progressionDrawerContent));
        quests.toastObject = Panel("toastObject", quests.gameObject, "Quest completed");
        quests.rankUpToastObject = Panel("rankUpToastObject", quests.gameObject, "Rank up");
        Builder.Fill(quests, quests.toastObject, "toastLabel", "toastLabelShadow");
        Builder.Fill(quests, quests.rankUpToastObject, "rankUpToastLabel", "rankUpToastLabelShadow", "rankUpToastBallLabelA", "rankUpToastBallLabelB");
        // Only the overview is hidden here; the two toast panels get no Off call.
        Builder.Off(quests.overviewObject);
        return quests;
    }

    /// <summary>The start-up splash: "sound recommended" and loading dots.</summary>
    static SoundRecommended Splash(GameObject root)
    {
        SoundRecommended splash = Builder.Add<SoundRecommended>("SoundRecommended", root, false);
        // The UIPanel is added to the splash object itself and kept as backgroundPanel.
        splash.backgroundPanel = splash.gameObject.AddComponent<UIPanel>();
        splash.startTipMoveParent = Caption(Builder.Go("startTipMoveParent", splash.gameObject), "Sound recommended");
        Builder.Fill(splash, splash.startTipMoveParent);
        // loadingText is first read after the Fill above, so that Fill must assign it; otherwise
        // this line throws on a null reference.
        splash.loadingText.text = "Loading";
        return splash;
    }

    static TutorialGUI TutorialCursors(GameObject root)
    {
        TutorialGUI tutorial = Builder.Add<TutorialGUI>("TutorialGUI", root);
        tutorial.ingameTutorialTap = Cursor("ingameTutorialTap", tutorial, "Tap to hop forward");
        tutorial.ingameTutorialSwipe = Cursor("ingameTutorialSwipe", tutorial, "Swipe to change lanes");
        tutorial.ingameTutorialSwipeDown = Cursor("ingameTutorialSwipeDown", tutorial, "Swipe down to step back");
        tutorial.ingameTutorialSwipeLeft = Cursor("ingameTutorialSwipeLeft", tutorial, "Swipe left");
        tutorial.ingameTutorialThumbUp = Cursor("ingameTutorialThumbUp", tutorial, "Well played!");
        // The tap cursor's object serves as the hand: the position and scale tweens go on it, and
        // its "pulse" child carries both a scale and an alpha tween.
        GameObject hand = tutorial.ingameTutorialTap.gameObject;
        tutorial.cursorPositionTween = hand.AddComponent<TweenPosition>();
        tutorial.cursorScaleTween = hand.AddComponent<TweenScale>();
        tutorial.cursorPulseScaleTween = Builder.Add<TweenScale>("pulse", hand);
        tutorial.cursorPulseAlphaTween = tutorial.cursorPulseScaleTween.gameObject.AddComponent<TweenAlpha>();
        tutorial.thumbUpScaleTween = tutorial.ingameTutorialThumbUp.gameObject.AddComponent<TweenScale>();
        // All five tweens start disabled, since an enabled NGUI tweener would play at once.
        foreach (UITweener tween in new UITweener[] { tutorial.cursorPositionTween, tutorial.cursorScaleTween, tutorial.cursorPulseScaleTween,
            tutorial.cursorPulseAlphaTween, tutorial.thumbUpScaleTween }) tween.enabled = false;
        return tutorial;
    }

    static UIPanel Cursor(string name, TutorialGUI tutorial, string caption)
    {
        // The caption label is a child, so GetComponent looks only at the panel's own object and
        // finds its UIPanel.
        return Panel(name, tutorial.gameObject, caption).GetComponent<UIPanel>();
    }
}
