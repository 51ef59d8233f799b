/*
 * Four directions for hazards, listed clockwise starting from up.
 */
using UnityEngine;

public enum DangerDirection
{
    up,
    right,
    down,
    left
}
