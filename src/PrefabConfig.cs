/*
 * Groups prefab references under headers: two floor tiles and a coin, four enemy prefabs, seven
 * danger prefabs, a death particle system, a high-score line and a free-gift house. It has no
 * logic; every field is set in the asset.
 */
using UnityEngine;

public class PrefabConfig : ScriptableObject
{
    [Header("Permanent Objects")]
    public GameObject floorTileA;
    public GameObject floorTileB;
    public GameObject goodieCoin;

    [Header("Enemies")]
    public GameObject circleCamp;
    public GameObject circleCampLarge;
    public GameObject patrolHorizontal;
    public GameObject patrolVertical;

    [Header("Dangers")]
    public GameObject bomb;
    public GameObject pole;
    public GameObject puncher;
    public GameObject arrowA;
    public GameObject arrowB;
    public GameObject spikesA;
    public GameObject spikesB;

    [Header("Effects")] 
    public ParticleSystem deathParticle;
    
    [Header("Other")]
    public GameObject highScoreLine;
    public GameObject houseFreeGift;
}
