/*
 * Resolves the look and sound of a level from the current character sheet. For each setting the
 * character supplies its own value when its overwrite flag is set, or falls back to the
 * character's levelAssets or the shared sound bank. GenerateInfo must run after CurrentCharacter
 * is assigned; it fills the public fields and recolours the level's ground, mountain and floor
 * tile materials and textures in place. The Fetch methods then pick random decorations from the
 * resolved arrays.
 */
using UnityEngine;

/// <summary>
/// Color paired with a flag; WorldInfo uses the color only when overwrite is true, and otherwise
/// takes the level's default.
/// </summary>
[System.Serializable]
public struct ColorContainer
{
    public Color color;
    public bool overwrite;

    public ColorContainer(Color newColor, bool toBePainted)
    {
        color = newColor;
        overwrite = toBePainted;
    }
}

/// <summary>
/// Prefab paired with a flag; when overwrite is false, the level asset's prefab is used instead.
/// </summary>
[System.Serializable]
public struct PrefabContainer
{
    public GameObject obj;
    public bool overwrite;

    public PrefabContainer(GameObject newGameObject, bool toBeReplaced)
    {
        obj = newGameObject;
        overwrite = toBeReplaced;
    }
}

public class WorldInfo : MonoBehaviour
{
    /// <summary>
    /// Must be set before GenerateInfo; every resolve step reads it and its levelAssets without a
    /// null check.
    /// </summary>
    public CharacterSheet CurrentCharacter { get; set; }

    [HideInInspector] public SongAsset currentMusicTrack;

    [HideInInspector] public AudioContainer s_playerJump;
    [HideInInspector] public AudioContainer s_playerDeath;

    [HideInInspector] public Color directionalLightColor;
    [HideInInspector] public Color ambientLightColor;

    [HideInInspector] public float directionalLightIntensity;
    [HideInInspector] public float ambientLightIntensity;

    [HideInInspector] public GameObject decorationTreeA;
    [HideInInspector] public GameObject decorationTreeB;
    [HideInInspector] public GameObject[] decorationLargeObjects;
    [HideInInspector] public GameObject[] decorationMediumObjects;
    [HideInInspector] public GameObject[] decorationLongObjects;
    [HideInInspector] public GameObject[] decorationSmallObjects;

    [HideInInspector] public float spawnChanceTreesA;
    [HideInInspector] public float spawnChanceTreesB;
    [HideInInspector] public float spawnChanceLargeObjects;
    [HideInInspector] public float spawnChanceMediumObjects;
    [HideInInspector] public float spawnChanceLongObjects;
    [HideInInspector] public float spawnChanceSmallObjects;

    /// <summary>
    /// All three steps read CurrentCharacter, and each writes only its own fields, so the method
    /// can be rerun after a character change to refresh everything.
    /// </summary>
    public void GenerateInfo()
    {
        SoundInfo();
        ColorInfo();
        PrefabInfo();
    }

    /// <summary>
    /// Music comes from the character only when overwriteMusicTrack is set; jump and death sounds
    /// fall back to SoundManager's bank, so SoundManager.Instance must exist.
    /// </summary>
    void SoundInfo()
    {
        // Music
        currentMusicTrack = (!CurrentCharacter.overwriteMusicTrack) ? CurrentCharacter.levelAssets.musicTrack : CurrentCharacter.musicTrack;

        // Sounds
        s_playerJump = (!CurrentCharacter.playerJump.overwrite) ? SoundManager.Instance.soundBank.playerJump : CurrentCharacter.playerJump;
        s_playerDeath = (!CurrentCharacter.playerDeath.overwrite) ? SoundManager.Instance.soundBank.playerDeath : CurrentCharacter.playerDeath;
    }

