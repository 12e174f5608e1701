// Stand-in for the iOS Game Center plug-in's GameCenterManager: never authenticated, says what it would do.
using UnityEngine;

public static class GameCenterManager
{
	public static bool IsPlayerAuthenticated { get { return false; } }

	public static void ShowLeaderboard(string leaderboardId)
	{
		Debug.Log("GameCenterManager: would show the leaderboard " + leaderboardId);
	}
}
