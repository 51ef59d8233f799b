using UnityEngine;

/// <summary>
/// The game-over panel that asks for a rating in the store. GameMemory.RoundsLeftBeforeRateApp
/// counts the game overs left before the panel may show again and is saved with GameMemory.
/// </summary>
public static class RateAppManager
{
    /// <summary>
    /// Ready once the cooldown, counted down by GameManager at each game over, has run out and the
    /// player owns at least RateAppMinCharactersOwned characters. Once the game is rated the panel never shows again.
    /// </summary>
    public static bool ReadyToShow
    {
        get
        {
            if (GameMemory.Instance.GameRated) { return false; }

            if (GameMemory.Instance.RoundsLeftBeforeRateApp > 0) { return false; }

            return GameManager.Instance.characterCollection.NumberOfOwnedCharacters() >= GameSettings.RateAppMinCharactersOwned;
        }
    }

    public static void SetGameOverPanelCooldown(int rounds)
    {
        GameMemory.Instance.RoundsLeftBeforeRateApp = rounds;
    }

    /// <summary>
    /// Only opens the store page. The caller marks the game as rated.
    /// </summary>
    public static void OpenRateApp()
    {
        DiscoConsole.Instance.Log("Opening store page to rate the app");
        Application.OpenURL("market://details?id=" + Config.PACKAGE_NAME);
    }
}
