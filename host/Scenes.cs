// The scene builders: the objects and inspector references that the game's three Unity scenes hold.
using UnityEngine;
using WorldModuleType = EnvironmentManager.WorldModuleType;
using DecoType = DecoSpawnPoint.DecorationType;

public static class Scenes
{
    /// <summary>The developer switches the start turned on (GameHost.Boot); the others stay off.</summary>
    public static string[] Switches = new string[0];

    /// <summary>
    /// Init (0): the start-up objects. GameManager and SoundManager keep themselves across scene
    /// loads; everything else that must survive sits under the GameManager object.
    /// </summary>
    public static void BuildInit()
    {
        GameObject root = Builder.Go("GameManager");
        GameManager gm = root.AddComponent<GameManager>();
        // Each switch name is looked up as a public instance field of GameManager and set to true.
        // A name with no such field makes GetField return null, so SetValue throws; a field that
        // is not bool makes SetValue throw ArgumentException. The empty default sets nothing.
        foreach (string s in Switches) typeof(GameManager).GetField(s).SetValue(gm, true);
        gm.worldInfo = root.AddComponent<WorldInfo>();
        // The run's managers live as long as the game: the last run's score and the tutorial
        // sequences carry over to the next run, and the board is released before a scene load.
        gm.scoreManager = Builder.Add<ScoreManager>("ScoreManager", root);
        gm.boardManager = Builder.Add<BoardManager>("BoardManager", root);
        gm.gameSpeedHandler = Builder.Add<GameSpeedHandler>("GameSpeedHandler", root);
        // Fill runs after the three managers are assigned, so it sees those fields already set.
        Builder.Fill(gm);

        // This child's name must stay "GameMemory", because Gui.Build finds it by that name under
        // root.
        Builder.Add<GameMemory>("GameMemory", root).useCloudSave = true;
        DiscoConsole console = Builder.Fill(Builder.Add<DiscoConsole>("DiscoConsole", root));
        console.debugLogAsWell = true;
        // The console's text box and FPS counter are read after Fill and then switched off, so the
        // console starts with both hidden.
        Builder.Off(console.textBox.gameObject, console.fpsCounter.gameObject);
        Builder.Add<PoolManager>("PoolManager", root);
        Builder.Add<QuestManager>("QuestManager", root);
        Builder.Add<AppInitializer>("AppInitializer", root);
        Builder.Add<GooglePlayManager>("GooglePlayManager", root);
        Builder.Add<FreeGiftController>("FreeGiftController", root);
        Builder.Add<FyberManager>("FyberManager", root);
        Builder.Add<IAPManager>("IAPManager", root);

        // SoundManager gets its own top-level object rather than a place under GameManager.
        SoundManager sound = Builder.Go("SoundManager").AddComponent<SoundManager>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        // Music plays from the SoundManager object's own AudioSource; effects use a second
        // AudioSource on a child.
        sound.effectsSource = Builder.Add<AudioSource>("Effects", sound.gameObject);
        sound.lowPassFilter = sound.gameObject.AddComponent<AudioLowPassFilter>();
        // 22000 Hz is the top of Unity's 10 to 22000 range for this filter, so it starts by
        // passing the full band.
        sound.lowPassFilter.cutoffFrequency = 22000f;
        sound.soundBank = Assets.One<SoundBank>();
        sound.houseMusic = Assets.Get<SongAsset>("HouseMusic");
        sound.discoSphereMusic = Assets.Get<SongAsset>("DiscoSphereMusic");

        // Gui.Build comes last because it reads the GameMemory child and gm.scoreManager, both
        // created above.
        Gui.Build(root);
    }

