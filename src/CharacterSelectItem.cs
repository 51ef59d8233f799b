using UnityEngine;

/// <summary>
/// One slot of the closet grid. CharacterCollection calls Setup for each character; the random
/// slot's prefab has selectedSheet and pickRandomCharacter set on it instead.
/// </summary>
public class CharacterSelectItem : MonoBehaviour
{
    public CharacterSheet selectedSheet;
    public bool pickRandomCharacter;

    public UILabel nameLabel;
    public GameObject lockedObject;

    /// <summary>
    /// The closet panel is switched off and on each time it opens, so a character bought since the
    /// grid was built shows as owned.
    /// </summary>
    void OnEnable()
    {
        if (selectedSheet != null)
        {
            RefreshOwnedState();
        }
    }

    public void Setup(CharacterSheet sheet)
    {
        selectedSheet = sheet;
        nameLabel.text = sheet.characterName;
        RefreshOwnedState();
    }

    private void RefreshOwnedState()
    {
        lockedObject.SetActive(!GameMemory.Instance.CharacterIsOwned(selectedSheet.id));
    }
}
