/*
 * Holds one placed block's settings and has no behaviour; SelectionBase makes a Scene view click
 * select this object rather than its children.
 */
using UnityEngine;

[SelectionBase]
public class CustomModuleBuildingBlock : MonoBehaviour {
    public PrefabConfig enemyList;
    public BuildingBlockType type;
    public int startAtMove = 1;
    public EnemyType enemyType;
    public bool startAtRandomMove;
    public DangerType dangerType;
    public DangerDirection dangerDirection;
    public GoodieType goodieType;
    public DecorationType decorationType;
}
