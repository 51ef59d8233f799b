/*
 * Collects per-run and per-session numbers in two static holder objects and sends them to Firebase
 * Analytics, along with one-off events; purchases also go to AppsFlyer and the Facebook SDK.
 * SendGameOverEvent reports GameOverData and then replaces it. SendAppSuspendEvent first flushes a
 * pending run, then reports and replaces SessionData. Both methods skip their reporting while a
 * tutorial is in progress. Apart from the values these methods compute, the holders' fields are
 * only read here, so they must be set before a send.
 */
using Facebook.Unity;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data for one run. RunEndTime minus RunStartTime, truncated, becomes TimePlayed. A
/// RunStartTime above 0 is what SendAppSuspendEvent treats as a run still to report. Each
/// Shown/Taken pair becomes one 0/1 event when the button was shown.
/// </summary>
public class EventGameOver {
    public string CurrentCharacterId {
        get;
        set;
    }
    public int CoinsCollected {
        get;
        set;
    }
    public int ScoreReached {
        get;
        set;
    }
    public int TimePlayed {
        get;
        set;
    }
    public string DeathSource {
        get;
        set;
    }
    public string DeathSourceModule {
        get;
        set;
    }
    public bool TrialShown {
        get;
        set;
    }
    public bool TrialTaken {
        get;
        set;
    }
    public bool GiftShown {
        get;
        set;
    }
    public bool GiftTaken {
        get;
        set;
    }
    public bool GiftDoubleUpShown {
        get;
        set;
    }
    public bool GiftDoubleUpTaken {
        get;
        set;
    }
    public bool PrizeShown {
        get;
        set;
    }
    public bool PrizeTaken {
        get;
        set;
    }
    public bool AdShown {
        get;
        set;
    }
    public bool AdTaken {
        get;
        set;
    }

    public float RunStartTime {
        get;
        set;
    }

    public float RunEndTime {
        get;
        set;
    }
}

/// <summary>
/// Plain data for one app session. The seven Coins fields are summed into CoinsTotal when sent, and
/// SessionStartTime is compared against Time.time.
/// </summary>
public class EventSessionData {
    public int TotalPlaysInSession {
        get;
        set;
    }

    public float SessionLengthInSeconds {
        get;
        set;
    }

    //Coins earned throughout
    public int CoinsPickedUp {
        get;
        set;
    }
    public int CoinsFreeGift {
        get;
        set;
    }
    public int CoinsWatchAd {
        get;
        set;
    }
    public int CoinsSell {
        get;
        set;
    }
    public int CoinsLevelUpBonus {
        get;
        set;
    }
    public int CoinsTrialBonus {
        get;
        set;
    }
    public int CoinsFacebookLike {
        get;
        set;
    }

    public float SessionStartTime {
        get;
        set;
    }
}


public class DiscoLytics {

    /// <summary>
    /// Each step's enum name is sent as the event name, so renaming a member changes the event that
    /// is reported.
    /// </summary>
    public enum TutorialProgressEventSteps { TUTORIAL_STEP_01_MOVEMENT_CONTROLS, TUTORIAL_STEP_02_BOMB, TUTORIAL_STEP_03_PUNCHERS, TUTORIAL_STEP_04_SPIKES, TUTORIAL_STEP_05_PURPLE, TUTORIAL_STEP_06_BLUE, TUTORIAL_STEP_07_RED, TUTORIAL_STEP_08_POLE, TUTORIAL_STEP_09_MODULE_COMPLETED, TUTORIAL_STEP_10_FREE_GIFT_TAKEN, TUTORIAL_STEP_11_CHARACTER_UNLOCKED, TUTORIAL_STEP_12_HOUSE_ENTERED, TUTORIAL_STEP_13_CLOSET_VISITED, TUTORIAL_STEP_14_TUTORIAL_COMPLETED }

    /// <summary>
    /// Replaced with a fresh object after each sent run, which returns every field, RunStartTime
    /// included, to its default.
    /// </summary>
    public static EventGameOver GameOverData = new EventGameOver();