    /// <summary>
    /// Writes into the materials held by levelAssets rather than into fields here, so every
    /// renderer using those materials changes too. Example: with ground.overwrite false, the ground
    /// material takes levelAssets.groundColor.
    /// </summary>
    void ColorInfo()
    {
        PaintFloorTiles();
        PaintFloorTilesActive();

        // Ground
        CurrentCharacter.levelAssets.groundMaterial.color = (!CurrentCharacter.ground.overwrite) ? CurrentCharacter.levelAssets.groundColor : CurrentCharacter.ground.color;
        CurrentCharacter.levelAssets.mountainMaterial.color = (!CurrentCharacter.mountain.overwrite) ? CurrentCharacter.levelAssets.mountainColor : CurrentCharacter.mountain.color;

        // Lighting
        directionalLightColor = (!CurrentCharacter.directionalLightOverwrite) ? CurrentCharacter.levelAssets.directionalLightColor : CurrentCharacter.directionalLightColor;
        // Intensity shares the color's flag, so a character cannot override one without the other.
        directionalLightIntensity = (!CurrentCharacter.directionalLightOverwrite) ? CurrentCharacter.levelAssets.directionalLightIntensity : CurrentCharacter.directionalLightIntensity;
        ambientLightColor = (!CurrentCharacter.ambientLightOverwrite) ? CurrentCharacter.levelAssets.ambientLightColor : CurrentCharacter.ambientLightColor;
        ambientLightIntensity = (!CurrentCharacter.ambientLightOverwrite) ? CurrentCharacter.levelAssets.ambientLightIntensity : CurrentCharacter.ambientLightIntensity;
    }

    /// <summary>
    /// Each prefab or array and its spawn chance are chosen by the same flag, so a prefab set is
    /// never paired with another source's spawn chance.
    /// </summary>
    void PrefabInfo()
    {
        // Store info about decoration prefabs used for each theme
        decorationTreeA = (!CurrentCharacter.decorationTreesA.overwrite) ? CurrentCharacter.levelAssets.decorationTreeA : CurrentCharacter.decorationTreesA.obj;
        decorationTreeB = (!CurrentCharacter.decorationTreesB.overwrite) ? CurrentCharacter.levelAssets.decorationTreeB : CurrentCharacter.decorationTreesB.obj;

        // Store info about decorations - arrays
        decorationLargeObjects  = (!CurrentCharacter.overwriteLargeObjects)  ? CurrentCharacter.levelAssets.decorationLargeObjects  : CurrentCharacter.decorationLargeObjects;
        decorationMediumObjects = (!CurrentCharacter.overwriteMediumObjects) ? CurrentCharacter.levelAssets.decorationMediumObjects : CurrentCharacter.decorationMediumObjects;
        decorationLongObjects   = (!CurrentCharacter.overwriteLongObjects)   ? CurrentCharacter.levelAssets.decorationLongObjects   : CurrentCharacter.decorationLongObjects;
        decorationSmallObjects  = (!CurrentCharacter.overwriteSmallObjects)  ? CurrentCharacter.levelAssets.decorationSmallObjects  : CurrentCharacter.decorationSmallObjects;

        // Store info about decorations - spawn chances
        spawnChanceTreesA = (!CurrentCharacter.decorationTreesA.overwrite) ? CurrentCharacter.levelAssets.spawnChanceTreesA : CurrentCharacter.spawnChanceTreesA;
        spawnChanceTreesB = (!CurrentCharacter.decorationTreesB.overwrite) ? CurrentCharacter.levelAssets.spawnChanceTreesB : CurrentCharacter.spawnChanceTreesB;
        spawnChanceLargeObjects  = (!CurrentCharacter.overwriteLargeObjects)  ? CurrentCharacter.levelAssets.spawnChanceLargeObjects  : CurrentCharacter.spawnChanceLargeObjects;
        spawnChanceMediumObjects = (!CurrentCharacter.overwriteMediumObjects) ? CurrentCharacter.levelAssets.spawnChanceMediumObjects : CurrentCharacter.spawnChanceMediumObjects;
        spawnChanceLongObjects = (!CurrentCharacter.overwriteLongObjects) ? CurrentCharacter.levelAssets.spawnChanceLongObjects : CurrentCharacter.spawnChanceLongObjects;
        spawnChanceSmallObjects   = (!CurrentCharacter.overwriteSmallObjects)  ? CurrentCharacter.levelAssets.spawnChanceSmallObjects  : CurrentCharacter.spawnChanceSmallObjects;
    }

