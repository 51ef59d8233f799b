/*
 * Categories of level building blocks: tiles, enemies, dangers, goodies and decorations.
 */
using UnityEngine;

public enum BuildingBlockType
{
    normalTile,
    emptyTile,
    enemy,
    danger,
    goodie,
    decoration
}
