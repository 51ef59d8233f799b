/*
 * Enemy kinds: two circleCamp variants and horizontal or vertical patrols.
 */
using UnityEngine;

public enum EnemyType
{
    circleCamp,
    circleCampLarge,
    patrolHorizontal,
    patrolVertical
}
