// Stand-in for the Google Play plug-in's GooglePlayManager (leaderboards and achievements): it
// records the submitted scores and unlocked achievement ids (readable by tests) and shows nothing.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	// Latest score per leaderboard id, and achievement ids in the order they were unlocked.
	public readonly Dictionary<string, long> submittedScores = new Dictionary<string, long>();
	public readonly List<string> unlockedAchievements = new List<string>();

	public GooglePlayerTemplate player { get; private set; }
	public string currentAccount { get; private set; }

	// Called by GooglePlayConnection when the local player signs in (true) or out (false).
	internal void SetLocalPlayer(bool signedIn)
	{
		player = signedIn ? new GooglePlayerTemplate("Local Player") : null;
		currentAccount = signedIn ? "local.player@localhost" : null;
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		Debug.Log("GooglePlayManager: score " + score + " to " + leaderboardId);
		submittedScores[leaderboardId] = score;
	}

	public void UnlockAchievementById(string achievementId)
	{
		Debug.Log("GooglePlayManager: achievement " + achievementId + " unlocked");
		if (!unlockedAchievements.Contains(achievementId))
			unlockedAchievements.Add(achievementId);
	}

	public void ShowLeaderBoardsUI()
	{
		Debug.Log("GooglePlayManager: leaderboards UI (not shown)");
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("GooglePlayManager: achievements UI (not shown)");
	}
}
