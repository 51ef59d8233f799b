/*
 * Holds the look of one level: a music track, materials and colours, lighting values, decoration
 * prefabs with spawn chances, and four arrays of world-module prefabs. FetchWorldModule passes the
 * array matching a WorldModuleType to PickModule, which returns a random prefab. The result is
 * null for an empty array or a type with no case.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class LevelAssets : ScriptableObject
{
    [Header("Music")] public SongAsset musicTrack;
    
    [Header("Materials")] public Material groundMaterial;
    public Color groundColor;
    public Material mountainMaterial;
    public Color mountainColor;
    public Material floorTileMaterial;
    public Color floorTileColorA;
    public Color floorTileColorB;
    public Material activeTileMaterial;
    public Color activeTileColorA;
    public Color activeTileColorB;
    
    [Header("Lighting")] 
    public Color directionalLightColor;
    public float directionalLightIntensity;
    public Color ambientLightColor;
    public float ambientLightIntensity;
    
    [Header("Decoration Prefabs")]
    public GameObject decorationTreeA;
    public GameObject decorationTreeB;
    public GameObject[] decorationLargeObjects;
    public GameObject[] decorationMediumObjects;
    public GameObject[] decorationLongObjects;
    public GameObject[] decorationSmallObjects;

    [Header("World Modules")] 
    public GameObject[] worldModuleStandard;
    public GameObject[] worldModuleSpecialStart;
    public GameObject[] worldModuleSpecialMiddle;
    public GameObject[] worldModuleSpecialEnd;
    
    [Header("Decoration Spawn Chance")] 
    public float spawnChanceTreesA = 100;
    public float spawnChanceTreesB = 100;
    public float spawnChanceLargeObjects = 100;
    public float spawnChanceMediumObjects = 100;
    public float spawnChanceLongObjects = 100;
    public float spawnChanceSmallObjects = 100;
    

    /// <summary>
    /// Used to Spawn world modules that decide decorations and other visual outputs.
    /// </summary>
    public GameObject FetchWorldModule(EnvironmentManager.WorldModuleType type)
    {
        // Callers get null both from the default branch and from an empty array, so they must
        // handle it either way.
        switch (type)
        {
            case EnvironmentManager.WorldModuleType.STANDARD:
                return PickModule(worldModuleStandard);
                
            case EnvironmentManager.WorldModuleType.SPECIAL_START:
                return PickModule(worldModuleSpecialStart);
                
            case EnvironmentManager.WorldModuleType.SPECIAL_MIDDLE:
                return PickModule(worldModuleSpecialMiddle);
                
            case EnvironmentManager.WorldModuleType.SPECIAL_END:
                return PickModule(worldModuleSpecialEnd);
                
            default:
                return null;
        }
    }

    private GameObject PickModule(GameObject[] goArray)
    {
        // Random.Range with ints excludes its upper bound, so the index runs from 0 to Length - 1.
        // The length check matters because Range(0, 0) returns 0, which would index past an empty
        // array. A null array throws on Length.
        if (goArray.Length > 0)
        {
            return goArray[Random.Range(0, goArray.Length)];
        }
        else
        {
            return null;
        }
    }

}
