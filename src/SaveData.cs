using System;
using System.Collections.Generic;

/// <summary>
/// The save file's contents, written and read with JsonUtility by GameMemory. The three character
/// lists are parallel by index: the id, its unlock state as 0 or 1, and its experience.
/// </summary>
[Serializable]
public class SaveData
{
    public string gameVersion;

    public int currentGold;
    public int currentHighScore;
    public int currentFreeGiftTier;
    public int freeGiftReadyTime;
    public int roundsLeftBeforeTrial;
    public int selectedCharacterIndex;
    public long timePlayedInSeconds;
    public bool tutorialCompleted;
    public bool facebookPageLiked;
    public bool gameRated;
    public int totalGameSessions;

    public int questLevel;
    public bool questStateA;
    public bool questStateB;
    public bool questStateC;

    public List<int> characterIds = new List<int>();
    public List<int> characterUnlockState = new List<int>();
    public List<int> characterExperience = new List<int>();

    public string hash;
}
