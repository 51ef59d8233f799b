/*
 * Reuses instances of level objects so they are not created and destroyed repeatedly. A scene-wide
 * singleton is set in Awake, and prefabs come from the GameManager config in Start, so Get needs
 * Start to have run. Get removes an inactive instance from the free list for that type and
 * activates it, or instantiates a new child when the list is empty. Release returns an object by
 * deactivating it and adding it to that free list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

    public enum Type {
        FloorTileA,
        FloorTileB,
        ArrowTileA,
        ArrowTileB,
        SpikesA,
        SpikesB,
        Coin,
        Bomb,
        Pole,
        Puncher,
        EnemyCircleCamp,
        EnemyCircleCampLarge,
        EnemyHorizontal,
        EnemyVertical
    } 

    /// <summary>
    /// The first PoolManager to wake becomes Instance, and any later copy destroys its own
    /// GameObject.
    /// </summary>
    public static PoolManager Instance = null;

    private PrefabConfig prefabConfig;
    /// <summary>
    /// Free lists keyed by type. Objects handed out by Get are not in them until they are released.
    /// </summary>
    private Dictionary<Type, List<GameObject>> poolList = new Dictionary<Type, List<GameObject>>();

    /// <summary>
    /// Counts every instance ever created, active or pooled, since each is parented to this
    /// transform.
    /// </summary>
    public int PoolSize {
        get {
            return (this.transform.childCount);
        }
    }

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    void Start () {
        prefabConfig = GameManager.Instance.prefabConfig;
    }

    public GameObject Get(PoolManager.Type objectType) {

        GameObject obj = null;

        // Creates the list on first use of a type, which Release later depends on.
        if (!poolList.ContainsKey(objectType)) {
            poolList.Add(objectType, new List<GameObject>());
        }

        if (poolList[objectType].Count > 0) {
            // Takes the front entry, so released objects are reused in the order they came back.
            obj = poolList[objectType][0];
            poolList[objectType].RemoveAt(0);
            obj.SetActive(true);
        }
        else {

            // A new instance is parented here without being added to any list. It joins a list
            // only when released.
            switch (objectType) {
                case PoolManager.Type.FloorTileA:
                    obj = Instantiate(prefabConfig.floorTileA, this.transform);
                    break;
                case PoolManager.Type.FloorTileB:
                    obj = Instantiate(prefabConfig.floorTileB, this.transform);
                    break;
                case PoolManager.Type.ArrowTileA:
                    obj = Instantiate(prefabConfig.arrowA, this.transform);
                    break;
                case PoolManager.Type.ArrowTileB:
                    obj = Instantiate(prefabConfig.arrowB, this.transform);
                    break;
                case PoolManager.Type.SpikesA:                    
                    obj = Instantiate(prefabConfig.spikesA, this.transform);
                    break;
                case PoolManager.Type.SpikesB:
                    obj = Instantiate(prefabConfig.spikesB, this.transform);
                    break;
                case PoolManager.Type.Coin:                    
                    obj = Instantiate(prefabConfig.goodieCoin, this.transform);
                    break;
                case PoolManager.Type.Bomb:
                    obj = Instantiate(prefabConfig.bomb, this.transform);
                    break;
                case PoolManager.Type.Pole:
                    obj = Instantiate(prefabConfig.pole, this.transform);
                    break;
                case PoolManager.Type.Puncher:
                    obj = Instantiate(prefabConfig.puncher, this.transform);
                    break;
                case PoolManager.Type.EnemyCircleCamp:
                    obj = Instantiate(prefabConfig.circleCamp, this.transform);
                    break;
				case PoolManager.Type.EnemyCircleCampLarge:
					obj = Instantiate(prefabConfig.circleCampLarge, this.transform);
					break;
                case PoolManager.Type.EnemyHorizontal:
                    obj = Instantiate(prefabConfig.patrolHorizontal, this.transform);
                    break;
                case PoolManager.Type.EnemyVertical:
                    obj = Instantiate(prefabConfig.patrolVertical, this.transform);
                    break;
            }
        }

        return obj;

    }

    /// <summary>
    /// Needs a list for the type, which exists once Get has been called for it. Otherwise the
    /// dictionary lookup throws. The object is not moved or reset, only hidden.
    /// </summary>
    public void Release(PoolManager.Type objectType, GameObject obj) {

        poolList[objectType].Add(obj);
        obj.SetActive(false);

    }
}