    public static EventSessionData SessionData = new EventSessionData();

    /// <summary>
    /// Sessions shorter than this many seconds are not reported.
    /// </summary>
    const int MIN_SESSION_LENGTH = 10;

    public static void TutorialProgressEvent(TutorialProgressEventSteps step) {
        FirebaseAnalytics.LogEvent(step.ToString());
    }
    //sends game over data only when things run
    public static void SendGameOverEvent() {

        // While the tutorial runs, nothing is sent and GameOverData is left as it is.
        if (!TutorialProgress.TutorialInProgress) {
            GameOverData.ScoreReached = GameManager.Instance.scoreManager.CurrentScore;
            // The cast truncates: a run from 3.2 to 15.9 gives 12 seconds.
            GameOverData.TimePlayed = (int)(GameOverData.RunEndTime - GameOverData.RunStartTime);

            // Runs under one second or with no score return here without sending, and GameOverData
            // is not replaced.
            if (GameOverData.TimePlayed < 1 || GameOverData.ScoreReached < 1) {
                return;
            }

            GameOverData.CurrentCharacterId = GameManager.Instance.worldInfo.CurrentCharacter.id.ToString();
            // Null death sources are sent as empty strings.
            GameOverData.DeathSource = GameManager.Instance.ActivePlayer.DeathSource != null ? GameManager.Instance.ActivePlayer.DeathSource : string.Empty;
            GameOverData.DeathSourceModule = GameManager.Instance.ActivePlayer.DeathSourceModule != null ? GameManager.Instance.ActivePlayer.DeathSourceModule : string.Empty;

            FirebaseAnalytics.LogEvent(
                "GameOver",
                new Parameter("CharacterID", GameOverData.CurrentCharacterId),
                new Parameter("CoinsCollected", GameOverData.CoinsCollected),
                new Parameter("Score", GameOverData.ScoreReached),
                new Parameter("RunLengthInSeconds", GameOverData.TimePlayed),
                new Parameter("DeathSource", GameOverData.DeathSource),
                new Parameter("DeathSourceModule", GameOverData.DeathSourceModule)
            );

            // Each button event is sent only if the button was shown, carrying 1 if it was taken
            // and 0 if not.
            if (GameOverData.TrialShown) {
                FirebaseAnalytics.LogEvent("ButtonTrialShown", "TrialTaken", GameOverData.TrialTaken ? 1 : 0);
            }
            if (GameOverData.GiftShown) {
                FirebaseAnalytics.LogEvent("ButtonGiftShown", "GiftTaken", GameOverData.GiftTaken ? 1 : 0);
            }
            if (GameOverData.GiftDoubleUpShown) {
                FirebaseAnalytics.LogEvent("ButtonGiftDoubleUpShown", "GiftDoubleUpTaken", GameOverData.GiftDoubleUpTaken ? 1 : 0);
            }
            if (GameOverData.PrizeShown) {
                FirebaseAnalytics.LogEvent("ButtonPrizeShown", "PrizeTaken", GameOverData.PrizeTaken ? 1 : 0);
            }
            if (GameOverData.AdShown) {
                FirebaseAnalytics.LogEvent("ButtonAdShown", "AdTaken", GameOverData.AdTaken ? 1 : 0);
            }

            DiscoConsole.Instance.Log("GameOver Log sent", DiscoConsole.DiscoLogType.FireBase);

            //reset run data for next run
            GameOverData = new EventGameOver();
        }
    }

