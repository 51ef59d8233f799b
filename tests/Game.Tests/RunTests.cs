/*
 * Exercises runs end to end: arrow-key moves and scoring, the ways a run ends, what the game-over
 * saves, beats, the speed-up strip, pool reuse, score marker lines and module choice. Forward
 * moves lower z: the player starts at z 3 and each plain Hop takes one off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void ArrowKeysMoveRowByRowUntilADangerEndsTheRunAndRestartBeginsAtZero()
    {
        Game.Boot();
        Game.ToBoard();
        Assert.True(GameManager.Instance.GameIsRunning);
        Assert.Equal(new Vector3(0, 0, 3), Game.Player.transform.position);

        Game.Hop();
        Assert.Equal(new Vector3(0, 0, 2), Game.Player.transform.position);
        Assert.Equal(1, Game.Score);
        // A sideways hop changes x but not the score; only reaching a new furthest row adds a
        // point.
        Game.Hop(1, "LeftArrow");
        Game.Hop();
        Assert.Equal(new Vector3(-1, 0, 1), Game.Player.transform.position);
        Assert.Equal(2, Game.Score);
        // Stepping back raises z again and keeps the score at the best row reached.
        Game.Hop(1, "DownArrow");
        Assert.Equal(2f, Game.Player.transform.position.z);
        Assert.Equal(2, Game.Score);

        // Hops until something kills the player, at most 60 times; the cause must differ from UFO,
        // which falling behind reports.
        for (int i = 0; i < 60 && GameManager.Instance.GameIsRunning; i++) Game.Hop();
        Assert.False(GameManager.Instance.GameIsRunning);
        Assert.NotEqual("UFO", Game.Player.DeathSource);
        int score = Game.Score;
        Assert.True(score > 2);
        Game.Do("wait 1.5");
        Assert.True(Game.Gui.gameOverPanel.activeSelf);
        Assert.Contains("I reached lane " + score + "!", Game.Do("call GuiManager.Share"));

        SaveData save = Game.Save;
        Assert.Equal(score, save.currentHighScore);
        int id = GameManager.Instance.worldInfo.CurrentCharacter.id;
        // The experience of the current character sits at its id's index in characterIds and
        // equals the run's score.
        Assert.Equal(score, save.characterExperience[save.characterIds.IndexOf(id)]);

        Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Assert.True(GameManager.Instance.GameIsRunning);
        Assert.False(Game.Gui.gameOverPanel.activeSelf);
        Assert.Equal(0, Game.Score);
        Assert.Equal(3f, Game.Player.transform.position.z);
    }

    [Fact]
    public void FallingBehindTheCameraEndsTheRun()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Hop();
        Game.FallBehind();
        Assert.False(GameManager.Instance.GameIsRunning);
        Assert.True(Game.Gui.gameOverPanel.activeSelf);
        Assert.Contains("DeathSource=UFO", Game.Do("call GuiManager.GameOverRestartGame"));
    }

    [Fact]
    public void OnEachBeatTheEnemyStepsOneTileAndTheHeartOfTheHudPulses()
    {
        Game.Boot(played: false);
        Game.ToBoard();
        Transform enemy = TutorialManager.instance.enemies[0].transform, heart = Game.Gui.heartBeatObject.transform;
        List<Vector3> atBeat = new List<Vector3>();
        System.Action onBeat = () => atBeat.Add(enemy.position);
        GameManager.OnBeat += onBeat;
        int pulses = 0;
        for (int frame = 0; frame < 300; frame++)
        {
            // Counts rising crossings of the heart scale past 1.5 over 300 steps of 0.01 s.
            bool before = heart.localScale.x > 1.5f;
            Game.Do("wait 0.01");
            if (!before && heart.localScale.x > 1.5f) pulses++;
        }
        GameManager.OnBeat -= onBeat;

        Assert.True(atBeat.Count >= 4);
        // One pulse may fall outside the window, hence the range. Each beat moves the enemy
        // exactly one unit.
        Assert.InRange(pulses, atBeat.Count - 1, atBeat.Count);
        for (int i = 1; i < atBeat.Count; i++)
            Assert.Equal(1f, (atBeat[i] - atBeat[i - 1]).magnitude, 3);
    }

    [Fact]
    public void TheSpeedUpPadRaisesTheGameSpeedAndTheMusicPitch()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Gui.optionsPanel.GetComponent<OptionsGUI>().GodMode(true);
        // Thirty hops keep normal speed; the next six cross the strip and bring time scale and
        // pitch to 1.1.
        Game.Hop(30);
        Assert.Equal(1f, Time.timeScale);
        string log = Game.Hop(6) + Game.Do("show");
        Assert.Equal(1.1f, Time.timeScale);
        Assert.Equal(1.1f, SoundManager.Instance.musicSource.pitch);
        Assert.Contains("Speed up!", log);
    }

    [Fact]
    public void APolesArmSwingsOntoTheNextTileAndKillsThePlayerThereButSparesOneBehindIt()
    {
        Game.Boot(played: false);
        Game.ToBoard();
        while (Game.Player.transform.position.z > -30) Game.Hop();
        DangerPole pole = TutorialManager.instance.dangerPole;
        Assert.Equal(new Vector3(2, 0, -30), pole.transform.position);
        int beats = 0;
        bool[] bombShown = new bool[5];
        System.Action onBeat = () => beats++;
        GameManager.OnBeat += onBeat;
        while (beats == 0) Game.Do("wait 0.0167");
        // Once the last swing has settled: set to rest on (2, -29) and turn clockwise, the arm swings
        // onto (3, -30), (2, -31), then (1, -30), where the player stands behind the pole for the first swing.
        Game.Do("wait 0.65");
        pole.StartSetup(DangerDirection.right, 1);
        Game.Hop(1, "RightArrow");
        Assert.Equal(new Vector3(1, 0, -30), Game.Player.transform.position);
        // Counts beats until the player dies, four at most, and notes after each wait whether the
        // bomb is visible for the current beat count.
        for (beats = 0; beats < 4 && Game.Player.DeathSource == null; bombShown[beats] |= pole.swingBomb.activeSelf) Game.Do("wait 0.0167");
        GameManager.OnBeat -= onBeat;

        Assert.Equal("Pole", Game.Player.DeathSource);
        // Death comes on the third beat; the bomb was hidden at beat one and visible at beat two.
        Assert.Equal(3, beats);
        Assert.False(bombShown[1]);
        Assert.True(bombShown[2]);
    }

    [Fact]
    public void ALongRunKeepsThePoolBoundedAsChunksAreReleased()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Options.GodMode(true);
        int[] sizes = new int[4];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 50 && GameManager.Instance.GameIsRunning; j++) Game.Hop(1);
            sizes[i] = PoolManager.Instance.PoolSize;
        }
        Assert.True(Game.Score >= 190);
        // Between the second and fourth samples the pool may grow by 20% at most.
        Assert.True(sizes[3] <= sizes[1] * 1.2, string.Join(",", sizes));
    }

    [Fact]
    public void PassingTheLastRunAndHighScoreRowsFiresTheirMarkers()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Hop(4);
        Game.FallBehind();
        Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Game.Hop(1);
        Game.FallBehind();
        Assert.Equal(4, GameMemory.Instance.CurrentHighScore);
        Assert.Equal(1, GameManager.Instance.scoreManager.ScoreLastRun);

        Game.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Game.Options.GodMode(true);
        ScoreManager scores = GameManager.Instance.scoreManager;
        HighScoreLine last = scores.ActiveLastRunLine, best = scores.ActiveHighScoreLine;
        // Each marker sits at 3 minus its score: the high score of 4 at z -1, the last run of 1 at
        // z 2.
        Assert.Equal(-4 + 3, best.transform.position.z);
        Assert.Equal(-1 + 3, last.transform.position.z);
        // The last-run line fires on the second hop, at z 1, once its row at z 2 is passed. The
        // high-score line fires on the fifth hop, at z -2.
        Game.Hop(1);
        Assert.False(last.HasAlreadyFired);
        Game.Hop(1);
        Assert.True(last.HasAlreadyFired);
        Game.Hop(2);
        Assert.False(best.HasAlreadyFired);
        Game.Hop(1);
        Assert.True(best.HasAlreadyFired);
    }

    [Fact]
    public void ANormalModuleRepeatsTheLastOneOnlyWhenItsListHoldsNoOtherName()
    {
        CustomModulesAssets modules = new CustomModulesAssets();
        modules.OOIOO.Add(new CustomModulePacked { moduleName = "Stroll" });
        // With one entry, the same name comes back on every fetch; once another name exists, the
        // next fetch moves to it instead of repeating.
        Assert.Equal("Stroll", modules.FetchNormalModule(100).moduleName);
        Assert.Equal("Stroll", modules.FetchNormalModule(100).moduleName);
        modules.OOIOO.Add(new CustomModulePacked { moduleName = "Bomb Alley" });
        Assert.Equal("Bomb Alley", modules.FetchNormalModule(100).moduleName);
    }

    [Fact]
    public void TheDebugModuleLaysOutAllItsEnemiesAndHazards()
    {
        Game.Boot();
        CustomModule module = new GameObject("Debug").AddComponent<CustomModule>();
        Object.DontDestroyOnLoad(module.gameObject);
        // A two-row module with one horizontal patrol enemy and one spike hazard; in debug mode
        // the board builds exactly one chunk from it.
        module.length = 2;
        module.enemies.Add(new BuildingBlockEnemy(new Vector3(-2, 0, 0), EnemyType.patrolHorizontal, 0));
        module.dangers.Add(new BuildingBlockDanger(new Vector3(2, 0, -1), DangerType.spikes, DangerDirection.up, 0));
        GameManager.Instance.boardManager.CustomModuleDebugMode = true;
        GameManager.Instance.boardManager.DebugModule = module;
        Game.ToBoard();
        ModuleChunkInfo chunk = Object.FindObjectsOfType<ModuleChunkInfo>().Single();
        Assert.Single(chunk.enemyHorizontal);
        Assert.Single(chunk.spikesA.Concat(chunk.spikesB));
    }

    [Fact]
    public void SceneryThePlayerPassesMovesAheadInItsOwnLane()
    {
        Game.Boot();
        Game.ToBoard();
        Game.Options.GodMode(true);
        // Spawned scenery is told apart by the (Clone) suffix that instantiated objects carry.
        Transform[] scenery = Object.FindObjectOfType<EnvironmentManager>().transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
        Vector3[] start = scenery.Select(t => t.position).ToArray();
        Game.Hop(30);
        Assert.Contains(scenery, t => t.position.z < -20);
        // Some pieces moved ahead below z -20, yet every piece keeps its starting x.
        for (int i = 0; i < scenery.Length; i++) Assert.Equal(start[i].x, scenery[i].position.x, 3);
    }
}
