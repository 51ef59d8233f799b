using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using FyberPlugin;

/// <summary>
/// Ads through Fyber. One rewarded video is kept ready for the TV in the house and the game-over
/// offer; watching it to the end gives the video gift. Each load of the board asks for an
/// interstitial, unless the next one has been blocked.
/// </summary>
public class FyberManager : MonoBehaviour
{
    public enum RewardedVideoPlacement { GAME_OVER, IN_HOUSE }

    public static FyberManager Instance = null;

    //OBSERVER
    public static Action OnRewardedVideoAvailable;
    public static Action OnRewardedVideoStartedPlaying;
    //----

    /// <summary>
    /// Where the video is watched, sent to analytics when it completes.
    /// </summary>
    public RewardedVideoPlacement VideoPlacement { get; set; }

    private Ad rewardedVideoAd;
    private bool rewardedVideoRequested = false;
    private bool blockNextInterstitialRequest = false;

    //Singleton
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
        SceneManager.sceneLoaded += OnSceneLoaded;

        Fyber.With(Config.FYBER_ANDROID_APP_ID).WithSecurityToken(Config.FYBER_ANDROID_SECURITY_TOKEN).Start();
    }

    void Start()
    {
        FetchAdIfInventoryEmpty();
    }

    public bool VideoIsAvailable()
    {
        return rewardedVideoAd != null;
    }

    /// <summary>
    /// Asks for a rewarded video unless one is ready or already asked for.
    /// </summary>
    public void FetchAdIfInventoryEmpty()
    {
        if (rewardedVideoAd == null && !rewardedVideoRequested)
        {
            rewardedVideoRequested = true;
            RewardedVideoRequester.Create().Request();
        }
    }

    public void ShowRewardedVideo(RewardedVideoPlacement placement)
    {
        VideoPlacement = placement;

        if (rewardedVideoAd == null)
        {
            DiscoConsole.Instance.Log("No rewarded video available", DiscoConsole.DiscoLogType.Fyber);
            FetchAdIfInventoryEmpty();
            return;
        }

        // An ad can be shown once, so it leaves the inventory as it starts.
        Ad ad = rewardedVideoAd;
        rewardedVideoAd = null;
        ad.Start();
    }

    public void BlockNextInterstitialRequest()
    {
        blockNextInterstitialRequest = true;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex != (int)SceneIndex.Board) { return; }

        if (blockNextInterstitialRequest)
        {
            blockNextInterstitialRequest = false;
            return;
        }

        InterstitialRequester.Create().Request();
    }

    void OnAdAvailable(Ad ad)
    {
        // An interstitial is shown as soon as it arrives.
        if (ad.AdFormat == AdFormat.INTERSTITIAL)
        {
            ad.Start();
            return;
        }

        rewardedVideoRequested = false;
        rewardedVideoAd = ad;
        DiscoConsole.Instance.Log("Rewarded video available", DiscoConsole.DiscoLogType.Fyber);

        if (OnRewardedVideoAvailable != null) { OnRewardedVideoAvailable(); }
    }

    void OnAdStarted(Ad ad)
    {
        if (ad.AdFormat == AdFormat.REWARDED_VIDEO && OnRewardedVideoStartedPlaying != null)
        {
            OnRewardedVideoStartedPlaying();
        }
    }

    /// <summary>
    /// Only a rewarded video watched to the end pays. A new one is asked for afterwards either way.
    /// </summary>
    void OnAdFinished(AdResult result)
    {
        if (result.AdFormat != AdFormat.REWARDED_VIDEO) { return; }

        if (result.Status == AdStatus.OK && result.Message == "CLOSE_FINISHED")
        {
            DiscoConsole.Instance.Log("Rewarded video watched", DiscoConsole.DiscoLogType.Fyber);
            GuiManager.Instance.ShowFreeGiftVideo();
            DiscoLytics.RewardedVideoWatched(VideoPlacement.ToString(), true, GameMemory.Instance.CurrentGold);
        }

        FetchAdIfInventoryEmpty();
    }
}
