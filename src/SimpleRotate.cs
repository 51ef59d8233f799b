/*
 * Turns the object around one local axis, chosen in Start from the axis setting, either smoothly
 * each frame or in fixed jumps.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {
    public enum RotationAxis { x, y, z };
    public RotationAxis axis;
    private Vector3 rotationAxis;
    public float rotationSpeed;

    [Header("Step Rotation")]
    public bool stepRotate;
    public float degreesPerStep;
    public float stepTime;
    private float timer;

    void Start() {
        switch (axis) {
            case RotationAxis.x:
                rotationAxis = new Vector3(1, 0, 0);
                break;
            case RotationAxis.y:
                rotationAxis = new Vector3(0, 1, 0);
                break;
            case RotationAxis.z:
                rotationAxis = new Vector3(0, 0, 1);
                break;
        }
    }

    void Update() {
        if (!stepRotate) {
            // rotationSpeed is in degrees per second: 90 gives a quarter turn each second.
            transform.Rotate(rotationAxis * Time.deltaTime * rotationSpeed);
        }
        else {
            // The frame that steps adds no time, so each step lands one frame after the timer
            // reaches stepTime.
            if (timer >= stepTime) {
                Step();
                timer = 0;
            }
            else {
                timer += Time.deltaTime;
            }
        }
    }

    void Step() {
        // The unit axis times degreesPerStep picks the turned component: axis y with 15 gives (0,
        // 15, 0).
        transform.Rotate(rotationAxis.x * degreesPerStep, rotationAxis.y * degreesPerStep, rotationAxis.z * degreesPerStep);
    }
}
