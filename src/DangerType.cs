/*
 * Hazard kinds with implicit values zero to five, in declared order.
 */
using UnityEngine;

public enum DangerType
{
    bomb,
    spikes,
    arrowBounce,
    pole,
    unused,
    puncher
}
