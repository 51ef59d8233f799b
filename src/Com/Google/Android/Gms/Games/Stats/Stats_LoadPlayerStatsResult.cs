/*
 * A result that carries player stats on top of the status every Result exposes.
 */
using Com.Google.Android.Gms.Games.Stats;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
	{
		global::Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
