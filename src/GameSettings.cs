/*
 * Provides tunable game values: each property asks Unity RemoteSettings for a named key on every
 * read and falls back to GameManager's GameSettingsDefault asset when that key has no remote
 * value. PlayerPrefsBool stores booleans in PlayerPrefs as 0 or 1 integers. InitDifficultyCurves
 * turns the row thresholds into four AnimationCurves over a normalized row position, and the
 * row-based query methods evaluate them, so it must run before any of those queries.
 */
using UnityEngine;

public class PlayerPrefsBool
{
    public static void SetBool(string name, bool booleanValue)
    {
        // true is stored as 1 and false as 0.
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        // Only exactly 1 counts as true; a missing key reads as GetInt's 0 and so gives false.
        return PlayerPrefs.GetInt(name) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        // The default applies only when the key is missing, so a stored 0 gives false even when
        // the default is true.
        if (PlayerPrefs.HasKey(name))
        {
            return GetBool(name);
        }
        return defaultValue;
    }
}

//Convenient access class to game settings defined remotely (meaning they can be overriden by data received over the internet)
public class GameSettings
{
    public static int PriceForCharacters
    {
        get
        {
            // Each key string must match the remote configuration key exactly; otherwise the
            // fallback value is always used.
            return RemoteSettings.GetInt("PriceForCharacters", fallback.priceForCharacters);
        }
    }

    public static int CoinsFromVideoAd
    {
        get
        {
            return RemoteSettings.GetInt("CoinsFromVideoAd", fallback.coinsFromVideoAd);
        }
    }

    public static int CoinsFromFreeGiftMin
    {
        get
        {
            return RemoteSettings.GetInt("CoinsFromFreeGiftMin", fallback.coinsFromFreeGiftMin);
        }
    }

    public static int CoinsFromFreeGiftMax
    {
        get
        {
            return RemoteSettings.GetInt("CoinsFromFreeGiftMax", fallback.coinsFromFreeGiftMax);
        }
    }

    public static int CoinsFromTrialCharBuy
    {
        get
        {
            return RemoteSettings.GetInt("CoinsFromTrialCharBuy", fallback.coinsFromTrialCharBuy);
        }
    }

    public static int CoinsFromDuplicateCharacter
    {
        get
        {
            return RemoteSettings.GetInt("CoinsFromDuplicateCharacter", fallback.coinsFromDuplicateCharacter);
        }
    }

    public static int CoinsFromFacebookLike
    {
        get
        {
            return RemoteSettings.GetInt("CoinsFromFacebookLike", fallback.coinsFromFacebookLike);
        }
    }

    public static int RoundsBetweenTrialMin
    {
        get
        {
            return RemoteSettings.GetInt("RoundsBetweenTrialMin", fallback.roundsBetweenTrialMin);
        }
    }

    public static int RoundsBetweenTrialMax
    {
        get
        {
            return RemoteSettings.GetInt("RoundsBetweenTrialMax", fallback.roundsBetweenTrialMax);
        }
    }

    public static int FacebookLikeCooldown
    {
        get
        {
            // GameMemory also uses this as the default for RoundsLeftBeforeFacebook when
            // PlayerPrefs has no stored value.
            return RemoteSettings.GetInt("FacebookLikeCooldown", fallback.facebookLikeCooldown);
        }
    }

    public static int RateAppCooldown
    {
        get
        {
            return RemoteSettings.GetInt("RateAppCooldown", fallback.rateAppCooldown);
        }
    }

    public static int RateAppMinCharactersOwned
    {
        get
        {
            return RemoteSettings.GetInt("RateAppMinCharactersOwned", fallback.rateAppMinCharactersOwned);
        }
    }

    public static int FreeGiftMaxTimerInMinutes
    {
        get
        {
            return RemoteSettings.GetInt("FreeGiftMaxTimerInMinutes", fallback.freeGiftMaxTimerInMinutes);
        }
    }

    public static CharacterSheet TutorialCharacterUnlock {
        get {
            // Not remotely overridable; it always comes from the default asset.
            return fallback.tutorialCharacterUnlock;
        }
    }