    /// <summary>
    /// Recolours the floor texture itself: the offset is reset to zero, the left 16 columns are
    /// filled with colorA and the next 16 with colorB, then the pixels are uploaded. Example: a
    /// 32x32 texture gives arrays of 32*32/2 = 512 entries, exactly the 16x32 block each SetPixels
    /// call writes. The main texture must be a readable Texture2D, or the cast or SetPixels fails.
    /// </summary>
    void PaintFloorTiles()
    {
        CurrentCharacter.levelAssets.floorTileMaterial.mainTextureOffset = Vector2.zero;
        Texture2D floorTiles = (Texture2D)CurrentCharacter.levelAssets.floorTileMaterial.mainTexture;

        Color colorA = (!CurrentCharacter.floorTileA.overwrite) ? CurrentCharacter.levelAssets.floorTileColorA : CurrentCharacter.floorTileA.color;
        Color colorB = (!CurrentCharacter.floorTileB.overwrite) ? CurrentCharacter.levelAssets.floorTileColorB : CurrentCharacter.floorTileB.color;

        // SetPixels Array
        Color[] floorColorA = new Color[floorTiles.height * floorTiles.width / 2];
        for (int i = 0; i < floorColorA.Length; i++)
            floorColorA[i] = colorA;

        Color[] floorColorB = new Color[floorTiles.height * floorTiles.width / 2];
        for (int i = 0; i < floorColorA.Length; i++)
            floorColorB[i] = colorB;

        floorTiles.SetPixels(0, 0, 16, 32, floorColorA);
        floorTiles.SetPixels(16, 0, 16, 32, floorColorB);
        // Apply(false) sends the pixels to the GPU without recomputing mipmaps.
        floorTiles.Apply(false);
    }

    /// <summary>
    /// Does the same painting as PaintFloorTiles, applied to the active tile material with the
    /// active tile colors.
    /// </summary>
    void PaintFloorTilesActive()
    {
        CurrentCharacter.levelAssets.activeTileMaterial.mainTextureOffset = Vector2.zero;
        Texture2D floorTiles = (Texture2D)CurrentCharacter.levelAssets.activeTileMaterial.mainTexture;

        Color colorA = (!CurrentCharacter.activeTileA.overwrite) ? CurrentCharacter.levelAssets.activeTileColorA : CurrentCharacter.activeTileA.color;
        Color colorB = (!CurrentCharacter.activeTileB.overwrite) ? CurrentCharacter.levelAssets.activeTileColorB : CurrentCharacter.activeTileB.color;

        // SetPixels Array
        Color[] floorColorA = new Color[floorTiles.height * floorTiles.width / 2];
        for (int i = 0; i < floorColorA.Length; i++)
            floorColorA[i] = colorA;

        Color[] floorColorB = new Color[floorTiles.height * floorTiles.width / 2];
        for (int i = 0; i < floorColorA.Length; i++)
            floorColorB[i] = colorB;

        floorTiles.SetPixels(0, 0, 16, 32, floorColorA);
        floorTiles.SetPixels(16, 0, 16, 32, floorColorB);
        floorTiles.Apply(false);
    }

    /// <summary>
    /// Picks uniformly; Random.Range with int bounds excludes the upper bound, so the index stays
    /// inside the array. An empty array yields null, which callers must handle.
    /// </summary>
    public GameObject FetchRandomLargeObject()
    {
        if (decorationLargeObjects.Length > 0)
        {
            return decorationLargeObjects[Random.Range(0, decorationLargeObjects.Length)];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same selection as FetchRandomLargeObject, over the medium array.
    /// </summary>
    public GameObject FetchRandomMediumObject()
    {
        if (decorationMediumObjects.Length > 0)
        {
            return decorationMediumObjects[Random.Range(0, decorationMediumObjects.Length)];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same selection as FetchRandomLargeObject, over the long array.
    /// </summary>
    public GameObject FetchRandomLongObject()
    {
        if (decorationLongObjects.Length > 0)
        {
            return decorationLongObjects[Random.Range(0, decorationLongObjects.Length)];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same selection as FetchRandomLargeObject, over the small array.
    /// </summary>
    public GameObject FetchRandomSmallObject()
    {
        if (decorationSmallObjects.Length > 0)
        {
            return decorationSmallObjects[Random.Range(0, decorationSmallObjects.Length)];
        }
        else
        {
            return null;
        }
    }
}
