/*
 * Pickup kinds; coin is the only one and has value zero.
 */
using UnityEngine;

public enum GoodieType
{
    coin
}
