/*
 * Inspector-editable speed step: starting row, time scale and filter value.
 */
using UnityEngine;

[System.Serializable]
public struct GameSpeedLevel
{
    public int spawnAtRow;
    public float timeScale;
    public float lowPassFilterValue;
}
