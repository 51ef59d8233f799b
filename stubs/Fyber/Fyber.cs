// Stand-in for the Fyber ad SDK (FyberPlugin): every request is answered at once with an ad, and a started ad plays to the end.
using System;

namespace FyberPlugin
{
    public enum AdFormat { REWARDED_VIDEO, INTERSTITIAL }

    public enum AdStatus { OK }

    public class Fyber
    {
        public static Fyber With(string appId)
        {
            return new Fyber();
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public void Start()
        {
            Console.WriteLine("[Fyber] started");
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;

        internal static void Available(Ad ad) { if (AdAvailable != null) { AdAvailable(ad); } }
        internal static void Started(Ad ad) { if (AdStarted != null) { AdStarted(ad); } }
        internal static void Finished(AdResult result) { if (AdFinished != null) { AdFinished(result); } }
        internal static void Reset() { AdAvailable = null; AdStarted = null; AdFinished = null; }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; internal set; }

        public void Start()
        {
            Console.WriteLine(AdFormat == AdFormat.REWARDED_VIDEO ? "[Fyber] rewarded video shown" : "[Fyber] interstitial shown");
            FyberCallback.Started(this);
            // Both Started and Finished fire before Start returns. The Fyber SDK sends them later,
            // as the ad is shown and then closed.
            FyberCallback.Finished(new AdResult { AdFormat = AdFormat, Status = AdStatus.OK, Message = "CLOSE_FINISHED" });
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }
        public AdStatus Status { get; internal set; }
        public string Message { get; internal set; }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public void Request()
        {
            FyberCallback.Available(new Ad { AdFormat = AdFormat.REWARDED_VIDEO });
        }
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        public void Request()
        {
            FyberCallback.Available(new Ad { AdFormat = AdFormat.INTERSTITIAL });
        }
    }
}
