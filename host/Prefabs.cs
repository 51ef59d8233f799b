// The prefabs: placeholder objects carrying the game's own components, colliders and tags (built as assets).
using UnityEngine;

public static class Prefabs
{
    /// <summary>Called by Assets.Load inside Engine.CreatingAssets.</summary>
    public static void Build()
    {
        Assets.Add(Builder.Go("FloorTileA"));
        Assets.Add(Builder.Go("FloorTileB"));
        GameObject coin = Assets.Add(Builder.Go("Coin").Tag("Coin"));
        Builder.Box(coin, 0.5f, 0.5f, 0.5f, true);

        Enemy("EnemyCircleCamp", null, EnemyType.circleCamp);
        Enemy("EnemyCircleCampLarge", null, EnemyType.circleCampLarge);
        Enemy("EnemyPatrolHorizontal", null, EnemyType.patrolHorizontal);
        Enemy("EnemyPatrolVertical", null, EnemyType.patrolVertical);

        Assets.Add(Bomb("Bomb", null));
        Assets.Add(PoleTile("Pole", null).gameObject);
        Assets.Add(Puncher("Puncher", null));
        Assets.Add(ArrowTile("ArrowA", null).gameObject);
        Assets.Add(ArrowTile("ArrowB", null).gameObject);
        Assets.Add(SpikeTile("SpikesA", null).gameObject);
        Assets.Add(SpikeTile("SpikesB", null).gameObject);
        Assets.Add(Builder.Go("DeathParticle")).AddComponent<ParticleSystem>();

        HighScoreLine line = Assets.Add(Builder.Go("HighScoreLine")).AddComponent<HighScoreLine>();
        Builder.Fill(line);
        line.highScoreVisual.AddComponent<TextMesh>().text = "BEST";
        line.lastRunVisual.AddComponent<TextMesh>().text = "LAST";
        Builder.Off(line.highScoreVisual, line.lastRunVisual);

        GameObject gift = Assets.Add(Builder.Go("HouseGift"));
        Builder.Go("giftModel", gift).AddComponent<MeshRenderer>();

        UfoDeath ufo = Assets.Add(Builder.Go("Ufo")).AddComponent<UfoDeath>();
        ufo.travelDistances = 8f;
        ufo.travelSpeed = 1f;
        ufo.lightBeamSpeed = 0.3f;
        ufo.playerSuckSpeed = 0.8f;
        ufo.lightFlickerSpeed = 0.1f;
        Builder.Fill(ufo);

        // A speed-up strip is two rows: the board lays the first row's tiles, the strip brings the second.
        SpeedUpModule speedUp = Assets.Add(Builder.Go("SpeedUpModule")).AddComponent<SpeedUpModule>();
        Builder.Box(speedUp.gameObject, 5f, 0.8f, 0.8f, true);
        Builder.Fill(speedUp);
        speedUp.glowTileHolder.SetActive(false);
        for (int x = -2; x <= 2; x++) Builder.Go("FloorTile", speedUp.gameObject).At(x, 0, -1);

        // The closet grid's slots.
        Assets.Add(Builder.Go("CharacterSelectItem")).AddComponent<CharacterSelectItem>();
        CharacterSelectItem random = Assets.Add(Builder.Go("CharacterSelectRandom")).AddComponent<CharacterSelectItem>();
        random.pickRandomCharacter = true;
        random.selectedSheet = Assets.Get<CharacterSheet>("Random");

        // Scenery: a large decoration brings a volume that keeps other decorations off its ground.
        GameObject large = Assets.Add(Builder.Go("DecoLarge"));
        DecorationBlockVolume volume = Builder.Go("blockVolume", large).Tag("DecorationBlockVolume").AddComponent<DecorationBlockVolume>();
        volume.boxCollider = Builder.Box(volume.gameObject, 2f, 3f, 2f, true);
        GameObject medium = Assets.Add(Builder.Go("DecoMedium"));
        ParticleEnablerForDecorations sparkle = Builder.Go("sparkle", medium).AddComponent<ParticleEnablerForDecorations>();
        sparkle.sphereCollider = sparkle.gameObject.AddComponent<SphereCollider>();
        sparkle.sphereCollider.isTrigger = true;
        Builder.Fill(sparkle);
        sparkle.pSystem.gameObject.SetActive(false);
        // It bounces on the beat, squashed and stretched by turns, while a camera sees its model,
        // and puffs smoke for a while each time it comes into play.
        BeatReact bounce = medium.AddComponent<BeatReact>();
        bounce.renderModel = Builder.Go("model", medium);
        bounce.renderModel.AddComponent<MeshRenderer>();
        bounce.renderModel.AddComponent<RenderCheck>();
        bounce.reactAmount = BeatReact.ReactAmount.toggleBetweenTwoReacts;
        bounce.playTweenScale = true;
        bounce.tweenScale1 = Bounce(bounce.renderModel, new Vector3(1.2f, 0.8f, 1.2f));
        bounce.tweenScale2 = Bounce(bounce.renderModel, new Vector3(0.9f, 1.2f, 0.9f));
        ParticleSpawner smoke = medium.AddComponent<ParticleSpawner>();
        smoke.pSystem = Builder.Add<ParticleSystem>("smoke", medium);
        ParticleSystem.EmissionModule emission = smoke.pSystem.emission;
        emission.enabled = false;
        smoke.chanceForParticleToSpawn = 100;
        smoke.minTimeToSpawn = 0.5f;
        smoke.maxTimeToSpawn = 2f;
        smoke.destroyAfterXSeconds = 3f;

        // The lake in the middle of each world splashes once as the player passes.
        foreach (string name in new[] { "MeadowLake", "TundraLake" })
        {
            GameObject lake = Assets.Add(Builder.Go(name));
            lake.AddComponent<MeshRenderer>();
            AnimationStarter splash = lake.AddComponent<AnimationStarter>();
            splash.animationComponent = lake.AddComponent<Animation>();
            splash.animationComponent.clip = Assets.Art<AnimationClip>("LakeSplash");
            splash.sphereCollider = lake.AddComponent<SphereCollider>();
            splash.sphereCollider.isTrigger = true;
            splash.sphereCollider.radius = 2.5f;
        }

        Tutorial.BuildChunk();
    }

