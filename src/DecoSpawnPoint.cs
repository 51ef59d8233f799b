/*
 * Draws editor-only gizmos showing where a decoration of the chosen type can spawn: a flat green
 * slab for its footprint and a thin magenta bar for orientation. treeA, treeB and largeObject
 * share a 1.1 by 1.1 footprint, mediumObject is smaller and longObject is stretched along local X.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class DecoSpawnPoint : MonoBehaviour {
    public enum DecorationType {treeA, treeB, largeObject, mediumObject, longObject};
    public DecorationType decoType;

    private void OnDrawGizmos() {
        // Drawing through the object's position, rotation and lossy scale lets every cube be given
        // in local units around Vector3.zero, so the gizmo turns and scales with the point.
        Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.matrix = cubeTransform;
        switch (decoType){
            case DecorationType.treeA:
                Gizmos.color = Color.green;
                Gizmos.DrawCube(Vector3.zero, new Vector3(1.1f, 0.2f, 1.1f));
                Gizmos.color = Color.magenta;
                // Centred 0.25 back on local Z with a depth of 0.5, the bar runs from the centre
                // to the -Z edge and marks the back of the spot.
                Gizmos.DrawCube(Vector3.zero + new Vector3(0f, 0f, -0.25f), new Vector3(0.1f, 0.25f, 0.5f));
                break;
            case DecorationType.treeB:
                Gizmos.color = Color.green;
                Gizmos.DrawCube(Vector3.zero, new Vector3(1.1f, 0.2f, 1.1f));
                Gizmos.color = Color.magenta;
                Gizmos.DrawCube(Vector3.zero + new Vector3(0f, 0f, -0.25f), new Vector3(0.1f, 0.25f, 0.5f));
                break;
            case DecorationType.largeObject:
                Gizmos.color = Color.green;
                Gizmos.DrawCube(Vector3.zero, new Vector3(1.1f, 0.2f, 1.1f));
                Gizmos.color = Color.magenta;
                Gizmos.DrawCube(Vector3.zero + new Vector3(0f, 0f, -0.25f), new Vector3(0.1f, 0.25f, 0.5f));
                break;
            case DecorationType.mediumObject:
                Gizmos.color = Color.green;
                Gizmos.DrawCube(Vector3.zero, new Vector3(0.8f, 0.2f, 0.8f));
                Gizmos.color = Color.magenta;
                Gizmos.DrawCube(Vector3.zero + new Vector3(0f, 0f, -0.25f), new Vector3(0.1f, 0.25f, 0.5f));
                break;
            case DecorationType.longObject:
                Gizmos.color = Color.green;
                Gizmos.DrawCube(Vector3.zero, new Vector3(1.8f, 0.2f, 0.6f));
                Gizmos.color = Color.magenta;
                Gizmos.DrawCube(Vector3.zero + new Vector3(0f, 0f, -0.25f), new Vector3(0.1f, 0.25f, 0.5f));
                break;
        }
    }
}
