/*
 * Chooses whether a read may use cached data or must hit the network.
 */
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
		ReadNetworkOnly
    }
}
