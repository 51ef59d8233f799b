using GooglePlayGames.BasicApi;

#if UNITY_ANDROID
using GooglePlayGames.Native;
#endif

using GooglePlayGames.Native.PInvoke;
using System;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.Native.PInvoke;

    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);
#if UNITY_ANDROID

    // Management of various concrete implementations to support the scheme where
    // the Android game services codebase actually does not refer to UnityEngine
    // at all - IClientImpl defines the concrete delegations. An implementation
    // that talks to GooglePlayGames.Contexts must be used over an implementation
    // that just talks to GooglePlayGames.
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }
#endif
}
