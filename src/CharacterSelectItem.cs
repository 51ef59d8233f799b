using UnityEngine;

/// <summary>
/// One slot of the closet grid. CharacterCollection calls Setup for each character; the random
/// slot's prefab has selectedSheet and pickRandomCharacter set on it instead.
/// </summary>
public class CharacterSelectItem : MonoBehaviour
{
    public CharacterSheet selectedSheet;
    public bool pickRandomCharacter;

    public void Setup(CharacterSheet sheet)
    {
        selectedSheet = sheet;
    }
}
