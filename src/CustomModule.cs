/*
 * This type has no methods; every value here is set and read from outside the class, mostly
 * through public lists that Unity serializes with the component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data holder for one hand-built course section. It keeps tile positions, the blocks placed on
/// them, and the entry and exit points used to join sections.
/// </summary>
public class CustomModule : MonoBehaviour {
    public int tiles;
    public int length;
    /// <summary>
    /// The public lists are created inline, so a newly added component starts with empty lists
    /// rather than null.
    /// </summary>
    public List<Vector3> normalTiles = new List<Vector3>();
    public List<Vector3> emptyTiles = new List<Vector3>();
    public List<Vector3> dangerTiles = new List<Vector3>();
    public List<BuildingBlockEnemy> enemies = new List<BuildingBlockEnemy>();
    public List<BuildingBlockDanger> dangers = new List<BuildingBlockDanger>();
    public List<BuildingBlockGoodie> goodies = new List<BuildingBlockGoodie>();
    public List<BuildingBlockDecoration> decorations = new List<BuildingBlockDecoration>();
    public List<Vector3> exitVectors = new List<Vector3>();
    public List<Vector3> entryVectors = new List<Vector3>();
    public bool isHard;
    /// <summary>
    /// isNormal defaults to true, while isHard and isReward default to false; nothing here keeps
    /// these flags mutually exclusive.
    /// </summary>
    public bool isNormal = true;
    public PrefabConfig enemyList;
    public GameObject buildingBlock;
    public List<Vector3> listOfMisaligned = new List<Vector3>();
    public List<Vector3> listOfDuplicates = new List<Vector3>();
    public List<Vector3> occupiedEnemySpace = new List<Vector3>();
    public List<Vector3> occupiedDangerSpace = new List<Vector3>();
    public bool isReward;
    public string moduleName;
    /// <summary>
    /// These private lists have no SerializeField, so Unity does not save them; they start empty
    /// each time the component is loaded.
    /// </summary>
    private readonly List<GameObject> hierarchyList = new List<GameObject>();
    private readonly List<Vector3> lengthTilesList = new List<Vector3>();
    private List<Vector3> tempPathDeadEnds = new List<Vector3>();
    private List<Vector3> tempPathTrodden = new List<Vector3>();
    public List<Vector3> tempListSuccessfulPaths = new List<Vector3>();
    public List<Vector3> dangersInFirstRow = new List<Vector3>();
}
