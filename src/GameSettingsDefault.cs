/*
 * Holds serialized defaults for economy and pacing: the character price, coin rewards from several
 * sources, a free-gift timer in minutes, and a min-max range of rounds between trials. It also
 * holds the character unlocked by the tutorial, the cooldowns for external links, and a reference
 * to the DifficultySettings asset.
 */
using UnityEngine;

public class GameSettingsDefault : ScriptableObject
{
    [Header("Prices")]
    public int priceForCharacters;

    [Header("Rewards")]
    public int coinsFromVideoAd;
    public int coinsFromFreeGiftMin;
    public int coinsFromFreeGiftMax;
    public int coinsFromTrialCharBuy;
    public int coinsFromDuplicateCharacter;
    public int coinsFromFacebookLike;
    public int freeGiftMaxTimerInMinutes;

    [Header("Trial")]
    public int roundsBetweenTrialMin;
    public int roundsBetweenTrialMax;

    [Header("Tutorial")] public CharacterSheet tutorialCharacterUnlock;
    
    [Header("External Linking")]
    public int facebookLikeCooldown; //cooldown between you can press, got to account for context switches to separate apps.
    public int rateAppCooldown;
    public int rateAppMinCharactersOwned;

    [Header("Difficulty")]
    public DifficultySettings difficulty;
}
