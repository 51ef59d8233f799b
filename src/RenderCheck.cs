/*
 * Tracks whether any camera currently renders this object, using Unity's visibility callbacks.
 */
using UnityEngine;

public class RenderCheck : MonoBehaviour {
    [HideInInspector]
    public bool isBeingRendered;

    private void OnBecameVisible() {
        isBeingRendered = true;
    }

    private void OnBecameInvisible() {
        isBeingRendered = false;
    }
}
