/*
 * On each enable, rolls once against chanceForParticleToSpawn. On success, it turns emission on
 * after a random delay between the min and max times, then turns it off again destroyAfterXSeconds
 * later.
 */
using UnityEngine;

public class ParticleSpawner : MonoBehaviour {
    public float chanceForParticleToSpawn;
    public float minTimeToSpawn;
    public float maxTimeToSpawn;

    public float destroyAfterXSeconds;

    public ParticleSystem pSystem;

    private void OnEnable() {
        // The integer roll runs from 0 to 99, so a chance of 30 passes on 31 of the 100 values.
        if (Random.Range(0,100) <= chanceForParticleToSpawn) {
            Invoke("EnableParticleSystem", Random.Range(minTimeToSpawn, maxTimeToSpawn));
        }
    }

    private void EnableParticleSystem() {
        // The emission module acts as a handle to the system, so setting enabled on this local
        // copy changes the particle system itself.
        ParticleSystem.EmissionModule emmissionModule = pSystem.emission;
        emmissionModule.enabled = true;
        Invoke("DisableParticlesystem", destroyAfterXSeconds);
    }

    private void DisableParticlesystem() {
        ParticleSystem.EmissionModule emmissionModule = pSystem.emission;
        emmissionModule.enabled = false;
    }
}