    public static void SendAppSuspendEvent() {
        // A RunStartTime above 0 marks a run that has started and has not yet been reset by a
        // send, so it is reported before the session.
        if (GameOverData.RunStartTime > 0) {
            SendGameOverEvent();
        }

        if (!TutorialProgress.TutorialInProgress) {
            // Seconds since SessionStartTime, truncated to a whole number before being stored in
            // the float.
            SessionData.SessionLengthInSeconds = (int)(Time.time - SessionData.SessionStartTime);

            if (SessionData.SessionLengthInSeconds < MIN_SESSION_LENGTH) { // discard quick starts
                // Returning here keeps SessionData, so the session goes on counting from its
                // original start time.
                return;
            }

            // CoinsTotal is the sum of the seven coin sources that are also sent one by one after
            // it.
            FirebaseAnalytics.LogEvent(
                "SessionData",
                new Parameter("TotalPlaysInSession", SessionData.TotalPlaysInSession),
                new Parameter("SessionLengthInSeconds", SessionData.SessionLengthInSeconds),
                new Parameter("CoinsTotal", SessionData.CoinsPickedUp + SessionData.CoinsFreeGift + SessionData.CoinsWatchAd + SessionData.CoinsSell + SessionData.CoinsLevelUpBonus + SessionData.CoinsTrialBonus + SessionData.CoinsFacebookLike),
                new Parameter("CoinsPickedUp", SessionData.CoinsPickedUp),
                new Parameter("CoinsFreeGift", SessionData.CoinsFreeGift),
                new Parameter("CoinsWatchAd", SessionData.CoinsWatchAd),
                new Parameter("CoinsSell", SessionData.CoinsSell),
                new Parameter("CoinsLevelUp", SessionData.CoinsLevelUpBonus),
                new Parameter("CoinsTrialBonus", SessionData.CoinsTrialBonus),
                new Parameter("CoinsFacebookLike", SessionData.CoinsFacebookLike)
            );

            //reset data in session
            SessionData = new EventSessionData { SessionStartTime = Time.time };
        }
    }

    public static void CharacterUnlockEvent(string characterID) {
        FirebaseAnalytics.LogEvent("CharacterUnlock", "CharacterID", characterID);
    }

    /// <summary>
    /// The value arrives as text. AppsFlyer gets it unchanged under the af_ keys, and it is parsed
    /// to a float for the Facebook purchase log. The product name fills both the Facebook content
    /// type and the content id.
    /// </summary>
    public static void PurchaseEvent(string productName, string currencyISO, string value) {
        DiscoConsole.Instance.Log(productName + " " + currencyISO + " " + value, DiscoConsole.DiscoLogType.FireBase);
        Dictionary<string, string> valueInfo = new Dictionary<string, string>();
        valueInfo.Add("af_product", productName);
        valueInfo.Add("af_revenue", value);
        valueInfo.Add("af_currency", currencyISO);
        AppsFlyer.trackRichEvent("PurchaseEvent", valueInfo);

        Dictionary<string, object> purchaseParameters = new Dictionary<string, object> {
            { "fb_content_type", string.Empty + productName },
            { "fb_content_id", string.Empty + productName }
        };
        // float.Parse follows the current culture and throws on text that is not a number. By
        // then the AppsFlyer event has already gone out.
        FB.LogPurchase(float.Parse(value), currencyISO, purchaseParameters);
    }

    /// <summary>
    /// The coins event goes out only when sendCoinsBeforeEngage is set; AppsFlyer receives the
    /// event name with an empty parameter set.
    /// </summary>
    public static void RewardedVideoWatched(string location, bool sendCoinsBeforeEngage, int totalCoins) {
        FirebaseAnalytics.LogEvent("RewardedVideoWatched", "Location", location);
        if (sendCoinsBeforeEngage) {
            FirebaseAnalytics.LogEvent(
                "CoinsBeforeRewardedVideoWatch",
                new Parameter("Location", location),
                new Parameter("Coins", totalCoins)
            );
        }

        Dictionary<string, string> valueInfo = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent("RewardedVideoWatched", valueInfo);
    }
    public static void MarkAudioUserProperty(bool enabled) {
        // bool.ToString gives "True" or "False", and that text is stored as the property value.
        FirebaseAnalytics.SetUserProperty("PlaysWithAudio", enabled.ToString());
    }

}
