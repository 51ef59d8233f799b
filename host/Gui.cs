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
        GameObject root = B.Go("GuiManager", parent);
        GuiManager gui = root.AddComponent<GuiManager>();
        gui.guiCamera = B.Add<Camera>("GuiCamera", root);
        gui.darknessLayer = B.Add<UISprite>("darknessLayer", root);
        gui.darknessLayer.color = new Color(0, 0, 0, 0);
        gui.springCoinSpeed = 0.5f;
        gui.scaleTime = 0.4f;
        gui.scaleFrom = new Vector3(20, 20, 1);
        gui.scaleTo = Vector3.one;

        // In-game: the beat bars and the score.
        gui.ingameGuiPanel = B.Panel("ingameGuiPanel", root, false);
        gui.heartPanel = B.Go("heartPanel", gui.ingameGuiPanel);
        gui.heartRateBarSpriteL1 = B.Add<UISprite>("heartRateBarL1", gui.heartPanel);
        gui.heartRateBarSpriteL2 = B.Add<UISprite>("heartRateBarL2", gui.heartPanel);
        gui.heartRateBarSpriteR1 = B.Add<UISprite>("heartRateBarR1", gui.heartPanel);
        gui.heartRateBarSpriteR2 = B.Add<UISprite>("heartRateBarR2", gui.heartPanel);
        gui.heartRateBarL1 = gui.heartRateBarSpriteL1.gameObject;
        gui.heartRateBarL2 = gui.heartRateBarSpriteL2.gameObject;
        gui.heartRateBarR1 = gui.heartRateBarSpriteR1.gameObject;
        gui.heartRateBarR2 = gui.heartRateBarSpriteR2.gameObject;
        B.Fill(gui, gui.heartPanel, "heartBeatObject", "beatBorder");

        gui.scorePanel = B.Panel("scorePanel", root, false);
        gui.scoreLabelBounceParent = B.Go("scoreLabelBounceParent", gui.scorePanel);
        B.Fill(gui, gui.scoreLabelBounceParent, "currentScoreLabel", "currentScoreLabelShadow");

        gui.coinPanel = B.Panel("coinPanel", root, false);
        gui.bounceParent = B.Go("bounceParent", gui.coinPanel);
        B.Fill(gui, gui.bounceParent, "coinLabel", "coinLabelShadow");
        B.Fill(gui, gui.coinPanel, "coinIcon");
        gui.springCoins = Many("springCoin", gui.coinPanel, 6);

        // The closet. The grid stays active with its panel, so CharacterCollection finds "Grid".
        gui.characterSelectPanel = B.Panel("characterSelectPanel", root, false);
        gui.itemGrid = B.Go("Grid", gui.characterSelectPanel);
        gui.itemGrid.AddComponent<UIGrid>();
        gui.itemGrid.AddComponent<UICenterOnChild>();
        gui.dragCollider = B.Box(B.Go("dragArea", gui.characterSelectPanel), 700, 400, 1, true, false);
        // A drag ends with the grid centred on a child (UICenterOnChild.CenterOn -> onCenter ->
        // UpdateCharacterInfo): the press names the child's index.
        B.Bind(gui.dragCollider.gameObject, gui, nameof(GuiManager.CenterOnCurrentCharacter));
        gui.ContentToHide = B.Go("ContentToHide", gui.characterSelectPanel, false);
        GameObject buttonParent = B.Go("selectButtonParent", gui.ContentToHide);
        gui.characterSelectButtonTween = buttonParent.AddComponent<TweenScale>();
        gui.characterSelectButton = B.Add<UIButton>("selectButton", buttonParent);
        B.Bind(gui.characterSelectButton.gameObject, gui, nameof(GuiManager.SelectCharacter));
        B.Fill(gui, gui.ContentToHide, "characterNameLabel", "characterNameLabelShadow", "characterPriceParent", "characterPlayIcon",
            "confettiParticles", "youFoundLabel", "coinDoublerLabel", "ownedCharactersAmount", "characterLevelLabelParent", "rareLabel", "questBall");
        B.Fill(gui, gui.characterPriceParent, "characterPriceLabel", "characterPriceLabelShadow");
        B.Fill(gui, gui.characterLevelLabelParent, "characterLevelLabel", "characterLevelLabelShadow");
        B.Fill(gui, gui.questBall, "questBallLabel");
        Caption(gui.youFoundLabel, "You found");
        Caption(gui.coinDoublerLabel, "Doubles every coin");
        Caption(gui.rareLabel, "Rare character");
        B.Off(gui.youFoundLabel, gui.coinDoublerLabel, gui.rareLabel, gui.questBall, gui.confettiParticles);

        gui.optionsPanel = B.Panel("optionsPanel", root, false);
        Options(gui, parent.transform.Find("GameMemory").GetComponent<GameMemory>());

        gui.unlockCharacterPanel = B.Panel("unlockCharacterPanel", root, false);
        gui.rewardSpawner = Prize(gui.unlockCharacterPanel);

        gui.gameOverPanel = B.Panel("gameOverPanel", root, false);
        GameOver(gui, parent.GetComponent<GameManager>().scoreManager);

        gui.tutorialPanel = B.Panel("tutorialPanel", root, false);
        gui.questGUI = Quests(root);

        gui.sideLabel = B.Fill(B.Add<SideLabel>("SideLabel", root, false));
        gui.soundRecommended = Splash(root);
        gui.tutorialGUI = TutorialCursors(root);

        FreeGiftSpawner gifts = B.Add<FreeGiftSpawner>("FreeGiftSpawner", root);
        gifts.freeGiftPanel = B.Panel("freeGiftPanel", gifts.gameObject, false);
        B.Fill(gifts, gifts.freeGiftPanel);
        Button(gifts.collectButton, "Collect", gui, nameof(GuiManager.CoinPileCollect));
        gui.freeGiftSpawner = gifts;
        gui.freeGiftCoinPile = Many("coin", gifts.freeGiftPanel, 20);
        gui.freeGiftCoinLabelParent = B.Go("freeGiftCoinLabelParent", gifts.freeGiftPanel, false);
        B.Fill(gui, gui.freeGiftCoinLabelParent, "freeGiftCoinLabel", "freeGiftCoinLabelShadow");

        gui.loadingPanel = B.Panel("loadingPanel", root, false);
        gui.loadingPanel.transform.localScale = gui.scaleFrom;
        gui.holeBlocker = B.Go("holeBlocker", root, false);
        B.Fill(gui, root);
    }

    static GameObject[] Many(string name, GameObject parent, int count)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++) objects[i] = B.Go(name + " " + i, parent, false);
        return objects;
    }

    /// <summary>A static caption on a widget, as the scene's own label text.</summary>
    static GameObject Caption(GameObject go, string text)
    {
        B.Label("caption", go, text);
        return go;
    }

    static GameObject Panel(string name, GameObject parent, string caption)
    {
        return Caption(B.Panel(name, parent, false), caption);
    }

    /// <summary>A captioned button whose press calls target's method.</summary>
    static GameObject Button(GameObject go, string caption, Component target, string method)
    {
        return B.Bind(Caption(go, caption), target, method);
    }

    /// <summary>Each toggle reports its value to its GameMemory.OptionsToggle* method, as the scene binds it.</summary>
    static void Options(GuiManager gui, GameMemory memory)
    {
        GameObject panel = gui.optionsPanel;
        OptionsGUI options = panel.AddComponent<OptionsGUI>();
        options.visualsGroup = Caption(B.Go("visualsGroup", panel), "Visuals");
        options.audioGroup = Caption(B.Go("audioGroup", panel), "Audio");
        options.miscGroup = Caption(B.Go("miscGroup", panel), "Misc");
        options.shadows = Toggle("shadows", options.visualsGroup, "Shadows", memory, nameof(GameMemory.OptionsToggleVisualsShadows));
        options.batterySaver = Toggle("batterySaver", options.visualsGroup, "Battery saver", memory, nameof(GameMemory.OptionsToggleVisualsBatterySaver));
        options.extremeQuality = Toggle("extremeQuality", options.visualsGroup, "Extreme quality", memory, nameof(GameMemory.OptionsToggleVisualsExtremeQuality));
        options.extremeQualityGameObject = options.extremeQuality.gameObject;
        options.music = Toggle("music", options.audioGroup, "Music", memory, nameof(GameMemory.OptionsToggleAudioMusic));
        options.soundEffects = Toggle("soundEffects", options.audioGroup, "Sound effects", memory, nameof(GameMemory.OptionsToggleAudioSoundEffects));
        options.pushNotifications = Toggle("pushNotifications", options.miscGroup, "Push notifications", memory, nameof(GameMemory.OptionsToggleMiscPushNotifications));
        options.restorePurchasesGameObject = Caption(B.Go("restorePurchases", options.miscGroup), "Restore purchases");
        options.devButton = Button(B.Go("devButton", panel), "Developer", options, nameof(OptionsGUI.DeveloperOptionsOpen));
        options.devGroup = Caption(B.Go("devGroup", panel, false), "Developer options");
        Toggle("godMode", options.devGroup, "God mode", options, nameof(OptionsGUI.GodMode));
        Toggle("discoConsole", options.devGroup, "Console", options, nameof(OptionsGUI.DiscoConsoleShow));
        foreach (string method in new[] { nameof(OptionsGUI.GiveGold), nameof(OptionsGUI.UnlockAllCharacters), nameof(OptionsGUI.LockAllCharacters),
            nameof(OptionsGUI.ForceStartTrialModules), nameof(OptionsGUI.DeleteSaveGame), nameof(OptionsGUI.DeveloperOptionsClose) })
            Button(B.Go(method, options.devGroup), method, options, method);
        Button(B.Go("closeButton", panel), "Back", gui, nameof(GuiManager.HideOptionsPanel));
    }

    static UIToggle Toggle(string name, GameObject parent, string caption, Component target, string method)
    {
        UIToggle toggle = B.Add<UIToggle>(name, parent);
        Button(toggle.gameObject, caption, target, method);
        return toggle;
    }

    /// <summary>The prize ball screen: three balls to pick from, then the character found.</summary>
    static RewardSpawner Prize(GameObject panel)
    {
        RewardSpawner prize = panel.AddComponent<RewardSpawner>();
        Caption(panel, "Pick a ball");
        GameObject balls = B.Go("balls", panel);
        prize.bouncingBalls = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject ball = B.Go("Ball " + i, balls).At(-150 + 150 * i, 0, 0);
            ball.AddComponent<Rigidbody>().isKinematic = true;
            ball.AddComponent<MeshRenderer>();
            B.Box(ball, 100, 100, 100, false);
            ball.AddComponent<TweenScale>().enabled = false;
            ball.AddComponent<RewardDiscoBall>();
            prize.bouncingBalls[i] = ball;
        }
        GameObject floor = B.Go("ballDespawner", panel).At(0, -700, 0);
        B.Box(floor, 2000, 100, 1000, true);
        floor.AddComponent<RewardDespawner>();

        prize.screenFlash = Assets.Art<Material>("ScreenFlash");
        B.Fill(prize, panel, "directionalLight", "characterModelSpawnPoint", "confettiHolder", "labelYouFoundHolder", "labelNameHolder",
            "buttonPlay", "buttonSell", "duplicateLabelObject", "rareLabelObject");
        B.Fill(prize, prize.labelNameHolder, "labelName", "labelNameShadow");
        B.Fill(prize, prize.buttonSell, "labelSellAmount", "labelSellAmountShadow");
        Caption(prize.labelYouFoundHolder, "You found");
        Button(prize.buttonPlay, "Play", prize, nameof(RewardSpawner.ButtonSelectAndPlay));
        Button(prize.buttonSell, "Sell", prize, nameof(RewardSpawner.ButtonSell));
        Caption(prize.duplicateLabelObject, "Duplicate! Sell it for coins");
        Caption(prize.rareLabelObject, "Rare character");
        B.Off(prize.confettiHolder, prize.labelYouFoundHolder, prize.labelNameHolder, prize.buttonPlay, prize.buttonSell,
            prize.duplicateLabelObject, prize.rareLabelObject);
        return prize;
    }

    static void GameOver(GuiManager gui, ScoreManager scores)
    {
        GameObject panel = gui.gameOverPanel;
        Caption(panel, "Game over");

        GameOverXpBar xp = B.Add<GameOverXpBar>("GameOverXpBar", panel);
        xp.experienceBarStartWidth = 10;
        xp.experienceBarEndWidth = 300;
        xp.xpPopDelay = 0.3f;
        xp.xpPopTime = 0.5f;
        xp.levelAmountParent = B.Go("levelAmountParent", xp.gameObject);
        xp.rewardParent = B.Go("rewardParent", xp.gameObject);
        xp.rewardContent = Caption(B.Go("rewardContent", xp.rewardParent), "Next level reward");
        B.Fill(xp, xp.levelAmountParent, "levelLabel", "levelLabelShadow");
        B.Fill(xp, xp.rewardContent, "rewardLabel", "rewardLabelShadow");
        B.Fill(xp);
        Caption(xp.levelUpFlash, "Level up!");
        B.Off(xp.levelUpFlash);
        gui.gameOverXpBar = xp;

        BottomBarController bar = B.Add<BottomBarController>("BottomBar", panel, false);
        bar.buttonPlay = Button(B.Go("buttonPlay", bar.gameObject), "Play", gui, nameof(GuiManager.GameOverRestartGame));
        bar.buttonHome = Button(B.Go("buttonHome", bar.gameObject), "Home", gui, nameof(GuiManager.GameOverLoadHouse));
        bar.buttonShare = Button(B.Go("buttonShare", bar.gameObject), "Share", gui, nameof(GuiManager.Share));
        bar.buttonLeaderboard = Button(B.Go("buttonLeaderboard", bar.gameObject), "Leaderboard", scores, nameof(ScoreManager.ShowLeaderboard));
        bar.buttonOptions = Button(B.Go("buttonOptions", bar.gameObject), "Options", gui, nameof(GuiManager.ShowOptionsPanel));
        bar.buttonCloset = Button(B.Go("buttonCloset", bar.gameObject), "Closet", bar, nameof(BottomBarController.OpenCloset));
        bar.tutorialDarknessPlay = B.Go("tutorialDarknessPlay", bar.gameObject, false);
        bar.tutorialDarknessHome = B.Go("tutorialDarknessHome", bar.gameObject, false);
        gui.bottomBarController = bar;

        GameOverTrial trial = B.Add<GameOverTrial>("GameOverTrial", panel);
        trial.trialPanel = Panel("trialPanel", trial.gameObject, "Try this character");
        trial.bonusPanel = Panel("bonusPanel", trial.gameObject, "Trial");
        B.Fill(trial, trial.trialPanel, "characterSpawnPoint", "speechBubble", "backgroundHighlight", "buttonPlay", "bonusLabel", "bonusLabelShadow");
        B.Fill(trial, trial.speechBubble, "speechBubbleLabel", "speechBubbleLabelShadow");
        B.Fill(trial, trial.bonusPanel, "clockObject", "buttonBuy");
        B.Fill(trial, trial.clockObject, "clockLabel");
        Button(trial.buttonPlay, "Try it", trial, nameof(GameOverTrial.StartCharacterTrial));
        Button(trial.buttonBuy, "Buy", trial, nameof(GameOverTrial.CharacterTrialBuy));
        B.Off(trial.buttonPlay, trial.buttonBuy, trial.speechBubble, trial.clockObject);
        gui.gameOverTrial = trial;

        gui.gameOverFreeGiftPanel = B.Bind(Panel("gameOverFreeGiftPanel", panel, "Free gift ready!"), gui, nameof(GuiManager.ShowFreeGiftPanel));
        gui.gameOverRewardPanel = B.Bind(Panel("gameOverRewardPanel", panel, "Prize ball ready!"), gui, nameof(GuiManager.ShowCharacterUnlockPanel));
        gui.gameOverWatchVideoPanel = B.Bind(Panel("gameOverWatchVideoPanel", panel, "Watch a video for coins"), gui, nameof(GuiManager.ShowRewardedVideo));
        gui.gameOverFreeGiftNotReadyPanel = Panel("gameOverFreeGiftNotReadyPanel", panel, "Next free gift soon");
        gui.gameOverRewardNotReadyPanel = Panel("gameOverRewardNotReadyPanel", panel, "Collect coins for a prize ball");
        gui.gameOverLikePanel = B.Bind(Panel("gameOverLikePanel", panel, "Like us for coins"), gui, nameof(GuiManager.LikeFacebookPage));
        gui.gameOverRatePanel = B.Bind(Panel("gameOverRatePanel", panel, "Rate the game"), gui, nameof(GuiManager.RateGame));
        gui.gameOverSendEmailPanel = B.Bind(Panel("gameOverSendEmailPanel", panel, "Send us feedback"), gui, nameof(GuiManager.SendEmail));
        gui.gameOverQuestPanel = B.Bind(Panel("gameOverQuestPanel", panel, "Quest reward unlocked!"), gui, nameof(GuiManager.UnlockQuestReward));

        gui.xpResultParent = B.Go("xpResultParent", panel, false);
        B.Fill(gui, gui.xpResultParent, "xpResultLabel", "xpResultLabelShadow");
    }

    static QuestGUI Quests(GameObject root)
    {
        QuestGUI quests = B.Add<QuestGUI>("QuestGUI", root);
        quests.overviewObject = Panel("overviewObject", quests.gameObject, "Quests");
        B.Fill(quests, quests.overviewObject, "questLevelHeadline", "questLevelHeadlineLeft", "questLabel1", "questLabel2", "questLabel3",
            "questLabelShadow1", "questLabelShadow2", "questLabelShadow3", "questStars1", "questStars2", "questStars3",
            "questBG1", "questBG2", "questBG3", "progressionPanel", "colliderDrawer");
        B.Fill(quests, quests.progressionPanel, "progressionArrow", "progressionDrawer");
        B.Bind(quests.colliderDrawer.gameObject, quests, nameof(QuestGUI.ToggleProgressDrawer));
        B.Fill(quests, quests.progressionDrawer, "progressionDrawerContent");
        quests.progressBars = new QuestProgressBar[5];
        for (int i = 0; i < 5; i++) quests.progressBars[i] = B.Fill(B.Add<QuestProgressBar>("progressBar " + i, quests.progressionDrawerContent));
        quests.toastObject = Panel("toastObject", quests.gameObject, "Quest completed");
        quests.rankUpToastObject = Panel("rankUpToastObject", quests.gameObject, "Rank up");
        B.Fill(quests, quests.toastObject, "toastLabel", "toastLabelShadow");
        B.Fill(quests, quests.rankUpToastObject, "rankUpToastLabel", "rankUpToastLabelShadow", "rankUpToastBallLabelA", "rankUpToastBallLabelB");
        B.Off(quests.overviewObject);
        return quests;
    }

    /// <summary>The start-up splash: "sound recommended" and loading dots.</summary>
    static SoundRecommended Splash(GameObject root)
    {
        SoundRecommended splash = B.Add<SoundRecommended>("SoundRecommended", root, false);
        splash.backgroundPanel = splash.gameObject.AddComponent<UIPanel>();
        splash.startTipMoveParent = Caption(B.Go("startTipMoveParent", splash.gameObject), "Sound recommended");
        B.Fill(splash, splash.startTipMoveParent);
        splash.loadingText.text = "Loading";
        return splash;
    }

    static TutorialGUI TutorialCursors(GameObject root)
    {
        TutorialGUI tutorial = B.Add<TutorialGUI>("TutorialGUI", root);
        tutorial.ingameTutorialTap = Cursor("ingameTutorialTap", tutorial, "Tap to hop forward");
        tutorial.ingameTutorialSwipe = Cursor("ingameTutorialSwipe", tutorial, "Swipe to change lanes");
        tutorial.ingameTutorialSwipeDown = Cursor("ingameTutorialSwipeDown", tutorial, "Swipe down to step back");
        tutorial.ingameTutorialSwipeLeft = Cursor("ingameTutorialSwipeLeft", tutorial, "Swipe left");
        tutorial.ingameTutorialThumbUp = Cursor("ingameTutorialThumbUp", tutorial, "Well played!");
        GameObject hand = tutorial.ingameTutorialTap.gameObject;
        tutorial.cursorPositionTween = hand.AddComponent<TweenPosition>();
        tutorial.cursorScaleTween = hand.AddComponent<TweenScale>();
        tutorial.cursorPulseScaleTween = B.Add<TweenScale>("pulse", hand);
        tutorial.cursorPulseAlphaTween = tutorial.cursorPulseScaleTween.gameObject.AddComponent<TweenAlpha>();
        tutorial.thumbUpScaleTween = tutorial.ingameTutorialThumbUp.gameObject.AddComponent<TweenScale>();
        foreach (UITweener tween in new UITweener[] { tutorial.cursorPositionTween, tutorial.cursorScaleTween, tutorial.cursorPulseScaleTween,
            tutorial.cursorPulseAlphaTween, tutorial.thumbUpScaleTween }) tween.enabled = false;
        return tutorial;
    }

    static UIPanel Cursor(string name, TutorialGUI tutorial, string caption)
    {
        return Panel(name, tutorial.gameObject, caption).GetComponent<UIPanel>();
    }
}
