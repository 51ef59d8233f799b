using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void ArrowKeysMoveRowByRowUntilADangerEndsTheRunAndRestartBeginsAtZero()
    {
        G.Boot();
        G.ToBoard();
        Assert.True(GameManager.Instance.GameIsRunning);
        Assert.Equal(new Vector3(0, 0, 3), G.Player.transform.position);

        G.Hop();
        Assert.Equal(new Vector3(0, 0, 2), G.Player.transform.position);
        Assert.Equal(1, G.Score);
        G.Hop(1, "LeftArrow");
        G.Hop();
        Assert.Equal(new Vector3(-1, 0, 1), G.Player.transform.position);
        Assert.Equal(2, G.Score);
        G.Hop(1, "DownArrow");
        Assert.Equal(2f, G.Player.transform.position.z);
        Assert.Equal(2, G.Score);

        for (int i = 0; i < 60 && GameManager.Instance.GameIsRunning; i++) G.Hop();
        Assert.False(GameManager.Instance.GameIsRunning);
        Assert.NotEqual("UFO", G.Player.DeathSource);
        int score = G.Score;
        Assert.True(score > 2);
        G.Do("wait 1.5");
        Assert.True(G.Gui.gameOverPanel.activeSelf);
        Assert.Contains("I reached lane " + score + "!", G.Do("call GuiManager.Share"));

        SaveData save = G.Save;
        Assert.Equal(score, save.currentHighScore);
        int id = GameManager.Instance.worldInfo.CurrentCharacter.id;
        Assert.Equal(score, save.characterExperience[save.characterIds.IndexOf(id)]);

        G.Do("call GuiManager.GameOverRestartGame", "wait 1");
        Assert.True(GameManager.Instance.GameIsRunning);
        Assert.False(G.Gui.gameOverPanel.activeSelf);
        Assert.Equal(0, G.Score);
        Assert.Equal(3f, G.Player.transform.position.z);
    }

    [Fact]
    public void FallingBehindTheCameraEndsTheRun()
    {
        G.Boot();
        G.ToBoard();
        G.Hop();
        G.FallBehind();
        Assert.False(GameManager.Instance.GameIsRunning);
        Assert.True(G.Gui.gameOverPanel.activeSelf);
        Assert.Contains("DeathSource=UFO", G.Do("call GuiManager.GameOverRestartGame"));
    }

    [Fact]
    public void OnEachBeatTheEnemyStepsOneTileAndTheHeartOfTheHudPulses()
    {
        G.Boot(played: false);
        G.ToBoard();
        Transform enemy = TutorialManager.instance.enemies[0].transform, heart = G.Gui.heartBeatObject.transform;
        List<Vector3> atBeat = new List<Vector3>();
        System.Action onBeat = () => atBeat.Add(enemy.position);
        GameManager.OnBeat += onBeat;
        int pulses = 0;
        for (int frame = 0; frame < 300; frame++)
        {
            bool before = heart.localScale.x > 1.5f;
            G.Do("wait 0.01");
            if (!before && heart.localScale.x > 1.5f) pulses++;
        }
        GameManager.OnBeat -= onBeat;

        Assert.True(atBeat.Count >= 4);
        Assert.InRange(pulses, atBeat.Count - 1, atBeat.Count);
        for (int i = 1; i < atBeat.Count; i++)
            Assert.Equal(1f, (atBeat[i] - atBeat[i - 1]).magnitude, 3);
    }

    [Fact]
    public void TheSpeedUpPadRaisesTheGameSpeedAndTheMusicPitch()
    {
        G.Boot();
        G.ToBoard();
        G.Gui.optionsPanel.GetComponent<OptionsGUI>().GodMode(true);
        G.Hop(30);
        Assert.Equal(1f, Time.timeScale);
        string log = G.Hop(6) + G.Do("show");
        Assert.Equal(1.1f, Time.timeScale);
        Assert.Equal(1.1f, SoundManager.Instance.musicSource.pitch);
        Assert.Contains("Speed up!", log);
    }

    [Fact]
    public void APolesArmSwingsOntoTheNextTileAndKillsThePlayerThereButSparesOneBehindIt()
    {
        G.Boot(played: false);
        G.ToBoard();
        while (G.Player.transform.position.z > -30) G.Hop();
        DangerPole pole = TutorialManager.instance.dangerPole;
        Assert.Equal(new Vector3(2, 0, -30), pole.transform.position);
        int beats = 0;
        bool[] bombShown = new bool[5];
        System.Action onBeat = () => beats++;
        GameManager.OnBeat += onBeat;
        while (beats == 0) G.Do("wait 0.0167");
        // Once the last swing has settled: set to rest on (2, -29) and turn clockwise, the arm swings
        // onto (3, -30), (2, -31), then (1, -30), where the player stands behind the pole for the first swing.
        G.Do("wait 0.65");
        pole.StartSetup(DangerDirection.right, 1);
        G.Hop(1, "RightArrow");
        Assert.Equal(new Vector3(1, 0, -30), G.Player.transform.position);
        for (beats = 0; beats < 4 && G.Player.DeathSource == null; bombShown[beats] |= pole.swingBomb.activeSelf) G.Do("wait 0.0167");
        GameManager.OnBeat -= onBeat;

        Assert.Equal("Pole", G.Player.DeathSource);
        Assert.Equal(3, beats);
        Assert.False(bombShown[1]);
        Assert.True(bombShown[2]);
    }

    [Fact]
    public void ALongRunKeepsThePoolBoundedAsChunksAreReleased()
    {
        G.Boot();
        G.ToBoard();
        G.Options.GodMode(true);
        int[] sizes = new int[4];
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 50 && GameManager.Instance.GameIsRunning; j++) G.Hop(1);
            sizes[i] = PoolManager.Instance.PoolSize;
        }
        Assert.True(G.Score >= 190);
        Assert.True(sizes[3] <= sizes[1] * 1.2, string.Join(",", sizes));
    }

    [Fact]
    public void PassingTheLastRunAndHighScoreRowsFiresTheirMarkers()
    {
        G.Boot();
        G.ToBoard();
        G.Hop(4);
        G.FallBehind();
        G.Do("call GuiManager.GameOverRestartGame", "wait 1");
        G.Hop(1);
        G.FallBehind();
        Assert.Equal(4, GameMemory.Instance.CurrentHighScore);
        Assert.Equal(1, GameManager.Instance.scoreManager.ScoreLastRun);

        G.Do("call GuiManager.GameOverRestartGame", "wait 1");
        G.Options.GodMode(true);
        ScoreManager scores = GameManager.Instance.scoreManager;
        HighScoreLine last = scores.ActiveLastRunLine, best = scores.ActiveHighScoreLine;
        Assert.Equal(-4 + 3, best.transform.position.z);
        Assert.Equal(-1 + 3, last.transform.position.z);
        G.Hop(1);
        Assert.False(last.HasAlreadyFired);
        G.Hop(1);
        Assert.True(last.HasAlreadyFired);
        G.Hop(2);
        Assert.False(best.HasAlreadyFired);
        G.Hop(1);
        Assert.True(best.HasAlreadyFired);
    }

    [Fact]
    public void ANormalModuleRepeatsTheLastOneOnlyWhenItsListHoldsNoOtherName()
    {
        CustomModulesAssets modules = new CustomModulesAssets();
        modules.OOIOO.Add(new CustomModulePacked { moduleName = "Stroll" });
        Assert.Equal("Stroll", modules.FetchNormalModule(100).moduleName);
        Assert.Equal("Stroll", modules.FetchNormalModule(100).moduleName);
        modules.OOIOO.Add(new CustomModulePacked { moduleName = "Bomb Alley" });
        Assert.Equal("Bomb Alley", modules.FetchNormalModule(100).moduleName);
    }

    [Fact]
    public void TheDebugModuleLaysOutAllItsEnemiesAndHazards()
    {
        G.Boot();
        CustomModule module = new GameObject("Debug").AddComponent<CustomModule>();
        Object.DontDestroyOnLoad(module.gameObject);
        module.length = 2;
        module.enemies.Add(new BuildingBlockEnemy(new Vector3(-2, 0, 0), EnemyType.patrolHorizontal, 0));
        module.dangers.Add(new BuildingBlockDanger(new Vector3(2, 0, -1), DangerType.spikes, DangerDirection.up, 0));
        GameManager.Instance.boardManager.CustomModuleDebugMode = true;
        GameManager.Instance.boardManager.DebugModule = module;
        G.ToBoard();
        ModuleChunkInfo chunk = Object.FindObjectsOfType<ModuleChunkInfo>().Single();
        Assert.Single(chunk.enemyHorizontal);
        Assert.Single(chunk.spikesA.Concat(chunk.spikesB));
    }

    [Fact]
    public void SceneryThePlayerPassesMovesAheadInItsOwnLane()
    {
        G.Boot();
        G.ToBoard();
        G.Options.GodMode(true);
        Transform[] scenery = Object.FindObjectOfType<EnvironmentManager>().transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
        Vector3[] start = scenery.Select(t => t.position).ToArray();
        G.Hop(30);
        Assert.Contains(scenery, t => t.position.z < -20);
        for (int i = 0; i < scenery.Length; i++) Assert.Equal(start[i].x, scenery[i].position.x, 3);
    }
}
