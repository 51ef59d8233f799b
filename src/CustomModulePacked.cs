/*
 * Serializable value types describing what a board module holds: enemy, danger, goodie and
 * decoration entries with module-local positions, plus CustomModulePacked, which collects them
 * with the module's tiles, exits and flags. PackModule copies each field of a CustomModule across
 * so that BoardManager can build from the packed form.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public struct BuildingBlockEnemy
{
    public Vector3 position;
    public EnemyType enemyType;
    /// <summary>
    /// PlaceEnemy passes 0 with a start flag of true, and any other value with false.
    /// </summary>
    public int startAtMove;

    public BuildingBlockEnemy(Vector3 pos, EnemyType type, int move)
    {
        position = pos;
        enemyType = type;
        startAtMove = move;
    }
}

[Serializable]
public struct BuildingBlockDanger
{
    public Vector3 position;
    public DangerType dangerType;
    public DangerDirection dangerDirection;
    /// <summary>
    /// Starting move for spikes, poles and punchers. The direction is read by arrows, poles and
    /// punchers.
    /// </summary>
    public int moveNumber;

    public BuildingBlockDanger(Vector3 pos, DangerType type, DangerDirection dangerDir, int move)
    {
        position = pos;
        dangerType = type;
        dangerDirection = dangerDir;
        moveNumber = move;
    }
}

[Serializable]
public struct BuildingBlockGoodie
{
    public Vector3 position;
    public GoodieType goodieType;

    public BuildingBlockGoodie(Vector3 pos, GoodieType type)
    {
        position = pos;
        goodieType = type;
    }
}

[Serializable]
public struct BuildingBlockDecoration
{
    public Vector3 position;
    public Vector3 rotation;
    public DecorationType decorationType;

    public BuildingBlockDecoration(Vector3 pos, Vector3 rot, DecorationType type)
    {
        position = pos;
        rotation = rot;
        decorationType = type;
    }
}

[Serializable]
public struct CustomModulePacked
{
    /// <summary>
    /// Positions are module-local; BoardManager adds -totalRowsSpawned on z when placing them.
    /// </summary>
    public List<Vector3> normalTiles;
    public List<Vector3> emptyTiles;
    public List<BuildingBlockEnemy> enemies;
    public List<BuildingBlockDanger> dangers;
    public List<BuildingBlockGoodie> goodies;
    public List<BuildingBlockDecoration> decorations;
    /// <summary>
    /// After placement, these are converted by ConvertAccessToInt and used to pick the next normal
    /// module.
    /// </summary>
    public List<Vector3> exitVectors;
    public List<Vector3> entryVectors;
    /// <summary>
    /// Number of rows the module spans, which drives the row counts and the per-row names.
    /// </summary>
    public int length;

    public bool isNormal;
    public bool isHard;
    /// <summary>
    /// When set, every goodie gets a coin regardless of the coin quota.
    /// </summary>
    public bool isReward;
    public string moduleName;
    public void PackModule(CustomModule module)
    {
        normalTiles = module.normalTiles;
        emptyTiles = module.emptyTiles;
        enemies = module.enemies;
        dangers = module.dangers;
        goodies = module.goodies;
        decorations = module.decorations;
        exitVectors = module.exitVectors;
        entryVectors = module.entryVectors;
        length = module.length;

        isNormal = module.isNormal;
        isHard = module.isHard;
        isReward = module.isReward;
        moduleName = module.moduleName;
    }
}