    /// <summary>
    /// Home (1): the house. The player stands at the middle of the floor; Play is three rows up,
    /// the closet two left and one up, the TV two right and one up, the gift two rows back.
    /// </summary>
    public static void BuildHome()
    {
        GameObject player = Player(0);
        // MainCamera places the camera at the player's z plus the offset, so 0 + 10 puts the home
        // camera at z = 10, height 4.
        MainCamera(player, 10f);

        GameObject house = Builder.Go("House");
        HouseInteriorManager manager = house.AddComponent<HouseInteriorManager>();
        ColorConfig colors = Assets.One<ColorConfig>();

        // Each trigger position is repeated by its Pad and Hint below, so moving one station means
        // changing all three calls.
        manager.triggerPlay = Trigger("TriggerPlay", house, TriggerBox.TriggerType.StartGame, 0, -3).gameObject;
        TriggerBox closet = Trigger("TriggerCloset", house, TriggerBox.TriggerType.SelectCharacter, -2, -1);
        // The closet's two door Animations and its character-holder Animation are children of the
        // closet trigger.
        closet.closetDoorLeft = Builder.Add<Animation>("closetDoorLeft", closet.gameObject);
        closet.closetDoorRight = Builder.Add<Animation>("closetDoorRight", closet.gameObject);
        closet.characterHolder = Builder.Add<Animation>("closetCharacterHolder", closet.gameObject);
        manager.triggerCloset = closet.gameObject;
        TriggerBox tv = Trigger("TriggerTV", house, TriggerBox.TriggerType.WatchTV, 2, -1);
        manager.triggerTV = tv.gameObject;
        manager.freeGiftTrigger = Trigger("TriggerFreeGift", house, TriggerBox.TriggerType.FreeGift, 0, 2).gameObject;

        // Pads sit 0.1 below the floor at the same x, z as their triggers. The gift trigger has no
        // pad or hint.
        manager.buttonPlay = Pad("ButtonPlay", house, 0, -3);
        manager.buttonCloset = Pad("ButtonCloset", house, -2, -1);
        manager.buttonTV = Pad("ButtonTV", house, 2, -1);
        manager.hintPlay = Hint("HintPlay", house, 0, -3);
        manager.hintCloset = Hint("HintCloset", house, -2, -1);
        manager.hintTV = Hint("HintTV", house, 2, -1);

        TVScreen screen = Builder.Go("TVScreen", house).AddComponent<TVScreen>();
        screen.tvScreen = Assets.Art<Material>("TVScreen");
        screen.flimmerTex = colors.tvScreenFlimmer;
        screen.adsTex = colors.tvScreenContent;
        screen.tvFloorButton = manager.buttonTV;
        screen.speechBubble = Builder.Go("speechBubble", screen.gameObject);
        // The chained assignment gives the manager and the TV trigger the same TVScreen.
        manager.tvScript = tv.tvScript = screen;

        HouseFengSuey fengSuey = Builder.Add<HouseFengSuey>("HouseFengSuey", house);
        fengSuey.decorations = new GameObject[3];
        // Three decorations, "decoration 0" to "decoration 2", are created under HouseFengSuey.
        for (int i = 0; i < 3; i++) fengSuey.decorations[i] = Builder.Go("decoration " + i, fengSuey.gameObject, false);
        manager.fengSuey = fengSuey;

        manager.breadCrumpTrailA = Trail("breadCrumpTrailA", house);
        manager.breadCrumpTrailB = Trail("breadCrumpTrailB", house);
        manager.tutorialFloorTempTrigger = Builder.Go("tutorialFloorTempTrigger", house, false);
        // The quest sign stands at y = 2, z = -4 and turns about y at speed 30. Its label and
        // shadow are TextMesh children, so they turn with it.
        GameObject questSign = Builder.Go("questSign", house).At(0, 2, -4);
        manager.questRotate = questSign.AddComponent<SimpleRotate>();
        manager.questRotate.axis = SimpleRotate.RotationAxis.y;
        manager.questRotate.rotationSpeed = 30f;
        manager.questLabel = Builder.Add<TextMesh>("questLabel", questSign);
        manager.questLabelShadow = Builder.Add<TextMesh>("questLabelShadow", questSign);

        LogoAnimation logo = Builder.Go("Logo", house).AddComponent<LogoAnimation>();
        logo.discoFirstBounceDelay = 0.3f;
        logo.flipFirstBounceDelay = 0.5f;
        logo.discoDelay = 0f;
        logo.flipDelay = 0.2f;
        // Vector3 is a struct, so the two bounce amounts are separate copies of (1.2, 1.2, 1.2).
        logo.discoBounceAmount = logo.flipBounceAmount = new Vector3(1.2f, 1.2f, 1.2f);
        Builder.Fill(logo);
    }

    /// <summary>
    /// Board (2): the player at z = 3 with a wall behind, the camera, the scenery around the board
    /// and the glow tiles. BoardManager lays out the modules from z = 0 on.
    /// </summary>
    public static void BuildBoard()
    {
        GameObject player = Player(3);
        // A 5 by 2 by 1 box tagged Wall stands at z = 4, one unit behind the player at z = 3.
        Builder.Box(Builder.Go("BackWall").At(0, 0, 4).Tag("Wall"), 5f, 2f, 1f, false);
        Builder.Go("HouseChunkFloor").AddComponent<MeshRenderer>();
        // With an offset of 0, the camera sits at the player's z of 3, at height 4.
        MainCamera(player, 0f);
        Builder.Add<GlowTileManager>("GlowTileManager", null);

        GameObject env = Builder.Go("Environment");
        EnvironmentManager manager = env.AddComponent<EnvironmentManager>();
        manager.player = player;
        GameObject points = Builder.Go("WorldModuleSpawnPoints", env);
        manager.worldModuleSpawnPoints = new Transform[4];
        // Four spawn points run back in steps of 20: z = 0, -20, -40, -60.
        for (int i = 0; i < 4; i++) manager.worldModuleSpawnPoints[i] = Builder.Go("spawnPoint " + i, points).At(0, 0, -20 * i).transform;
        // The six entries put STANDARD after each of the three SPECIAL types.
        manager.worldModuleSpawnOrder = new[] { WorldModuleType.SPECIAL_START, WorldModuleType.STANDARD, WorldModuleType.SPECIAL_MIDDLE, WorldModuleType.STANDARD, WorldModuleType.SPECIAL_END, WorldModuleType.STANDARD };
        manager.snowWeather = Builder.Go("snowWeather", env, false);
        manager.rainWeather = Builder.Go("rainWeather", env, false);

        DecoType[] kinds = { DecoType.treeA, DecoType.treeB, DecoType.largeObject, DecoType.mediumObject };
        manager.scrollableDecorationObjects = new Transform[8];
        // The decorations cycle through the four kinds and alternate sides. For example, i = 5
        // gives treeB at x = 4, z = -10; all eight span z = 0 to -14.
        for (int i = 0; i < 8; i++) manager.scrollableDecorationObjects[i] = Deco(env, kinds[i % 4], i % 2 == 0 ? -4 : 4, -2 * i).transform;
        manager.houseChunkParent = Builder.Go("HouseChunk", env).transform;
        // The two house-chunk statics sit at z = 3, level with the player, one on each side.
        manager.houseChunkStatics = new[] { Deco(env, DecoType.treeA, -3, 3), Deco(env, DecoType.longObject, 3, 3) };
        // The spawn lists the editor's sort writes into the scene.
        manager.EditorSortObjects();
    }

