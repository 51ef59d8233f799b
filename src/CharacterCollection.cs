/*
 * Keeps the roster of character sheets in derived lists and rebuilds the character select grid
 * from it. GenerateCharacterLists sorts the sheets into owned, unowned and trial lists using
 * GameMemory ownership. GenerateRewardCharacterList builds a separate weighted pool for random
 * rewards. The Fetch methods draw from those lists, so a list must be generated before its Fetch
 * method is called. GenerateCharacterSelectionList rebuilds the grid and then fills
 * characterSelectIndexList with the sheets in the same order as the grid items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCollection : ScriptableObject {

    public GameObject CharacterSelectItem;
    public GameObject CharacterSelectRandom;

    public CharacterSheet[] questRewardCharactersAscending;
    public CharacterSheet characterSheetRandom;

    [HeaderAttribute("Characters in order of appearance:")]
	public CharacterSheet[] characters;

    /// <summary>
    /// Rebuilt by PopulateCharacterSelectIndexList: quest rewards from last to first, then the
    /// random sheet, then every non-quest character in array order.
    /// </summary>
    public List<CharacterSheet> characterSelectIndexList;

    /// <summary>
    /// Records whether the select panel was open before a rebuild, so it can be closed again
    /// afterwards.
    /// </summary>
    private bool panelWasAlreadyActive;

    public List<CharacterSheet> rewardCharacters = new List<CharacterSheet>();

    [HideInInspector] public List<CharacterSheet> unownedCharacters = new List<CharacterSheet>();
    [HideInInspector] public List<CharacterSheet> ownedCharacters = new List<CharacterSheet>();
    [HideInInspector] public List<CharacterSheet> trialCharacters = new List<CharacterSheet>();

    /// <summary>
    /// Holds the grid's children while they are destroyed, so the Transform is not changed while it
    /// is being enumerated.
    /// </summary>
    List<Transform> gridChildren = new List<Transform>();

    public void GenerateCharacterLists() {

        ownedCharacters.Clear();
        // Each list is cleared and refilled from scratch, so calling this repeatedly gives no
        // duplicates.
        foreach (CharacterSheet c in characters) {
            if (GameMemory.Instance.CharacterIsOwned(c.id)) {
                ownedCharacters.Add(c);
            }
        }

        unownedCharacters.Clear();
        foreach (CharacterSheet c in characters) {
            if (!GameMemory.Instance.CharacterIsOwned(c.id)) {
                // The sheet with id -2 is never put in the unowned list, so it can never be
                // offered as a trial.
                if (c.id == -2) {
                    continue;
                }
                else {
                    unownedCharacters.Add(c);
                }
            }
        }

        trialCharacters.Clear();
        // Trial characters are unowned characters that are not quest rewards, because quest
        // rewards can only be unlocked by ranking up.
        foreach (CharacterSheet c in unownedCharacters) {
            if (questRewardCharactersAscending.Contains(c)) {
                continue;
            }
            else { 
                trialCharacters.Add(c);
            }
        }
    }

    /// <summary>
    /// Rebuilds every list before counting, so the count reflects current GameMemory state.
    /// </summary>
    public int NumberOfOwnedCharacters() {

        GenerateCharacterLists();

        return ownedCharacters.Count;
    }

    public int NumberOfUnownedCharacters() {

        GenerateCharacterLists();

        return unownedCharacters.Count;
    }

    /// <summary>
    /// Expects a non-empty, already generated ownedCharacters list. It redraws while the pick is
    /// the character currently in play, unless only one is owned. Each check calls
    /// NumberOfOwnedCharacters, which rebuilds the lists on every loop pass.
    /// </summary>
    public CharacterSheet FetchRandomOwnedCharacter() {

        CharacterSheet c = null;

        bool done = false;

        while (!done) {
            c = ownedCharacters[Random.Range(0, ownedCharacters.Count)];
            if (c != GameManager.Instance.worldInfo.CurrentCharacter || NumberOfOwnedCharacters() == 1) {
                done = true;
            }            
        }

        return c;
    }

    public CharacterSheet FetchRandomUnownedCharacter() {

        return trialCharacters[Random.Range(0, trialCharacters.Count)];
    }

    public CharacterSheet FetchRandomRewardCharacter() {

        return rewardCharacters[Random.Range(0, rewardCharacters.Count)];
    }

    /// <summary>
    /// Returns the id of the first sheet whose productID matches, or 0 if none matches.
    /// </summary>
    public int GetCharacterIDFromProductID(string productID) {

        foreach (CharacterSheet c in characters) {

            if (c.productID == productID) {
                return c.id;
            }
        }

        return 0;
    }

    /// <summary>
    /// Builds a weighted pool by adding each sheet as many times as its rarity. For example, rarity
    /// 3 and rarity 1 give four entries, so the first is drawn 3 times in 4. Quest rewards and ids
    /// 20 and -2 are left out.
    /// </summary>
    public void GenerateRewardCharacterList() {

        rewardCharacters.Clear();
        int characterRarity;

        foreach (CharacterSheet c in characters) {

            if (c.isQuestReward) {
                continue;
            }
            
            if (c.id != 20 && c.id != -2) {

                characterRarity = GameSettings.CharacterRarity(c.id);

                // A GameSettings value of 0 means no override, so the sheet's own rarity is used.
                // Rarity 0 or less adds no entries.
                if (characterRarity == 0) {
                    characterRarity = c.rarity;
                }

                for (int i = 0; i < characterRarity; i++) {
                    rewardCharacters.Add(c);
                }
            }
        }
    }

    public void GenerateCharacterSelectionList() {

        panelWasAlreadyActive = false;

        // Get character panel and check if its active, store this, and then make it active for entire re-population.
        GameObject guiManager = GameObject.Find("GuiManager");
        // GameObject.Find only returns active objects, so the panel is opened before the grid is
        // looked up.
        if (guiManager.GetComponent<GuiManager>().characterSelectPanel.activeSelf == true) {
            panelWasAlreadyActive = true;
        }
        else {
            guiManager.GetComponent<GuiManager>().characterSelectPanel.SetActive(true);
        }

        // Get grid and remove all child-objects
        GameObject grid = GameObject.Find("Grid");
        gridChildren.Clear();
        foreach (Transform child in grid.transform) { gridChildren.Add(child); }                
        // DestroyImmediate removes the old items at once, so Reposition below lays out only the
        // new ones.
        foreach (Transform child in gridChildren) { DestroyImmediate(child.gameObject); }

        // Add quest-unlock characters
        GameObject characterObject;
        // Quest rewards are added from the last array entry to the first.
        for (int i = questRewardCharactersAscending.Length - 1; i >= 0; i--) {           
            characterObject = NGUITools.AddChild(grid, CharacterSelectItem);
            characterObject.GetComponent<CharacterSelectItem>().Setup(questRewardCharactersAscending[i]);
            characterObject.name = "Character: " + questRewardCharactersAscending[i].characterName;
        }

        // Add random char object
        GameObject randomObject = NGUITools.AddChild(grid, CharacterSelectRandom);
        randomObject.name = "Random";

        // Add all characters
        foreach (CharacterSheet characterSheet in characters) {

            if (characterSheet.isQuestReward) {
                continue;
            }
            else {

                characterObject = NGUITools.AddChild(grid, CharacterSelectItem);
                characterObject.GetComponent<CharacterSelectItem>().Setup(characterSheet);
                characterObject.name = "Character: " + characterSheet.characterName;

                // The id -2 sheet keeps its setup but gets its own object name.
                if (characterSheet.id == -2) {
                    characterObject.name = "Coin Doubler";
                }
            }
        }

        // Reposition
        grid.GetComponent<UIGrid>().Reposition();

        // Must run after the grid is built so the index list matches the item order just created.
        PopulateCharacterSelectIndexList();

        // If the character panel was originally inactive, close it again.
        if (panelWasAlreadyActive == false) {
            guiManager.GetComponent<GuiManager>().ShowCharacerSelectPanel(false);
        }
    }

    private void PopulateCharacterSelectIndexList() {

        characterSelectIndexList = new List<CharacterSheet>();

        for (int i = questRewardCharactersAscending.Length - 1; i >= 0; i--) {
            characterSelectIndexList.Add(questRewardCharactersAscending[i]);
        }

        characterSelectIndexList.Add(characterSheetRandom);

        foreach (CharacterSheet characterSheet in characters) {
            if (characterSheet.isQuestReward) {
                continue;
            }
            else {
                characterSelectIndexList.Add(characterSheet);
            }
        }
    }
}
