/*
 * Data asset holding a per-level table that pairs a total experience amount with a coin reward.
 */
using UnityEngine;

[System.Serializable]
public struct CharacterLevelInfo {

    public int totalExperienceNeeded;
    public int coinReward;
    
    public CharacterLevelInfo(int _totalExperienceNeeded, int _coinReward) {
        totalExperienceNeeded = _totalExperienceNeeded;
        coinReward = _coinReward;
    }
}

public class CharacterLevels : ScriptableObject {

    public CharacterLevelInfo[] levels;
}
