using System.Reflection;
using System.Text;
using GooglePlayGames;

/// <summary>
/// Each character has a "master" achievement for reaching its max level. The ids in GPGSIds are
/// named after the characters, achievement_NAME_master, with the name in lower case, spaces as
/// underscores and other signs dropped (for example "Wes & Rob" gives achievement_wes__rob_master),
/// so the character's name finds its id.
/// </summary>
public static class AchievementManager
{
    /// <summary>
    /// Characters without an achievement of their name are ignored. Reporting again is harmless.
    /// </summary>
    public static void UnlockCharacterAchievement(int characterId)
    {
        if (!AppInitializer.Authenticated) { return; }

        string achievementId = GetCharacterAchievementId(characterId);

        if (achievementId == null) { return; }

        PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, delegate (bool success)
        {
            DiscoConsole.Instance.Log("Achievement " + achievementId + (success ? " unlocked" : " not unlocked"), DiscoConsole.DiscoLogType.GooglePlay);
        });
    }

    private static string GetCharacterAchievementId(int characterId)
    {
        foreach (CharacterSheet character in GameManager.Instance.characterCollection.characters)
        {
            if (character.id == characterId)
            {
                FieldInfo field = typeof(GPGSIds).GetField("achievement_" + ToResourceName(character.characterName) + "_master");
                return field != null ? (string)field.GetValue(null) : null;
            }
        }

        return null;
    }

    private static string ToResourceName(string characterName)
    {
        StringBuilder resourceName = new StringBuilder();

        foreach (char c in characterName.ToLowerInvariant())
        {
            if (c == ' ')
            {
                resourceName.Append('_');
            }
            else if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_')
            {
                resourceName.Append(c);
            }
        }

        return resourceName.ToString();
    }
}
