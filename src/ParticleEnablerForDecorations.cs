/*
 * When a Player-tagged object enters the trigger, this activates the particle object once and
 * turns the trigger off. It then deactivates the particles 0.5 s after the system's main duration.
 */
using UnityEngine;

public class ParticleEnablerForDecorations : MonoBehaviour {
    public ParticleSystem pSystem;
    public SphereCollider sphereCollider;

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Player") {
            EnableParticleSystem();
            sphereCollider.enabled = false;
        }
    }

    private void EnableParticleSystem(){
        pSystem.gameObject.SetActive(true);
        // Invoke finds the method by its name string, so renaming DisableParticleSystem would stop
        // the shutdown without any error.
        Invoke("DisableParticleSystem", pSystem.main.duration + 0.5f);
    }
    private void DisableParticleSystem() {
        pSystem.gameObject.SetActive(false);
    }
}
