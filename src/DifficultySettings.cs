/*
 * Holds serialized tuning values for difficulty and has no logic. Reward spawn chance, camera
 * scroll speed, coin count and danger spawn chance each have a minimum, a maximum and two row
 * numbers, named for the row where a change starts and the row where it maxes out. gameSpeedLevels
 * holds an array of GameSpeedLevel entries.
 */
using UnityEngine;

public class DifficultySettings : ScriptableObject
{
    private float tempCurveChecker;
    
    [Header("Reward Modules")]
    public float rewardModuleMinSpawnChance;
    public float rewardModuleMaxSpawnChance;
    public int rewardModuleSpawningStartAtRow;    
    public int rewardModuleSpawnMaxOutRow;
    public int rewardModuleCooldown; //how many modules should pass, in which reward modules are unable to come
    
    [Header("Camera Scroll Speed")]
    public float camScrollMinSpeed;
    public float camScrollMaxSpeed;
    public int camStartSpeedUpAtRow;    
    public int camScrollSpeedMaxOutRow;
    
    [Header("Coin Spawning")]
    public int minCoins;
    public int maxCoins;
    public int coinSpawningStartAtRow;
    public int coinSpawnAmountMaxOutRow;
    
    [Header("Danger/Enemy Spawn Amount")]
    public float dangerMinSpawnChance;
    public float dangerMaxSpawnChance;
    public int dangerIncreaseSpawnChanceAtRow;    
    public int dangerSpawnMaxOutRow;

    [Header("Game Speed Levels")] public GameSpeedLevel[] gameSpeedLevels;
}
