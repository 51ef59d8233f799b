/*
 * Plays the assigned Animation when an object tagged Player enters this trigger; unless replay is
 * allowed, it then disables the sphere collider so it fires only once.
 */
using UnityEngine;

public class AnimationStarter : MonoBehaviour {
    public Animation animationComponent;
    public SphereCollider sphereCollider;
    public bool allowAnimationReplay;
    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Player") {
            EnableAnimation();
            if (!allowAnimationReplay) {
                sphereCollider.enabled = false;
            }
        }
    }

    private void EnableAnimation() {
        animationComponent.Play();
    }
}
