/*
 * Builds the endless board from modules laid end to end towards negative z, one unit per row.
 * StartSetup places the first modules, or a single debug module, and score marker lines.
 * SpawnModule picks the next module (tutorial sequence, speed-up strip, reward or normal), logs
 * one name per row, has PopulateBoard build it at z = -totalRowsSpawned, then advances that offset
 * and keeps the module's exits for the next pick. PopulateBoard fills a new ModuleChunkInfo with
 * pooled tiles, enemies, dangers and coins and appends it to chunkInfoList. ChunkSpawnCountDown
 * counts rows moved, releases the oldest chunk once the camera is well into the next one, and
 * triggers the next spawn.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public class BoardManager : MonoBehaviour
{
	private const int MODULES_AT_START_OF_GAME = 3;
	private const int MAX_NUMBER_OF_MODULES = 5;

	/// <summary>
	/// Root transform of the chunk being built. PopulateBoard replaces it for each module, so the
	/// speed-up strip in SpawnModule, which is built before PopulateBoard runs, goes under the
	/// previous module's chunk.
	/// </summary>
	private Transform chunk;
    /// <summary>
    /// The lists on this component collect each pooled object placed for the current module, and
    /// releasing the chunk goes through this component.
    /// </summary>
    private ModuleChunkInfo currentChunkInfo;
	/// <summary>
	/// Built chunks, oldest first. ChunkSpawnCountDown drops index 0, and ReleaseAllChunks empties
	/// the list.
	/// </summary>
	private List<ModuleChunkInfo> chunkInfoList = new List<ModuleChunkInfo>();

    /// <summary>
    /// Alternates between 1 and -1, so DiscoPattern's texture offset steps back and forth.
    /// </summary>
    private int discoStep = 1;

    /// <summary>
    /// Length in rows of the latest module. ChunkSpawnCountDown spawns the next module when its row
    /// count reaches this value.
    /// </summary>
    private int rowsToSpawn;
	/// <summary>
	/// Rows placed so far, including the tutorial chunk and speed-up strips. The negated value is
	/// the z where the next module starts.
	/// </summary>
	private int totalRowsSpawned;
	/// <summary>
	/// Modules built through PopulateBoard since ResetData. During the tutorial it also serves as
	/// the index into the sequence lists.
	/// </summary>
	private int totalModulesSpawned;
	/// <summary>
	/// Rows moved since the last spawn, fed by ChunkSpawnCountDown. A speed-up strip lowers it by 2
	/// so that the strip's rows are covered as well.
	/// </summary>
	private int chunkSpawnerRowCount;
    /// <summary>
    /// Exit layout of the last module, as an int from ConvertAccessToInt. It is passed to
    /// FetchNormalModule for the next pick, and 100 is the starting value before any module exists.
    /// </summary>
    private int exitLocations;
    private Vector3 currentPosition;

    /// <summary>
    /// Modules left before a reward module may appear again. It is decremented after every spawn
    /// and may go below zero.
    /// </summary>
    private int rewardModuleCDCounter;
    private int coinsSpawned;
    private int coinsToSpawn;
    /// <summary>
    /// Quota and running count shared by the enemy and danger passes in PopulateBoard. Each pass
    /// resets both.
    /// </summary>
    private float objectsToSpawn;
    private float objectsSpawned;

    /// <summary>
    /// Reused hit buffer for the decoration raycast.
    /// </summary>
    private RaycastHit renderCheckHit;
    /// <summary>
    /// Module-local positions that already hold a coin in the current non-reward module, so the
    /// filler pass over normal tiles does not place a second coin there.
    /// </summary>
    private List<Vector3> coinPositions = new List<Vector3>();
    /// <summary>
    /// One entry per spawned row, indexed by the player's row in CurrentModuleName. Speed-up strips
    /// add two entries.
    /// </summary>
    private List<string> ModuleNames = new List<string>();

    // TUTORIAL
    public int TutorialModuleLength { get { return TUTORIAL_CHUNK_LENGTH; } }
    /// <summary>
    /// Row count of the tutorial chunk. When that chunk is placed, this value becomes both
    /// totalRowsSpawned and TutorialChunkModifier.
    /// </summary>
    private const int TUTORIAL_CHUNK_LENGTH = 38;
    private bool tutorialModuleSpawned;
    /// <summary>
    /// Subtracted from row counts before they go to the GameSettings difficulty curves, so the
    /// tutorial chunk's rows are not counted as progress.
    /// </summary>
    public int TutorialChunkModifier { get; set; }
	public bool TutorialSequencesDone { get; set; }
    /// <summary>
    /// Set when sequence A or B runs out, sending the rest of this run to normal modules. ResetData
    /// clears it.
    /// </summary>
    private bool tutorialSequenceDoneThisRun;

    public bool CustomModuleDebugMode { get; set; }
    /// <summary>
    /// Module chosen by SpawnModule. Its length and exits are read after PopulateBoard has built
    /// it.
    /// </summary>
    private CustomModulePacked moduleToSpawn;
    public CustomModule DebugModule { get; set; }

    public string ModuleName { get; set; }
	/// <summary>
	/// Name of the module under the player, looked up by row: a local z from 0 down to -n maps to
	/// ModuleNames[0..n], so z = -12 reads entry 12. Any positive z returns the house name.
	/// </summary>
	public string CurrentModuleName
	{
		get
		{
			if (TutorialProgress.TutorialInProgress)
				return "Tutorial Module";

			if (GameManager.Instance.ActivePlayer.transform.localPosition.z <= 0)
			{
                if (CustomModuleDebugMode)
                    return string.Empty;
				// The int cast truncates toward zero, so z = -12.6 still reads entry 12.
				return ModuleNames[Mathf.Abs((int)GameManager.Instance.ActivePlayer.transform.localPosition.z)];
			}
			return "House Module";
		}
	}

	void OnEnable()
	{
		// DiscoPattern runs on every GameManager beat while this component is enabled.
		GameManager.OnBeat += DiscoPattern;
	}

	void OnDisable()
	{
		GameManager.OnBeat -= DiscoPattern;
	}

	public void StartSetup()
	{
        // Starting exit value handed to FetchNormalModule before any module has provided exits.
        // ResetData sets the same value.
        exitLocations = 100;

        // The debug path builds only this one module, and ChunkSpawnCountDown never spawns more
        // while debug mode is on.
        if (CustomModuleDebugMode)
        {
            CustomModulePacked debugModule = new CustomModulePacked();
            debugModule.PackModule(DebugModule);

            PopulateBoard(debugModule);
        }
        else
        {
            for (int i = 0; i < MODULES_AT_START_OF_GAME; i++)
            {
                SpawnModule();
            }
        }

		// Marker lines are placed at z = -score + 3. With a high score of 40, the line sits at z =
		// -37.
		if (!TutorialProgress.TutorialInProgress)
		{
			if (GameMemory.Instance.CurrentHighScore > 0)
			{
				GameObject ho = Instantiate(GameManager.Instance.prefabConfig.highScoreLine, new Vector3(0, 0, -GameMemory.Instance.CurrentHighScore + 3), Quaternion.identity);
				HighScoreLine hoScript = ho.GetComponent<HighScoreLine>();
				hoScript.Show(HighScoreLine.LineType.HIGH_SCORE);
				GameManager.Instance.scoreManager.ActiveHighScoreLine = hoScript;
			}

            // The last-run line is skipped when that score is zero or equals the high score, which
            // would put it on the same z as the high-score line.
            if (GameManager.Instance.scoreManager.ScoreLastRun != 0 && GameManager.Instance.scoreManager.ScoreLastRun != GameMemory.Instance.CurrentHighScore)
			{
				GameObject lo = Instantiate(GameManager.Instance.prefabConfig.highScoreLine, new Vector3(0, 0, -GameManager.Instance.scoreManager.ScoreLastRun + 3), Quaternion.identity);
				HighScoreLine loScript = lo.GetComponent<HighScoreLine>();
				loScript.Show(HighScoreLine.LineType.LAST_RUN);
				GameManager.Instance.scoreManager.ActiveLastRunLine = loScript;
			}
		}
	}

	/// <summary>
	/// Resets the per-run counters. chunkInfoList and tutorialModuleSpawned are left as they are,
	/// so chunks have to be released through ReleaseAllChunks.
	/// </summary>
	public void ResetData()
	{
		rowsToSpawn = 0;
		totalRowsSpawned = 0;
		totalModulesSpawned = 0;
		chunkSpawnerRowCount = 0;
        exitLocations = 100;
		rewardModuleCDCounter = 0;
		TutorialChunkModifier = 0;
		tutorialSequenceDoneThisRun = false;
		ModuleNames.Clear();
	}

	public void ReleaseAllChunks()
	{
		foreach (ModuleChunkInfo item in chunkInfoList)
		{
			item.Release();
		}

        chunkInfoList.Clear();
	}

    /// <summary>
    /// Picks the next module, builds it and advances the row bookkeeping. It is called from
    /// StartSetup and ChunkSpawnCountDown.
    /// </summary>
    private void SpawnModule()
    {
        if (TutorialProgress.TutorialInProgress && !TutorialSequencesDone && !tutorialSequenceDoneThisRun)
        {
            if (!TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED))
            {
                // The tutorial chunk is instantiated at the origin outside any chunk, so it is
                // never in chunkInfoList. tutorialModuleSpawned is never cleared, so this happens
                // at most once per BoardManager.
                if (!tutorialModuleSpawned)
                {
                    tutorialModuleSpawned = true;
                    Instantiate(GameManager.Instance.customModules.tutorialChunk, Vector3.zero, Quaternion.identity);
                    totalRowsSpawned = TUTORIAL_CHUNK_LENGTH;
                    TutorialChunkModifier = TUTORIAL_CHUNK_LENGTH;
                }

                // A normal module is still built in the same call, starting at row 38 right after
                // the tutorial chunk.
                moduleToSpawn = GameManager.Instance.customModules.FetchNormalModule(exitLocations);
            }
            else
            {
                if (TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED) && !TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_SEQUENCE_A_COMPLETED))
                {
                    // totalModulesSpawned doubles as the sequence index. With 3 entries, modules 0
                    // to 2 come from the list, and the call at index 3 marks the sequence done and
                    // falls back to a normal module.
                    if (totalModulesSpawned < GameManager.Instance.customModules.tutorialSequenceA.Count)
                    {
                        moduleToSpawn = GameManager.Instance.customModules.tutorialSequenceA[totalModulesSpawned];
                    }
                    else
                    {
                        TutorialProgress.MarkEventAsCompleted(TutorialState.TUTORIAL_SEQUENCE_A_COMPLETED);
                        moduleToSpawn = GameManager.Instance.customModules.FetchNormalModule(exitLocations);
                        tutorialSequenceDoneThisRun = true;
                    }
                }
                else if (TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_SEQUENCE_A_COMPLETED) && !TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_SEQUENCE_B_COMPLETED))
                {
                    if (totalModulesSpawned < GameManager.Instance.customModules.tutorialSequenceB.Count)
                    {
                        moduleToSpawn = GameManager.Instance.customModules.tutorialSequenceB[totalModulesSpawned];
                    }
                    else
                    {
                        TutorialProgress.MarkEventAsCompleted(TutorialState.TUTORIAL_SEQUENCE_B_COMPLETED);
                        moduleToSpawn = GameManager.Instance.customModules.FetchNormalModule(exitLocations);
                        tutorialSequenceDoneThisRun = true;
                    }
                }
                else if (TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_SEQUENCE_B_COMPLETED))
                {
                    if (totalModulesSpawned < GameManager.Instance.customModules.tutorialSequenceC.Count)
                    {
                        moduleToSpawn = GameManager.Instance.customModules.tutorialSequenceC[totalModulesSpawned];
                    }
                    else
                    {
                        // Finishing sequence C sets TutorialSequencesDone, which ends the tutorial
                        // branch for later calls, and switches off TutorialProgress.IsInDevMode.
                        TutorialProgress.MarkEventAsCompleted(TutorialState.TUTORIAL_SEQUENCE_C_COMPLETED);
                        moduleToSpawn = GameManager.Instance.customModules.FetchNormalModule(exitLocations);
                        TutorialSequencesDone = true;
                        TutorialProgress.IsInDevMode = false;
                    }
                }
            }
        }
        else
        {
            // normal modules
            if (GameManager.Instance.gameSpeedHandler.CheckRow(totalRowsSpawned))
            {
                // A two-row speed-up strip goes in front of the next module when gameSpeedHandler
                // flags this row. The strip is parented to the previous chunk, and its floor row
                // is tracked in that chunk's lists.
                GameObject speedModule = Instantiate(GameManager.Instance.customModules.speedUpModule, new Vector3(0, 0, -totalRowsSpawned), Quaternion.identity);
                speedModule.transform.SetParent(chunk);

                // Fills x from -2 to 2, which is five tiles on the strip's first row only.
                for (int i = -2; i < 3; i++)
                {
                    PlaceNormalTile(new Vector3(i, 0, -totalRowsSpawned));
                }

                // The -2 on chunkSpawnerRowCount makes the countdown wait two extra rows, so after
                // a 6-row module the next spawn comes after 8 rows.
                totalRowsSpawned += 2;
                chunkSpawnerRowCount -= 2;
                ModuleNames.Add("Speed Up Module");
                ModuleNames.Add("Speed Up Module");
            }

            // RewardModuleCheck gives a percent chance for the adjusted row. At 25, any roll of at
            // most 25 wins, provided the cooldown has run out.
            if (GameSettings.RewardModuleCheck(totalRowsSpawned - TutorialChunkModifier) >= Random.Range(0f, 100f) && rewardModuleCDCounter <= 0)
            {
                moduleToSpawn = GameManager.Instance.customModules.FetchRewardModule();
                // The counter is also decremented at the end of this call, so a cooldown of 3
                // leaves two normal modules before a reward can be rolled again.
                rewardModuleCDCounter = GameSettings.RewardModuleCooldown;
            }
            else
            {
                moduleToSpawn = GameManager.Instance.customModules.FetchNormalModule(exitLocations);
            }
        }

		// Set before PopulateBoard because InitialiseNewChunkList names the chunk GameObject after
		// it.
		ModuleName = moduleToSpawn.moduleName;
		for (int i = 0; i < moduleToSpawn.length; i++)
		{
			ModuleNames.Add(moduleToSpawn.moduleName);
		}

		// Built before totalRowsSpawned grows, so the module starts at the current offset.
		PopulateBoard(moduleToSpawn);
		rowsToSpawn = moduleToSpawn.length;
		totalRowsSpawned += rowsToSpawn;

        rewardModuleCDCounter--;

	    // These exits are handed to the next FetchNormalModule call.
	    exitLocations = GameManager.Instance.customModules.ConvertAccessToInt(moduleToSpawn.exitVectors);
    }

    /// <summary>
    /// Builds one module at z offset -totalRowsSpawned into a fresh chunk, scaling enemy, danger
    /// and coin counts through GameSettings, and then registers the chunk.
    /// </summary>
    private void PopulateBoard(CustomModulePacked module)
    {
        InitialiseNewChunkList();

        foreach (Vector3 floorTile in module.normalTiles)
        {
            // Module positions are local to the module; adding -totalRowsSpawned on z places them
            // on the board.
            PlaceNormalTile(floorTile + new Vector3(0, 0, -totalRowsSpawned));
        }

        // The debug module shows all its enemies and hazards.
        if (!CustomModuleDebugMode)
            objectsToSpawn = Mathf.Round((module.enemies.Count + 0.1f) * (GameSettings.DangerSpawnAmount(totalRowsSpawned - TutorialChunkModifier) / 100f));
        else
            objectsToSpawn = module.enemies.Count;
        // The quota is round((count + 0.1) × percent / 100). For example, 4 enemies at 50 gives
        // round(2.05) = 2, and 1 enemy at 50 gives round(0.55) = 1, where an exact 0.5 would round
        // to 0. Enemies are taken in list order until the quota is met.
        objectsSpawned = 0;
        foreach (BuildingBlockEnemy enemy in module.enemies)
        {
            if (objectsSpawned < objectsToSpawn)
            {
                GameObject chunkObject = null;

                switch (enemy.enemyType)
                {
                    case EnemyType.circleCamp:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.EnemyCircleCamp);
                        PlaceEnemy(enemy.position, chunkObject, enemy.startAtMove);
                        currentChunkInfo.enemyCircleCamp.Add(chunkObject);
                        break;
                    case EnemyType.circleCampLarge:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.EnemyCircleCampLarge);
                        PlaceEnemy(enemy.position, chunkObject, enemy.startAtMove);
                        currentChunkInfo.enemyCircleCampLarge.Add(chunkObject);
                        break;
                    case EnemyType.patrolHorizontal:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.EnemyHorizontal);
                        PlaceEnemy(enemy.position, chunkObject, enemy.startAtMove);
                        currentChunkInfo.enemyHorizontal.Add(chunkObject);
                        break;
                    case EnemyType.patrolVertical:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.EnemyVertical);
                        PlaceEnemy(enemy.position, chunkObject, enemy.startAtMove);
                        currentChunkInfo.enemyVertical.Add(chunkObject);
                        break;
                }

                // The count also rises when the type matched no case, which uses up a quota slot.
                objectsSpawned++;
            }
            else break;
        }

        if (!CustomModuleDebugMode)
            objectsToSpawn = Mathf.Round((module.dangers.Count + 0.1f) * (GameSettings.DangerSpawnAmount(totalRowsSpawned - TutorialChunkModifier) / 100f));
        else
            objectsToSpawn = module.dangers.Count;
        // The same quota rule as for enemies, applied to the danger count.
        objectsSpawned = 0;
        foreach (BuildingBlockDanger danger in module.dangers)
        {
            // Bounce arrows are always placed and never count toward the quota.
            if (objectsSpawned < objectsToSpawn || danger.dangerType == DangerType.arrowBounce)
            {
                GameObject chunkObject = null;

                switch (danger.dangerType)
                {
                    case DangerType.bomb:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.Bomb);
                        chunkObject.transform.localPosition = danger.position + new Vector3(0, 0, -totalRowsSpawned);
                        currentChunkInfo.bombs.Add(chunkObject);
                        // A floor tile is also placed under the bomb's slot.
                        PlaceNormalTile(danger.position + new Vector3(0, 0, -totalRowsSpawned)); //same behaviour as normal tiles
                        break;
                    case DangerType.spikes:
                        // Spikes, like bounce arrows below, take the place of the floor tile in
                        // that slot and use the same A/B checkerboard.
                        chunkObject = PlaceDangerSpikes(danger.position + new Vector3(0, 0, -totalRowsSpawned));
                        chunkObject.GetComponent<DangerSpikes>().SetStartingMove(danger.moveNumber);
                        break;
                    case DangerType.arrowBounce:
                        chunkObject = PlaceDangerArrow(danger.position + new Vector3(0, 0, -totalRowsSpawned));
                        chunkObject.GetComponent<DangerArrow>().SetDirection(danger.dangerDirection);
                        break;
                    case DangerType.pole:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.Pole);
                        // Set up before it is positioned, then tracked in currentChunkInfo.poles.
                        chunkObject.GetComponent<DangerPole>().StartSetup(danger.dangerDirection, danger.moveNumber);
                        chunkObject.transform.localPosition = danger.position + new Vector3(0, 0, -totalRowsSpawned);
                        currentChunkInfo.poles.Add(chunkObject);
                        break;
                    case DangerType.puncher:
                        chunkObject = PoolManager.Instance.Get(PoolManager.Type.Puncher);
                        chunkObject.GetComponent<DangerPuncher>().StartSetup(danger.dangerDirection, danger.moveNumber);
                        chunkObject.transform.localPosition = danger.position + new Vector3(0, 0, -totalRowsSpawned);
                        currentChunkInfo.punchers.Add(chunkObject);
                        break;
                    default:
                        chunkObject = null;
                        break;
                }

                if (danger.dangerType != DangerType.arrowBounce)
                {
                    objectsSpawned++;
                }
            }
            else
            {
                // A danger over the quota leaves a plain floor tile in its slot instead. Poles and
                // punchers get no tile.
                if (danger.dangerType != DangerType.puncher && danger.dangerType != DangerType.pole)
                {
                    PlaceNormalTile(danger.position + new Vector3(0, 0, -totalRowsSpawned));
                }
            }
        }

        // goodies, check first for goody modules
        if (module.isReward)
        {
            // Reward modules place a coin on every goodie slot, whatever the coin quota.
            foreach (BuildingBlockGoodie item in module.goodies)
            {
                PlaceCoin(item.position);
            }
        }
        else
        {
            // Coin quota for the adjusted row, truncated to int. Goodie slots are used first in
            // list order, then random free normal tiles.
            coinsToSpawn = (int)GameSettings.CoinSpawnCheck(totalRowsSpawned - TutorialChunkModifier);
            coinsSpawned = 0;
            coinPositions.Clear();

            foreach (BuildingBlockGoodie item in module.goodies)
            {
                if (coinsSpawned < coinsToSpawn)
                {
                    PlaceCoin(item.position);
                    coinsSpawned++;
                    coinPositions.Add(item.position);
                }
                else
                    break;
            }

            if (coinsSpawned < coinsToSpawn)
            {
                // Normal tiles are shuffled so filler coins land on random tiles. Slots that
                // already hold a goodie coin are skipped through coinPositions.
                DiscoHelper.Shuffle(module.normalTiles);

                foreach (Vector3 item in module.normalTiles)
                {
                    if (coinsSpawned < coinsToSpawn)
                    {
                        if (!coinPositions.Contains(item))
                        {
                            PlaceCoin(item);
                            coinsSpawned++;
                            coinPositions.Add(item);
                        }

                    }
                    else
                        break;
                }
            }
        }

        // Decorations are instantiated rather than taken from the pool, and each is parented to
        // chunk.
        foreach (BuildingBlockDecoration decoration in module.decorations)
        {
            GameObject chunkObject = null;

            // A short raycast downward from 2 units above the slot. A slot inside a blocking
            // volume is skipped, and the decorations that follow are still placed.
            if (Physics.Raycast(new Vector3(decoration.position.x, decoration.position.y + 2f, decoration.position.z) + new Vector3(0, 0, -totalRowsSpawned), new Vector3(0, -2f, 0), out renderCheckHit, 2f))
            {
                if (renderCheckHit.transform.tag == "DecorationBlockVolume")
                    continue;
            }

            switch (decoration.decorationType)
            {
                case DecorationType.largeObject:
                    // Random.Range(0, 100) on ints gives 0 to 99, so a spawn chance of 30 passes
                    // on 30 of the 100 values.
                    if (Random.Range(0, 100) < GameManager.Instance.worldInfo.spawnChanceLargeObjects)
                        chunkObject = GameManager.Instance.worldInfo.FetchRandomLargeObject();
                    break;
                case DecorationType.mediumObject:
                    if (Random.Range(0, 100) < GameManager.Instance.worldInfo.spawnChanceMediumObjects)
                        chunkObject = GameManager.Instance.worldInfo.FetchRandomMediumObject();
                    break;
                case DecorationType.smallObject:
                    if (Random.Range(0, 100) < GameManager.Instance.worldInfo.spawnChanceSmallObjects)
                        chunkObject = GameManager.Instance.worldInfo.FetchRandomSmallObject();
                    break;
                case DecorationType.longObject:
                    if (Random.Range(0, 100) < GameManager.Instance.worldInfo.spawnChanceLongObjects)
                        chunkObject = GameManager.Instance.worldInfo.FetchRandomLongObject();
                    break;
                default:
                    break;
            }

            if (chunkObject != null)
            {
                // Placed 0.1 below the slot height and turned by the stored Euler angles.
                chunkObject = Instantiate(chunkObject, decoration.position + new Vector3(0, -0.1f, -totalRowsSpawned), Quaternion.Euler(decoration.rotation));
                AddObjectToCurrentChunkList(chunkObject);
            }
        }

        PackChunkList();
    }

    /// <summary>
    /// Coins are pooled and tracked in currentChunkInfo.coins; pos is module-local.
    /// </summary>
    private void PlaceCoin(Vector3 pos)
    {
        GameObject chunkObject;
        chunkObject = PoolManager.Instance.Get(PoolManager.Type.Coin);
        chunkObject.transform.localPosition = pos + new Vector3(0, 0, -totalRowsSpawned);
        currentChunkInfo.coins.Add(chunkObject);
    }

    /// <summary>
    /// Checkerboard rule: tile A when x and z are both even or both odd, tile B otherwise. For
    /// example, (1,0,-3) is A and (-2,0,-3) is B. C# float % keeps the sign, so -3 % 2 is -1, which
    /// still counts as odd.
    /// </summary>
    private void PlaceNormalTile(Vector3 pos)
    {
        if ((pos.z == 0 || pos.z % 2 == 0) && (pos.x == 0 || pos.x % 2 == 0) || pos.z % 2 != 0 && pos.x % 2 != 0)
        {
            GameObject chunkObject;
            chunkObject = PoolManager.Instance.Get(PoolManager.Type.FloorTileA);
            chunkObject.transform.localPosition = pos;
            currentChunkInfo.floorTilesA.Add(chunkObject);
        }
        else
        {
            GameObject chunkObject;
            chunkObject = PoolManager.Instance.Get(PoolManager.Type.FloorTileB);
            chunkObject.transform.localPosition = pos;
            currentChunkInfo.floorTilesB.Add(chunkObject);
        }
    }

    /// <summary>
    /// Uses the same checkerboard as PlaceNormalTile to choose between the spike variants. The
    /// returned object lets the caller set the starting move.
    /// </summary>
    private GameObject PlaceDangerSpikes(Vector3 pos)
    {
        GameObject chunkObject = null;

        if ((pos.z == 0 || pos.z % 2 == 0) && (pos.x == 0 || pos.x % 2 == 0) || pos.z % 2 != 0 && pos.x % 2 != 0)
        {
            chunkObject = PoolManager.Instance.Get(PoolManager.Type.SpikesA);
            chunkObject.transform.localPosition = pos;
            currentChunkInfo.spikesA.Add(chunkObject);
        }
        else
        {
            chunkObject = PoolManager.Instance.Get(PoolManager.Type.SpikesB);
            chunkObject.transform.localPosition = pos;
            currentChunkInfo.spikesB.Add(chunkObject);
        }

        return chunkObject;
    }

    /// <summary>
    /// Uses the same checkerboard for bounce arrow tiles. The caller sets the direction on the
    /// returned object.
    /// </summary>
    private GameObject PlaceDangerArrow(Vector3 pos)
    {
        GameObject chunkObject = null;

        if ((pos.z == 0 || pos.z % 2 == 0) && (pos.x == 0 || pos.x % 2 == 0) || pos.z % 2 != 0 && pos.x % 2 != 0)
        {
            chunkObject = PoolManager.Instance.Get(PoolManager.Type.ArrowTileA);
            chunkObject.transform.localPosition = pos;
            currentChunkInfo.arrowTilesA.Add(chunkObject);
        }
        else
        {
            chunkObject = PoolManager.Instance.Get(PoolManager.Type.ArrowTileB);
            chunkObject.transform.localPosition = pos;
            currentChunkInfo.arrowTilesB.Add(chunkObject);
        }

        return chunkObject;
    }

    /// <summary>
    /// Sets the world position rather than localPosition. A startAtMove of 0 is passed with the
    /// flag true, and any other value with false.
    /// </summary>
    private void PlaceEnemy(Vector3 pos, GameObject enemy, int startAtMove)
    {
        enemy.transform.position = pos + new Vector3(0, 0, -totalRowsSpawned);

        var script = enemy.GetComponent<EnemyMovement>();
        if (startAtMove == 0)
        {
            script.StartSetup(0, true);
        }
        else
        {
            script.StartSetup(startAtMove, false);
        }
    }

    /// <summary>
    /// Creates the chunk root, named after ModuleName, at the module's start z and gives it a fresh
    /// ModuleChunkInfo.
    /// </summary>
    private void InitialiseNewChunkList()
    {
        chunk = new GameObject(ModuleName).transform;
        currentChunkInfo = chunk.gameObject.AddComponent<ModuleChunkInfo>();
        chunk.position = new Vector3(0, 0, -totalRowsSpawned);
    }

    private void AddObjectToCurrentChunkList(GameObject obj)
    {
        obj.transform.SetParent(chunk);
    }

    /// <summary>
    /// Runs after everything has been placed, so the finished chunk joins the list; it also counts
    /// the module.
    /// </summary>
    private void PackChunkList()
    {
        chunkInfoList.Add(currentChunkInfo);

        totalModulesSpawned++;
    }

	/// <summary>
	/// Called with the number of rows moved. While the tutorial runs, it does nothing until the
	/// tutorial module is completed.
	/// </summary>
	public void ChunkSpawnCountDown(int modifier)
	{
		if (TutorialProgress.TutorialInProgress && !TutorialProgress.IsEventCompleted(TutorialState.TUTORIAL_MODULE_COMPLETED))
			return;

        chunkSpawnerRowCount += modifier;

        // At least one chunk always remains. The oldest is dropped once the camera z is more than
        // 18 + TutorialChunkModifier below the second chunk's z; for example, a second chunk at
        // -30 with no modifier is released once the camera passes -48. At most one chunk goes per
        // call.
        if (chunkInfoList.Count > 1)
        {
            if (chunkInfoList[1].transform.position.z - 18f - TutorialChunkModifier > Camera.main.transform.position.z)
            {
                chunkInfoList[0].Release();
                chunkInfoList.RemoveAt(0);
            }
        }

        // Spawns only when the count lands exactly on rowsToSpawn, and never in debug mode.
        if (chunkSpawnerRowCount == rowsToSpawn && !CustomModuleDebugMode)
        {
            // Reset before the spawn, so a speed-up strip's -2 is kept.
            chunkSpawnerRowCount = 0;
            SpawnModule();
        }
    }

    /// <summary>
    /// Runs on every beat. The x offset alternates between +0.5 and -0.5, so both floor materials
    /// flip between two texture positions.
    /// </summary>
    void DiscoPattern()
    {
        GameManager.Instance.worldInfo.CurrentCharacter.levelAssets.floorTileMaterial.mainTextureOffset += new Vector2(0.5f * discoStep, 0);
        GameManager.Instance.worldInfo.CurrentCharacter.levelAssets.activeTileMaterial.mainTextureOffset += new Vector2(0.5f * discoStep, 0);
        discoStep *= -1;
    }

}
