// Stand-in for Steamworks.NET and its SteamManager / StatsAndAchievements sample scripts (Steam, a sign-in service, not shipped here):
// no Steam client runs here, so Steam reports itself not initialised, nothing reaches it, and the game keeps its own records.
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		// Without a Steam client nothing is known: false, and pbAchieved false.
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			return SteamManager.Initialized;
		}
	}
}

public class SteamManager : MonoBehaviour
{
	/// <summary>
	/// Fixed false here, where the sample's is true once SteamAPI.Init succeeds.
	/// </summary>
	public static bool Initialized { get { return false; } }

	// the sample's stats component, only there once Steam is up
	public static StatsAndAchievements StatsAndAchievements
	{
		get { return Initialized ? (StatsAndAchievements)FindObjectOfType(typeof(StatsAndAchievements)) : null; }
	}
}

public class StatsAndAchievements : MonoBehaviour
{
	// set once Steam's stats have arrived; they never do here
	public static bool TimeToLoadAchievements;

	// the game keeps its own record (AchievementManager); with no Steam client there is nowhere to send it
	public void UnlockAchievement(string apiName)
	{
	}
}
