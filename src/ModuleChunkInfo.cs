using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added by BoardManager to each module's chunk object. Holds the pooled pieces the module placed,
/// one list per PoolManager.Type, so that the whole module can be handed back at once.
/// </summary>
public class ModuleChunkInfo : MonoBehaviour
{
    public List<GameObject> floorTilesA = new List<GameObject>();
    public List<GameObject> floorTilesB = new List<GameObject>();
    public List<GameObject> arrowTilesA = new List<GameObject>();
    public List<GameObject> arrowTilesB = new List<GameObject>();
    public List<GameObject> spikesA = new List<GameObject>();
    public List<GameObject> spikesB = new List<GameObject>();
    public List<GameObject> coins = new List<GameObject>();
    public List<GameObject> bombs = new List<GameObject>();
    public List<GameObject> poles = new List<GameObject>();
    public List<GameObject> punchers = new List<GameObject>();
    public List<GameObject> enemyCircleCamp = new List<GameObject>();
    public List<GameObject> enemyCircleCampLarge = new List<GameObject>();
    public List<GameObject> enemyHorizontal = new List<GameObject>();
    public List<GameObject> enemyVertical = new List<GameObject>();

    /// <summary>
    /// Parks every pooled piece under the type it was taken with, then destroys the chunk object,
    /// which takes the decorations and the speed-up strip parented to it along.
    /// </summary>
    public void Release()
    {
        ReleaseList(PoolManager.Type.FloorTileA, floorTilesA);
        ReleaseList(PoolManager.Type.FloorTileB, floorTilesB);
        ReleaseList(PoolManager.Type.ArrowTileA, arrowTilesA);
        ReleaseList(PoolManager.Type.ArrowTileB, arrowTilesB);
        ReleaseList(PoolManager.Type.SpikesA, spikesA);
        ReleaseList(PoolManager.Type.SpikesB, spikesB);
        ReleaseList(PoolManager.Type.Coin, coins);
        ReleaseList(PoolManager.Type.Bomb, bombs);
        ReleaseList(PoolManager.Type.Pole, poles);
        ReleaseList(PoolManager.Type.Puncher, punchers);
        ReleaseList(PoolManager.Type.EnemyCircleCamp, enemyCircleCamp);
        ReleaseList(PoolManager.Type.EnemyCircleCampLarge, enemyCircleCampLarge);
        ReleaseList(PoolManager.Type.EnemyHorizontal, enemyHorizontal);
        ReleaseList(PoolManager.Type.EnemyVertical, enemyVertical);

        Destroy(gameObject);
    }

    private void ReleaseList(PoolManager.Type type, List<GameObject> objects)
    {
        foreach (GameObject obj in objects)
        {
            PoolManager.Instance.Release(type, obj);
        }

        objects.Clear();
    }
}
