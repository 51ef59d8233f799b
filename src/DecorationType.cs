/*
 * Size classes of decorations, matching WorldInfo's four decoration arrays.
 */
using UnityEngine;

public enum DecorationType
{
    largeObject,
    mediumObject,
    longObject,
    smallObject
}
