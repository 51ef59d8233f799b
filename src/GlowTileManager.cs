using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton over the glow tiles of the board: the lit overlays that show which tiles are active.
/// The tutorial resets them all when the player is placed back after a death.
/// </summary>
public class GlowTileManager : MonoBehaviour
{
    public static GlowTileManager instance = null;

    public List<GameObject> glowTiles = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void FailSafeResetAllGlowTiles()
    {
        foreach (GameObject glowTile in glowTiles)
        {
            glowTile.SetActive(false);
        }
    }
}
