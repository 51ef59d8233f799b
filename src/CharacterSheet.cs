using UnityEngine;

public class CharacterSheet : ScriptableObject {

	public GameObject playerPrefab;

    public string characterName;
	public int id;

    public string productID;

    /// <summary>
    /// Used as a fallback weight in the reward pool when GameSettings gives 0.
    /// </summary>
    public int rarity;                      // How likely this character is to appear when rolling for a character. Legacy.
    public bool showAsRare;                 // For character panel. If true, will display "Rare Character". Legacy.

    /// <summary>
    /// Quest reward characters are left out of the reward pool, the trial list and the normal grid
    /// section.
    /// </summary>
    public bool isQuestReward;              // If true, will unlock along the way as the player proceeds their quest.
    /// <summary>
    /// The unlock itself comes from the QuestConfig tier lookup, not from this field.
    /// </summary>
    public int questUnlockLevel;            // On what quest level ("rank") should this character unlock? Make sure this is in alignment with the QuestConfig data!

    [System.Serializable]
	public enum WorldPreset {
		standard,
		snow,
		desert
	};

	public WorldPreset worldPreset;

    public bool disableDefaultJumpTween;    // Makes the player not tween while jumping ever
    public bool disableTweenBobbing;        // Makes the player not bob up and down
    public bool disableDefaultJumpRotation; // Makes the player not do a 360 degree forwards rotation

    public bool useAnimationAsJump;         // This will use the provided animation clip when jumping
    public AnimationClip jumpAnimation;

    public bool useAnimationAsBob;          // This will use the provided animation clip for bobbing up and down
    public AnimationClip bobAnimation;

    public bool enableMovementTilt;         // Slightly tilts the character depending on the player's direction of movement.
    public float tiltTimeIn = 0.15f;        // The time it takes to recover from being gravity-tilted.
    public float tiltTimeOut = 2;           // The time before the gravity-tilt begins.
    public int tiltAmountX = 25;            // The maximum amount to tilt on the x axis.
    public int tiltAmountY = 25;
    public bool tiltInverted;               // If enabled, the tilt will be inverted (or disabled).

    public bool overwriteMusicTrack;
    public SongAsset musicTrack;            // If the player has this character equipped, this track will start playing instead of the currently active tracks.

    public AudioContainer playerJump;
    public AudioContainer playerDeath;

    public LevelAssets levelAssets;

    public ColorContainer ground;
    public ColorContainer mountain;
    public ColorContainer floorTileA;
    public ColorContainer floorTileB;
    public ColorContainer activeTileA;
    public ColorContainer activeTileB;

    public bool directionalLightOverwrite = false;
    public Color directionalLightColor;
    public float directionalLightIntensity = 1.0f;

    public bool ambientLightOverwrite = false;
    public Color ambientLightColor;
    public float ambientLightIntensity = 1.0f;

    public PrefabContainer decorationTreesA;
    public PrefabContainer decorationTreesB;

    /// <summary>
    /// Spawn chances default to 100, so decorations always appear unless lowered.
    /// </summary>
    public float spawnChanceTreesA = 100.0f;
    public float spawnChanceTreesB = 100.0f;

    public bool overwriteLargeObjects;
    public GameObject[] decorationLargeObjects;
    public float spawnChanceLargeObjects = 100.0f;

    public bool overwriteMediumObjects;
    public GameObject[] decorationMediumObjects;
    public float spawnChanceMediumObjects = 100.0f;

    public bool overwriteLongObjects;
    public GameObject[] decorationLongObjects;
    public float spawnChanceLongObjects = 100.0f;

    public bool overwriteSmallObjects;
    public GameObject[] decorationSmallObjects;
    public float spawnChanceSmallObjects = 100.0f;

    public bool weatherSnow;
    public bool weatherRain;

    public bool traitRetardedRotation;

    public bool traitMovementQuake;
    public float traitMovementQuakeAmount = 0.1f;

    public bool traitRandomFreeRotation;
    public bool traitDieRoll;
}
