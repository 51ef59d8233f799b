/*
 * Holds the game's sound-effect containers in one ScriptableObject asset, which BuildInit loads
 * with Assets.One and hands to SoundManager's soundBank field.
 */
using UnityEngine;

/// <summary>
/// The game's default sound effects, played through SoundManager.
/// </summary>
public class SoundBank : ScriptableObject
{
    /// <summary>
    /// The Header attributes only group these fields in the Unity inspector and change nothing at
    /// runtime.
    /// </summary>
    [Header("Player")]
    public AudioContainer playerJump;
    public AudioContainer playerDeath;
    public AudioContainer deathUFO;
    public AudioContainer coinPickUp;

    [Header("Dangers")]
    public AudioContainer dangerBombBoom;
    public AudioContainer dangerBombFizzle;
    public AudioContainer speedUpEffect;

    [Header("GUI")]
    public AudioContainer experienceLevelUp;
    public AudioContainer experienceBarFillIncrement;
    public AudioContainer discoSphereSelect;
    public AudioContainer discoSphereOpen;
}