    static TweenScale Bounce(GameObject model, Vector3 from)
    {
        TweenScale tween = model.AddComponent<TweenScale>();
        tween.from = from;
        tween.duration = 0.3f;
        tween.enabled = false;
        return tween;
    }

    public static EnemyMovement Enemy(string name, Transform parent, EnemyType pattern)
    {
        GameObject go = Builder.Go(name, parent).Tag("Enemy");
        Builder.Box(go, 0.8f, 0.8f, 0.8f, true);
        EnemyMovement enemy = go.AddComponent<EnemyMovement>();
        enemy.pattern = pattern;
        if (parent == null) Assets.Add(go);
        return enemy;
    }

    public static GameObject Bomb(string name, Transform parent)
    {
        GameObject go = Builder.Go(name, parent);
        go.AddComponent<Animator>();
        go.AddComponent<TweenScale>().enabled = false;
        DangerBomb bomb = go.AddComponent<DangerBomb>();
        bomb.bombModelCollider = Builder.Box(go, 0.8f, 0.8f, 0.8f, true);
        bomb.fizzleSource = go.AddComponent<AudioSource>();
        bomb.explosionCollider = Builder.Go("Explosion", go, false).Tag("Enemy");
        Builder.Box(bomb.explosionCollider, 2.8f, 0.8f, 2.8f, true);
        Builder.Fill(bomb);
        bomb.dangerZonePlane.SetActive(false);
        return go;
    }

    public static DangerArrow ArrowTile(string name, Transform parent)
    {
        GameObject go = Builder.Go(name, parent);
        Builder.Box(go, 0.8f, 0.4f, 0.8f, true);
        return Builder.Fill(go.AddComponent<DangerArrow>());
    }

    public static DangerSpikes SpikeTile(string name, Transform parent)
    {
        GameObject go = Builder.Go(name, parent);
        DangerSpikes spikes = go.AddComponent<DangerSpikes>();
        spikes.deathCollider = Builder.Box(Builder.Go("Spikes", go).Tag("Enemy"), 0.8f, 0.8f, 0.8f, true, false);
        return Builder.Fill(spikes);
    }

    /// <summary>
    /// The pole's collider is a wall, and a killer for a moment in the middle of each swing: a thin
    /// post with an arm along its local x that reaches 0.75 into the neighbouring tile. Each beat
    /// turns it 90° onto the next tile, and the arm reaches a player standing there mid-swing,
    /// while it is a killer. The probe stands at the pole's foot and turns with the collider, so
    /// it looks 0.75 onto the tile the arm swings into and onto the one behind the pole.
    /// </summary>
    public static DangerPole PoleTile(string name, Transform parent)
    {
        GameObject go = Builder.Go(name, parent);
        DangerPole pole = go.AddComponent<DangerPole>();
        pole.modelHolder = Builder.Go("model", go);
        pole.poleCollider = Builder.Go("Pole", go).Tag("Wall");
        Builder.Box(pole.poleCollider, 0.82f, 2f, 0.14f, true).center = new Vector3(0.34f, 0, 0);
        pole.rayCaster = Builder.Go("rayCaster", pole.poleCollider);
        pole.bombHolder = Builder.Go("bombHolder", go);
        pole.swingBomb = Builder.Go("swingBomb", pole.bombHolder, false);
        pole.turnTableRenderer = Builder.Add<MeshRenderer>("turnTable", go);
        pole.turnTableRenderer.material = Assets.Art<Material>("PoleClockwise");
        pole.counterClockwiseMat = Assets.Art<Material>("PoleCounterClockwise");
        return Builder.Fill(pole);
    }

    /// <summary>
    /// The arm is turned so the glove's local y runs along the board: the punch reaches two tiles.
    /// </summary>
    static GameObject Puncher(string name, Transform parent)
    {
        GameObject go = Builder.Go(name, parent);
        DangerPuncher puncher = go.AddComponent<DangerPuncher>();
        puncher.modelHolder = Builder.Go("model", go);
        GameObject arm = Builder.Go("arm", puncher.modelHolder);
        arm.transform.localEulerAngles = new Vector3(90, 0, 0);
        puncher.extenderObject = Builder.Go("extender", arm);
        puncher.extenderObjectCollider = Builder.Box(puncher.extenderObject, 0.3f, 0.3f, 0.3f, true, false);
        puncher.boxingGloveObject = Builder.Go("Glove", arm).Tag("Enemy").At(0, -0.134f, 0);
        Builder.Box(puncher.boxingGloveObject, 0.6f, 0.6f, 0.6f, true);
        Builder.Fill(puncher);
        Builder.Off(puncher.light1, puncher.light2, puncher.light3);
        return go;
    }
}
