using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quests of every rank and the characters handed out at ranks 10 to 50. Rank n (GameMemory's
/// QuestLevel, starting at 1) uses ranks[n - 1]; levels past the list keep the last entry.
/// </summary>
public class QuestConfig : ScriptableObject
{
    public List<QuestInfo> ranks = new List<QuestInfo>();

    [Header("Rank Rewards")]
    public CharacterSheet rewardChar10;
    public CharacterSheet rewardChar20;
    public CharacterSheet rewardChar30;
    public CharacterSheet rewardChar40;
    public CharacterSheet rewardChar50;

    public QuestInfo GetQuestInfo(int questLevel)
    {
        return ranks[Mathf.Clamp(questLevel - 1, 0, ranks.Count - 1)];
    }

    /// <summary>
    /// The text comes from the term "Quest/" plus the type's name, e.g. "Quest/REACH_LANE"; its {X}
    /// is replaced by the amount.
    /// </summary>
    public string GetQuestName(QuestType type, int amount)
    {
        return I2.Loc.ScriptLocalization.Get("Quest/" + type.ToString()).Replace("{X}", amount.ToString());
    }
}