    public static int CoinsFromFreeGiftTutorial {
        get {
            // A fixed 100, with no remote key.
            return 100;
        }
    }

    public static float CamScrollMinSpeed
    {
        get
        {
            // Float values use GetFloat; every difficulty fallback comes from fallback.difficulty.
            return RemoteSettings.GetFloat("CamScrollMinSpeed", fallback.difficulty.camScrollMinSpeed);
        }
    }

    public static float CamScrollMaxSpeed
    {
        get
        {
            return RemoteSettings.GetFloat("CamScrollMaxSpeed", fallback.difficulty.camScrollMaxSpeed);
        }
    }

    public static float CamStartSpeedUpAtRow
    {
        get
        {
            return RemoteSettings.GetFloat("CamStartSpeedUpAtRow", fallback.difficulty.camStartSpeedUpAtRow);
        }
    }

    public static int CamScrollSpeedMaxOutRow
    {
        get
        {
            // An int, so in InitDifficultyCurves the float CamStartSpeedUpAtRow keeps that
            // division from being an integer division.
            return RemoteSettings.GetInt("CamScrollSpeedMaxOutRow", fallback.difficulty.camScrollSpeedMaxOutRow);
        }
    }

    public static int CoinSpawnMinCoins
    {
        get
        {
            return RemoteSettings.GetInt("CoinSpawnMinCoins", fallback.difficulty.minCoins);
        }
    }

    public static int CoinSpawnMaxCoins
    {
        get
        {
            return RemoteSettings.GetInt("CoinSpawnMaxCoins", fallback.difficulty.maxCoins);
        }
    }

    public static int CoinSpawningStartAtRow
    {
        get
        {
            return RemoteSettings.GetInt("CoinSpawningStartAtRow", fallback.difficulty.coinSpawningStartAtRow);
        }
    }
    
    public static int CoinSpawnAmountMaxOutRow
    {
        get
        {
            return RemoteSettings.GetInt("CoinSpawnAmountMaxOutRow", fallback.difficulty.coinSpawnAmountMaxOutRow);
        }
    }

    public static float DangerMinSpawnChance
    {
        get
        {
            return RemoteSettings.GetFloat("DangerMinSpawnChance", fallback.difficulty.dangerMinSpawnChance);
        }
    }

    public static float DangerMaxSpawnChance
    {
        get
        {
            return RemoteSettings.GetFloat("DangerMaxSpawnChance", fallback.difficulty.dangerMaxSpawnChance);
        }
    }

    public static int DangerIncreaseSpawnChanceAtRow
    {
        get
        {
            return RemoteSettings.GetInt("DangerIncreaseSpawnChanceAtRow", fallback.difficulty.dangerIncreaseSpawnChanceAtRow);
        }
    }

    public static int DangerSpawnMaxOutRow
    {
        get
        {
            return RemoteSettings.GetInt("DangerSpawnMaxOutRow", fallback.difficulty.dangerSpawnMaxOutRow);
        }
    }    

    public static float RewardModuleMinSpawnChance
    {
        get
        {
            return RemoteSettings.GetFloat("RewardModuleMinSpawnChance", fallback.difficulty.rewardModuleMinSpawnChance);
        }
    }

    public static float RewardModuleMaxSpawnChance
    {
        get
        {
            return RemoteSettings.GetFloat("RewardModuleMaxSpawnChance", fallback.difficulty.rewardModuleMaxSpawnChance);
        }
    }

    public static int RewardModuleSpawningStartAtRow
    {
        get
        {
            return RemoteSettings.GetInt("RewardModuleSpawningStartAtRow", fallback.difficulty.rewardModuleSpawningStartAtRow);
        }
    }

    public static int RewardModuleSpawnMaxOutRow
    {
        get
        {
            return RemoteSettings.GetInt("RewardModuleSpawnMaxOutRow", fallback.difficulty.rewardModuleSpawnMaxOutRow);
        }
    }

    public static int RewardModuleCooldown
    {
        get
        {
            return RemoteSettings.GetInt("RewardModuleCooldown", fallback.difficulty.rewardModuleCooldown);
        }
    }

