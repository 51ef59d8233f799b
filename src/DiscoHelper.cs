using System.Collections.Generic;
using UnityEngine;

public static class DiscoHelper
{
    /// <summary>
    /// The character's slot in the closet grid, which is the index GameMemory.SelectedCharacterIndex
    /// stores; -1 when the sheet is not in the grid.
    /// </summary>
    public static int GetCharacterIndex(CharacterSheet sheet)
    {
        return GameManager.Instance.characterCollection.characterSelectIndexList.IndexOf(sheet);
    }

    public static void ChangeLayersRecursively(Transform root, int layer)
    {
        root.gameObject.layer = layer;

        foreach (Transform child in root)
        {
            ChangeLayersRecursively(child, layer);
        }
    }

    /// <summary>
    /// Stops every particle system in the hierarchy and turns its emission off, so a model shown in
    /// a GUI panel does not keep spawning particles.
    /// </summary>
    public static void TurnOffParticlesRuntime(GameObject go)
    {
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            particles.Stop();
            var emission = particles.emission;
            emission.enabled = false;
        }

        foreach (Transform child in go.transform)
        {
            TurnOffParticlesRuntime(child.gameObject);
        }
    }

    /// <summary>
    /// Fisher-Yates shuffle in place.
    /// </summary>
    public static void Shuffle<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
