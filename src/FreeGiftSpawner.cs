using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The gift panel opens by itself after a moment and spills its coins through
/// GuiManager.CoinPileSpawn. The collect button calls GuiManager.CoinPileCollect, which credits the
/// gold and calls HideFreeGiftPanel once the coins are gone.
/// </summary>
public class FreeGiftSpawner : MonoBehaviour
{
    public enum GiftType { FacebookLike, FreeGiftTutorial, FreeGift, VideoAd, TrialCharBuy, LevelUpReward, DublicateCharacter }

    private const float OPEN_DELAY = 1f;

    public GameObject freeGiftPanel;
    public GameObject collectButton;

    /// <summary>
    /// GuiManager sets this just after Setup, so it is read only when the gift opens.
    /// </summary>
    public int LevelUpRewardSize { get; set; }

    private GiftType giftType;

    public void Setup(GiftType type)
    {
        giftType = type;

        freeGiftPanel.SetActive(true);
        collectButton.SetActive(false);

        LeanTween.delayedCall(OPEN_DELAY, OpenGift);
    }

    /// <summary>
    /// After a game over the game-over panel comes back; in the house the player just walks on.
    /// </summary>
    public void HideFreeGiftPanel()
    {
        freeGiftPanel.SetActive(false);
        collectButton.SetActive(false);

        if (SceneManager.GetActiveScene().buildIndex == (int)SceneIndex.Board)
        {
            GuiManager.Instance.GameOverPanelToggle(true);
        }
    }

    /// <summary>
    /// The timed gift restarts its timer as soon as it is opened, so it cannot be taken twice.
    /// </summary>
    private void OpenGift()
    {
        int coins = GetCoinAmount();
        GuiManager.Instance.CoinPileSpawn(coins);
        collectButton.SetActive(true);

        // The session counts the coins of each kind of gift apart.
        switch (giftType)
        {
            case GiftType.FacebookLike: DiscoLytics.SessionData.CoinsFacebookLike += coins; break;
            case GiftType.VideoAd: DiscoLytics.SessionData.CoinsWatchAd += coins; break;
            case GiftType.TrialCharBuy: DiscoLytics.SessionData.CoinsTrialBonus += coins; break;
            case GiftType.LevelUpReward: DiscoLytics.SessionData.CoinsLevelUpBonus += coins; break;
            case GiftType.DublicateCharacter: DiscoLytics.SessionData.CoinsSell += coins; break;
            default: DiscoLytics.SessionData.CoinsFreeGift += coins; break;
        }

        if (giftType == GiftType.FreeGift || giftType == GiftType.FreeGiftTutorial)
        {
            FreeGiftController.instance.SetTimerToMax();
        }
    }

    private int GetCoinAmount()
    {
        switch (giftType)
        {
            case GiftType.FacebookLike:
                return GameSettings.CoinsFromFacebookLike;
            case GiftType.FreeGiftTutorial:
                return GameSettings.CoinsFromFreeGiftTutorial;
            case GiftType.VideoAd:
                return GameSettings.CoinsFromVideoAd;
            case GiftType.TrialCharBuy:
                return GameSettings.CoinsFromTrialCharBuy;
            case GiftType.LevelUpReward:
                return LevelUpRewardSize;
            case GiftType.DublicateCharacter:
                return GameSettings.CoinsFromDuplicateCharacter;
            default:
                // Random.Range with ints excludes the maximum, hence the + 1.
                return Random.Range(GameSettings.CoinsFromFreeGiftMin, GameSettings.CoinsFromFreeGiftMax + 1);
        }
    }
}
