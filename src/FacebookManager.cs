using UnityEngine;

/// <summary>
/// The game-over panel that asks for a like of the Facebook page. GameMemory.RoundsLeftBeforeFacebook
/// counts the game overs left before the panel may show again and is saved with GameMemory.
/// </summary>
public static class FacebookManager
{
    /// <summary>
    /// Ready once the cooldown, counted down by GameManager at each game over, has run out. Once
    /// the page is liked the panel never shows again.
    /// </summary>
    public static bool ReadyToShow
    {
        get
        {
            if (GameMemory.Instance.FacebookPageLiked) { return false; }

            if (GameMemory.Instance.RoundsLeftBeforeFacebook > 0) { return false; }

            return true;
        }
    }

    public static void SetGameOverPanelCooldown(int rounds)
    {
        GameMemory.Instance.RoundsLeftBeforeFacebook = rounds;
    }

    /// <summary>
    /// Only opens the page. The caller marks the page as liked and gives the reward.
    /// </summary>
    public static void OpenFacebookPage()
    {
        DiscoConsole.Instance.Log("Opening Facebook page", DiscoConsole.DiscoLogType.Facebook);
        Application.OpenURL(Config.FACEBOOK_PAGE_URL);
    }
}
