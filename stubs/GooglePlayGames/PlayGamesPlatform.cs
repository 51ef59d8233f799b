// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): sign-in answers signed in; saved games, achievements and the leaderboard UI are printed.
using System;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>Saved games as files under persistentDataPath/cloud.</summary>
        public ISavedGameClient SavedGame { get; } = new FileSavedGameClient();

        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[GooglePlayGames] signed in");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[GooglePlayGames] achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("[GooglePlayGames] leaderboard UI shown: " + leaderboardId);
        }
    }
}