    static GameObject Player(float z)
    {
        // The player is a 0.8 cube tagged Player, and its characterHolder child is handed to
        // PlayerMovement.
        GameObject player = Builder.Go("Player").At(0, 0, z).Tag("Player");
        Builder.Box(player, 0.8f, 0.8f, 0.8f, true);
        GameObject holder = Builder.Go("characterHolder", player);
        player.AddComponent<PlayerMovement>().characterHolder = holder;
        return player;
    }

    static void MainCamera(GameObject player, float zOffset)
    {
        GameObject go = Builder.Go("Main Camera").At(0, 4, player.transform.position.z + zOffset).Tag("MainCamera");
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = 5f;
        go.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        // The post-processing and blur components come with every main camera, and the blur starts
        // disabled.
        go.AddComponent<SuperBlur.SuperBlurFast>().enabled = false;
        CameraScript script = go.AddComponent<CameraScript>();
        script.cam = cam;
        // camZoffset gets the same offset used for the start position, so the script's offset
        // matches where the camera was placed.
        script.camZoffset = zOffset;
        script.playerDistanceBeforeDeath = 6f;
        script.zoomSize = 3f;
        script.zoomSpeed = 1f;
        script.ufoObject = Assets.Get<GameObject>("Ufo");
        script.shakeParent = Builder.Go("shakeParent", go).transform;
        // The directional light is made by Builder.Add with a null parent rather than under the
        // camera, and the script keeps a reference to it.
        script.directionalLight = Builder.Add<Light>("Directional Light", null);
    }

    static TriggerBox Trigger(string name, GameObject house, TriggerBox.TriggerType type, float x, float z)
    {
        GameObject go = Builder.Go(name, house).At(x, 0, z);
        Builder.Box(go, 0.8f, 0.8f, 0.8f, true);
        TriggerBox box = go.AddComponent<TriggerBox>();
        box.type = type;
        return box;
    }

    static FloorButton Pad(string name, GameObject house, float x, float z)
    {
        FloorButton button = Builder.Go(name, house).At(x, -0.1f, z).AddComponent<FloorButton>();
        button.button = Builder.Go("button", button.gameObject);
        // The button's material is looked up under the pad's own name, so "ButtonPlay" loads the
        // "ButtonPlay" material.
        button.button.AddComponent<MeshRenderer>().material = Assets.Art<Material>(name);
        return button;
    }

    static GameObject Hint(string name, GameObject house, float x, float z)
    {
        GameObject hint = Builder.Go(name, house).At(x, 3, z);
        TweenPosition bob = hint.AddComponent<TweenPosition>();
        // from is read after At has placed the hint, so the PingPong bob runs between that local
        // position and 0.3 above it.
        bob.from = hint.transform.localPosition;
        bob.to = bob.from + new Vector3(0, 0.3f, 0);
        bob.style = UITweener.Style.PingPong;
        return hint;
    }

    static GameObject Trail(string name, GameObject house)
    {
        BreadCrumpTrail trail = Builder.Go(name, house, false).AddComponent<BreadCrumpTrail>();
        trail.defaultMaterial = Assets.Art<Material>("BreadCrump");
        trail.highlightMaterial = Assets.Art<Material>("BreadCrumpHighlight");
        trail.updateFrequency = 0.3f;
        trail.breadCrumpRenderes = new Renderer[3];
        // Each trail gets three crumb renderers, "crump 0" to "crump 2", which share one default
        // and one highlight material.
        for (int i = 0; i < 3; i++) trail.breadCrumpRenderes[i] = Builder.Add<MeshRenderer>("crump " + i, trail.gameObject);
        return trail.gameObject;
    }

    static DecoSpawnPoint Deco(GameObject parent, DecoType type, float x, float z)
    {
        // Each decoration point is named after its type, for example "treeA".
        DecoSpawnPoint point = Builder.Go(type.ToString(), parent).At(x, 0, z).AddComponent<DecoSpawnPoint>();
        point.decoType = type;
        return point;
    }
}
