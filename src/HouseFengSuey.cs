using UnityEngine;

/// <summary>
/// The house grows more furnished as the collection grows: decoration i is shown once more than i
/// characters are owned.
/// </summary>
public class HouseFengSuey : MonoBehaviour
{
    public GameObject[] decorations;

    public void RefreshHouseDecoration()
    {
        int ownedCharacters = GameManager.Instance.characterCollection.NumberOfOwnedCharacters();

        for (int i = 0; i < decorations.Length; i++)
        {
            decorations[i].SetActive(ownedCharacters > i);
        }
    }
}