    public static int CharacterRarity(int characterID)
    {
        // Ids below 10 are zero-padded, so 7 reads "RarityCharacterID_07" and 12 reads
        // "RarityCharacterID_12"; no explicit fallback is passed.
        if (characterID < 10)
        {
            return RemoteSettings.GetInt("RarityCharacterID_0" + characterID);
        }
        else {
            return RemoteSettings.GetInt("RarityCharacterID_" + characterID);
        } 
    }

    /// <summary>
    /// Evaluated during GameSettings static initialization, so GameManager.Instance must exist
    /// before any GameSettings member is first touched.
    /// </summary>
    private static GameSettingsDefault fallback = GameManager.Instance.gameSettingsDefault;

    /// <summary>
    /// Each curve stays null until InitDifficultyCurves runs.
    /// </summary>
    private static AnimationCurve cameraScrollSpeed;
    private static AnimationCurve coinSpawnAmount;
    private static AnimationCurve dangerSpawnAmount;
    private static AnimationCurve rewardModuleSpawnChance;


    public static void InitDifficultyCurves()
    {
        //Reward module chance curve
        rewardModuleSpawnChance = new AnimationCurve(
            new Keyframe(0, 0),
            new Keyframe((float)RewardModuleSpawningStartAtRow / RewardModuleSpawnMaxOutRow, RewardModuleMinSpawnChance),
            new Keyframe(1, RewardModuleMaxSpawnChance)
            );

        //Camera scrolling move speed curve
        cameraScrollSpeed = new AnimationCurve(
            new Keyframe(0, CamScrollMinSpeed),
            new Keyframe(CamStartSpeedUpAtRow / CamScrollSpeedMaxOutRow, CamScrollMinSpeed),
            new Keyframe(1, CamScrollMaxSpeed)
            );

        //Coin spawn amount curve
        coinSpawnAmount = new AnimationCurve(
            new Keyframe(0, 0),
            new Keyframe((float)CoinSpawningStartAtRow / CoinSpawnAmountMaxOutRow, CoinSpawnMinCoins),
            new Keyframe(1, CoinSpawnMaxCoins)
            );

        //Danger spawn amount curve
        dangerSpawnAmount = new AnimationCurve(
            new Keyframe(0, DangerMinSpawnChance),
            new Keyframe((float)DangerIncreaseSpawnChanceAtRow / DangerSpawnMaxOutRow, DangerMinSpawnChance),
            new Keyframe(1, DangerMaxSpawnChance)
            );
    }

    /// <summary>
    /// Returns 0 before the start row; otherwise it returns the curve value scaled to a percentage,
    /// so 0.25 becomes 25.
    /// </summary>
    public static float RewardModuleCheck(int currentRow)
    {
        //No chance for reward module before initial row
        if (currentRow < RewardModuleSpawningStartAtRow) { return 0; }

        //Calculate the percentage chance based on curve
        return rewardModuleSpawnChance.Evaluate((float)currentRow / RewardModuleSpawnMaxOutRow) * 100;
    }  

    public static float CameraScrollingSpeed(int playerRow)
    {
        // Returns the speed straight from the curve, not scaled to a percentage.
        return cameraScrollSpeed.Evaluate((float)playerRow / CamScrollSpeedMaxOutRow);
    }

    public static float CoinSpawnCheck(int currentRow)
    {
        // Row 0 is treated as row 1 before evaluating the coin amount.
        if (currentRow == 0) { currentRow++; }

        return coinSpawnAmount.Evaluate((float)currentRow / CoinSpawnAmountMaxOutRow);
    }

    public static float DangerSpawnAmount(int currentRow)
    {
        // Rows below 1 are treated as 1. The result is a percentage, cut to two thirds-ish (×0.66)
        // during the tutorial, so a curve value of 0.3 gives 30 normally and 19.8 during the
        // tutorial.
        if(currentRow < 1) { currentRow = 1; }

        float chanceToAddDangerModule = dangerSpawnAmount.Evaluate((float)currentRow / DangerSpawnMaxOutRow) * 100;

        //Special case for tutorial
        if (!GameMemory.Instance.TutorialCompleted) { chanceToAddDangerModule *= 0.66f; }

        return chanceToAddDangerModule;
    }   
}
