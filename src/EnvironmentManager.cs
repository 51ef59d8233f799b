/*
 * Builds and scrolls an endless environment around a player who advances toward negative z. At
 * Start it caches the current WorldInfo and LevelAssets, spawns four ground modules, places the
 * fixed house-chunk decorations, instantiates the scrollable decorations and turns on weather.
 * After that, every GameManager half beat, decorations left behind the player are shifted forward
 * and rolled again for visibility, and the rearmost ground module is destroyed and replaced ahead.
 * Start only reads the hidden position lists, so EditorSortObjects must fill them in the editor
 * beforehand.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    [Header("Setup")]
    public GameObject player;

    [Header("World Modules")]
    public Transform[] worldModuleSpawnPoints;
    /// <summary>
    /// SpawnWorldModule cycles through this in order and wraps back to the start. It must not be
    /// empty, because the current index is read without a check.
    /// </summary>
    public WorldModuleType[] worldModuleSpawnOrder;
    /// <summary>
    /// Index into worldModuleSpawnOrder of the next module to spawn. It keeps its value across
    /// recycles, so the order continues instead of restarting.
    /// </summary>
    int worldModuleIndex;
    [Header("Weather Effects")]
    public GameObject snowWeather;
    public GameObject rainWeather;

    [Header("Scrollable Objects")]
    public Transform[] scrollableDecorationObjects;
    /// <summary>
    /// A decoration whose z exceeds the player's z by more than this is recycled by MoveObjects.
    /// </summary>
    public float distanceFromPlayer = 7f;
    /// <summary>
    /// Negative, so recycled decorations jump ahead of the player, who moves toward negative z.
    /// </summary>
    public float objectMoveDistance = -16;
    /// <summary>
    /// Half-width in degrees of the random yaw around 45 given to trees and large objects, so 20
    /// yields 25 to 65 degrees.
    /// </summary>
    public float largeObjectRotationInterval = 20;
    /// <summary>
    /// Medium objects get a yaw between this and mediumObjectMaxRotation, with no 45 offset.
    /// </summary>
    public float mediumObjectMinRotation = 45;
    public float mediumObjectMaxRotation = 60;

    /// <summary>
    /// Live ground modules, kept in the same order as worldModuleSpawnPoints provided every spawn
    /// produced an instance.
    /// </summary>
    private List<GameObject> spawnedWorldModules = new List<GameObject>();

    /// <summary>
    /// Each moveable list holds live instances that MoveObjects recycles. The paired Transform list
    /// is filled in the editor and serialized while hidden, so it carries into play mode.
    /// </summary>
    private List<GameObject> moveableObjectsTreesA = new List<GameObject>();
    [SerializeField]
    [HideInInspector]
    private List<Transform> treePositionsA = new List<Transform>();

    private List<GameObject> moveableObjectsTreesB = new List<GameObject>();
    [SerializeField]
    [HideInInspector]
    private List<Transform> treePositionsB = new List<Transform>();

    private List<GameObject> moveableObjectsLarge = new List<GameObject>();
    [SerializeField]
    [HideInInspector]
    private List<Transform> largeObjects = new List<Transform>();

    private List<GameObject> moveableObjectsMedium = new List<GameObject>();
    [SerializeField]
    [HideInInspector]
    private List<Transform> mediumObjects = new List<Transform>();

    [Header("House Chunk")]
    public Transform houseChunkParent;
    public DecoSpawnPoint[] houseChunkStatics;

    private WorldInfo worldInfo;
    private LevelAssets levelAssets;
    private RaycastHit renderCheckHit;

    void OnEnable()
    {
        // The subscription is paired with OnDisable, so a disabled manager gets no beat calls and
        // leaves no handler on the static event.
        GameManager.OnHalfBeat += EnvironmentUpdate;
    }

    void OnDisable()
    {
        GameManager.OnHalfBeat -= EnvironmentUpdate;
    }

    public enum WorldModuleType { STANDARD, SPECIAL_START, SPECIAL_MIDDLE, SPECIAL_END };

    /// <summary>
    /// Rebuilds the four hidden position lists from scrollableDecorationObjects and renames every
    /// entry after its type for readability in the hierarchy.
    /// </summary>
    public void EditorSortObjects()
    {
        // Sort
        treePositionsA.Clear();
        treePositionsB.Clear();
        largeObjects.Clear();
        mediumObjects.Clear();

        // Null entries are skipped. A longObject entry lands in default and is left out of every
        // list, so it never gets a scrollable decoration.
        foreach (Transform t in scrollableDecorationObjects)
        {
            if (t != null)
            {
                switch (t.GetComponent<DecoSpawnPoint>().decoType)
                {
                    case DecoSpawnPoint.DecorationType.treeA:
                        treePositionsA.Add(t);
                        t.transform.name = "Tree A";
                        break;
                    case DecoSpawnPoint.DecorationType.treeB:
                        treePositionsB.Add(t);
                        t.transform.name = "Tree B";
                        break;
                    case DecoSpawnPoint.DecorationType.largeObject:
                        largeObjects.Add(t);
                        t.transform.name = "Large Object";
                        break;
                    case DecoSpawnPoint.DecorationType.mediumObject:
                        mediumObjects.Add(t);
                        t.transform.name = "Medium Object";
                        break;
                    default:
                        break;
                }
            }
        }

        // House-chunk points are only renamed here. They are placed from houseChunkStatics
        // directly and need no sorted list.
        foreach(DecoSpawnPoint d in houseChunkStatics)
        {
            if(d != null)
            {
                switch (d.decoType)
                {
                    case DecoSpawnPoint.DecorationType.treeA:
                        d.transform.name = "Tree A";
                        break;
                    case DecoSpawnPoint.DecorationType.treeB:
                        d.transform.name = "Tree B";
                        break;
                    case DecoSpawnPoint.DecorationType.largeObject:
                        d.transform.name = "Large Object";
                        break;
                    case DecoSpawnPoint.DecorationType.mediumObject:
                        d.transform.name = "Medium Object";
                        break;
                    case DecoSpawnPoint.DecorationType.longObject:
                        d.transform.name = "Long Object";
                        break;
                    default:
                        break;
                }
            }
        }

        Debug.Log("Sorting done");
    }

    void Start()
    {
        // Both cached references are set first because every placement step below reads them.
        worldInfo = GameManager.Instance.worldInfo;
        levelAssets = GameManager.Instance.worldInfo.CurrentCharacter.levelAssets;

        // Place the initial world modules
        PlaceInitialWorldModules();

        // Place decorations in house chunk
        PlaceObjectsInHouseChunk();

        // Place scrollable objects
        PlaceScrollableObjects();

        // Spawn weather
        WeatherSetup();
    }

    /// <summary>
    /// Places one fixed decoration per house-chunk point, always using the first entry of each
    /// array rather than a random one. No RenderCheck runs, so these always show. Parenting to
    /// houseChunkParent ties them to the module that parent is attached to.
    /// </summary>
    void PlaceObjectsInHouseChunk()
    {
        foreach (DecoSpawnPoint D in houseChunkStatics)
        {
            GameObject currentObject = null;

            switch (D.decoType)
            {
                case DecoSpawnPoint.DecorationType.treeA:
                    currentObject = worldInfo.decorationTreeA;
                    break;
                case DecoSpawnPoint.DecorationType.treeB:
                    currentObject = worldInfo.decorationTreeB;
                    break;
                case DecoSpawnPoint.DecorationType.largeObject:
                    if (worldInfo.decorationLargeObjects.Length > 0)
                    {
                        currentObject = worldInfo.decorationLargeObjects[0];
                    }
                    else
                    {
                        currentObject = null;
                    }
                    break;
                case DecoSpawnPoint.DecorationType.mediumObject:
                    if (worldInfo.decorationMediumObjects.Length > 0)
                    {
                        currentObject = worldInfo.decorationMediumObjects[0];
                    }
                    else
                    {
                        currentObject = null;
                    }
                    break;
                case DecoSpawnPoint.DecorationType.longObject:
                    if (worldInfo.decorationLongObjects.Length > 0)
                    {
                        currentObject = worldInfo.decorationLongObjects[0];
                    }
                    else
                    {
                        currentObject = null;
                    }
                    break;
                default:
                    currentObject = null;
                    break;
            }

            if (currentObject != null)
            {
                GameObject obj = Instantiate(currentObject, D.transform.position, D.transform.rotation);
                obj.transform.parent = houseChunkParent;
            }
        }
    }

    /// <summary>
    /// Instantiates one decoration per sorted position and parents it to this manager. Each
    /// instance is then rolled for visibility, and its category list keeps it for later recycling.
    /// </summary>
    void PlaceScrollableObjects()
    {
        // Tree A
        foreach (Transform t in treePositionsA)
        {
            if (worldInfo.decorationTreeA != null)
            {
                // Yaw is 45 degrees plus or minus largeObjectRotationInterval, the same range
                // MoveObjects uses when the object is recycled.
                GameObject obj = Instantiate(worldInfo.decorationTreeA, t.position, Quaternion.AngleAxis(Random.Range(-largeObjectRotationInterval, largeObjectRotationInterval) + 45, Vector3.up));
                moveableObjectsTreesA.Add(obj);
                obj.transform.parent = this.gameObject.transform;
                // The instance may be hidden right away, but it stays in its list and is rolled
                // again each time it is recycled.
                RenderCheck(obj, worldInfo.spawnChanceTreesA);
            }
        }

        // Tree B
        foreach (Transform t in treePositionsB)
        {
            if (worldInfo.decorationTreeB != null)
            {
                GameObject obj = Instantiate(worldInfo.decorationTreeB, t.position, Quaternion.AngleAxis(Random.Range(-largeObjectRotationInterval, largeObjectRotationInterval) + 45, Vector3.up));
                moveableObjectsTreesB.Add(obj);
                obj.transform.parent = this.gameObject.transform;
                RenderCheck(obj, worldInfo.spawnChanceTreesB);
            }
        }

        // Large Object
        foreach (Transform t in largeObjects)
        {
            // If no object comes back, this slot gets no instance at all and is never recycled.
            GameObject currentObject = worldInfo.FetchRandomLargeObject();

            if (currentObject != null)
            {
                GameObject obj = Instantiate(currentObject, t.position, Quaternion.AngleAxis(Random.Range(-largeObjectRotationInterval, largeObjectRotationInterval) + 45, Vector3.up));
                moveableObjectsLarge.Add(obj);
                obj.transform.parent = this.gameObject.transform;
                RenderCheck(obj, worldInfo.spawnChanceLargeObjects);
            }
        }

        // Medium Object
        foreach (Transform t in mediumObjects)
        {
            GameObject currentObject = worldInfo.FetchRandomMediumObject();

            if (currentObject != null)
            {
                // The two rotation fields are the bounds passed to Random.Range.
                GameObject obj = Instantiate(currentObject, t.position, Quaternion.AngleAxis(Random.Range(mediumObjectMinRotation, mediumObjectMaxRotation), Vector3.up));
                moveableObjectsMedium.Add(obj);
                obj.transform.parent = this.gameObject.transform;
                RenderCheck(obj, worldInfo.spawnChanceMediumObjects);
            }
        }
        
    }

    /// <summary>
    /// Snow and rain are checked independently, so both can be active at once.
    /// </summary>
    void WeatherSetup()
    {
        if (worldInfo.CurrentCharacter.weatherSnow == true)
        {
            snowWeather.transform.parent = player.transform;
            snowWeather.SetActive(true);
        }

        if (worldInfo.CurrentCharacter.weatherRain == true)
        {
            rainWeather.transform.parent = player.transform;
            rainWeather.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on every half beat rather than every frame, so recycling happens in steps.
    /// </summary>
    void EnvironmentUpdate()
    {
        CheckObjects();
        CheckGroundPlanes();
    }

    void CheckObjects()
    {
        // Tree A
        MoveObjects(moveableObjectsTreesA, worldInfo.spawnChanceTreesA, -largeObjectRotationInterval + 45, largeObjectRotationInterval + 45);

        // Tree B
        MoveObjects(moveableObjectsTreesB, worldInfo.spawnChanceTreesB, -largeObjectRotationInterval + 45, largeObjectRotationInterval + 45);

        // Large Object
        MoveObjects(moveableObjectsLarge, worldInfo.spawnChanceLargeObjects, -largeObjectRotationInterval + 45, largeObjectRotationInterval + 45);

        // Medium Object
        MoveObjects(moveableObjectsMedium, worldInfo.spawnChanceMediumObjects, mediumObjectMinRotation, mediumObjectMaxRotation);
    }

    /// <summary>
    /// Recycles each object that is too far behind. Example: with the player at z -50, distance 7
    /// and a move of -16, an object at z -42 passes the -43 threshold and moves to -58. It then
    /// gets a fresh yaw and a fresh visibility roll.
    /// </summary>
    void MoveObjects(List<GameObject> list, float spawnChance, float minRot, float maxRot)
    {
        foreach (GameObject go in list)
        {
            if (go.transform.position.z > player.transform.position.z + distanceFromPlayer)
            {
                // The shift is along world z, whatever the object's rotation.
                go.transform.position += new Vector3(0, 0, objectMoveDistance);

                go.transform.localEulerAngles = Vector3.zero;
                // Local angles are relative to this manager, which is the parent of every
                // scrollable instance.
                go.transform.localEulerAngles = new Vector3(0, Random.Range(minRot, maxRot), 0);
                RenderCheck(go, spawnChance);
            }
        }
    }

    /// <summary>
    /// Random.Range with ints returns 0 to 99, so chanceToSpawn acts as a percentage. At 30, rolls
    /// 0 to 29 pass. A passed roll shows the object unless the ground beneath is tagged
    /// DecorationBlockVolume. If the ray hits nothing, the current active state is left unchanged.
    /// </summary>
    void RenderCheck(GameObject obj, float chanceToSpawn)
    {
        if (Random.Range(0, 100) < chanceToSpawn)
        {
            // The ray starts 2 units above the object and reaches 2 units down, probing the
            // surface at the object's base.
            if (Physics.Raycast(new Vector3(obj.transform.position.x, obj.transform.position.y + 2, obj.transform.position.z), new Vector3(0, -2, 0), out renderCheckHit, 2f))
            {
                if (renderCheckHit.transform.tag == "DecorationBlockVolume")
                {
                    obj.SetActive(false);
                }
                else
                {
                    obj.SetActive(true);
                }
            }
        }
        else
        {
            // A failed roll always hides the object, even when it is over open ground.
            obj.SetActive(false);
        }
    }

    void CheckGroundPlanes()
    {
        // Recycles once the player is 10 units past spawn point 1. Example: with point 1 at z -40,
        // recycling happens once the player goes below z -50.
        if (player.transform.position.z < worldModuleSpawnPoints[1].position.z - 10)
        {
            // Translate uses the point's local axes, so an unrotated point moves 80 units along
            // negative z.
            worldModuleSpawnPoints[0].Translate(new Vector3(0, 0, -80));
            Destroy(spawnedWorldModules[0]);
            spawnedWorldModules.RemoveAt(0);
            SpawnWorldModule(worldModuleSpawnPoints[0]);
            // Make the spawn points rotate so they dont drop down out of the world
            Transform temp = worldModuleSpawnPoints[0];
            // After the shift, the moved point becomes index 3, the new front. The old index 1
            // becomes the rearmost, which keeps this ring in the same order as
            // spawnedWorldModules.
            worldModuleSpawnPoints[0] = worldModuleSpawnPoints[1];
            worldModuleSpawnPoints[1] = worldModuleSpawnPoints[2];
            worldModuleSpawnPoints[2] = worldModuleSpawnPoints[3];
            worldModuleSpawnPoints[3] = temp;
        }
    }

    /// <summary>
    /// Spawns modules at the four points in index order, so spawnedWorldModules lines up with the
    /// spawn points.
    /// </summary>
    void PlaceInitialWorldModules()
    {
        SpawnWorldModule(worldModuleSpawnPoints[0]);
        SpawnWorldModule(worldModuleSpawnPoints[1]);
        SpawnWorldModule(worldModuleSpawnPoints[2]);
        SpawnWorldModule(worldModuleSpawnPoints[3]);

        // Requires at least two spawned modules. The house chunk lives under module 1, which
        // becomes index 0 after one recycle and is destroyed, along with its children, on the
        // next.
        houseChunkParent.SetParent(spawnedWorldModules[1].transform);
    }

    void SpawnWorldModule(Transform spawnLocation)
    {
        GameObject currentWorldModuleToSpawn = null;
        // Every case forwards its own value, so the fetched module matches the current entry of
        // the order.
        switch (worldModuleSpawnOrder[worldModuleIndex])
        {
            case WorldModuleType.STANDARD:
                currentWorldModuleToSpawn = levelAssets.FetchWorldModule(WorldModuleType.STANDARD);
                break;
            case WorldModuleType.SPECIAL_START:
                currentWorldModuleToSpawn = levelAssets.FetchWorldModule(WorldModuleType.SPECIAL_START);
                break;
            case WorldModuleType.SPECIAL_MIDDLE:
                currentWorldModuleToSpawn = levelAssets.FetchWorldModule(WorldModuleType.SPECIAL_MIDDLE);
                break;
            case WorldModuleType.SPECIAL_END:
                currentWorldModuleToSpawn = levelAssets.FetchWorldModule(WorldModuleType.SPECIAL_END);
                break;
            default:
                break;
        }
        
        if (currentWorldModuleToSpawn != null)
        {
            // The new module is parented to its spawn point, so later Translate calls on that
            // point carry it along.
            GameObject go = Instantiate(currentWorldModuleToSpawn, spawnLocation.localPosition, Quaternion.identity, spawnLocation);
            spawnedWorldModules.Add(go);
        }
        // The index advances even when no module was spawned. Example: with an order of length 3,
        // index 2 becomes 3 and wraps to 0.
        worldModuleIndex++;
        if (worldModuleIndex > worldModuleSpawnOrder.Length - 1)
        {
            worldModuleIndex = 0;
        }
    }
}
