// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms.Games.Stats) that
// src/Com/.../Stats.cs names: declarations only, there is no Play services runtime here.
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
