// Stand-in for Prime31's Google Play Game Services plug-in: sign-in succeeds and raises its event;
// the best score per leaderboard and the unlocked achievements are kept; showLeaderboards logs them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	private static bool b_signedIn;

	public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	public static readonly HashSet<string> Achievements = new HashSet<string>();

	/// <summary>
	/// Sign-in always succeeds here, and authenticationSucceededEvent is raised inside this call
	/// with a fixed player id; the real plug-in shows Google's sign-in and reports the result later
	/// through GPGManager.
	/// </summary>
	public static void authenticate()
	{
		b_signedIn = true;
		Debug.Log("[Play Games] signed in");
		GPGManager.RaiseAuthenticationSucceeded("player");
	}

	public static bool isSignedIn() { return b_signedIn; }

	public static void submitScore(string leaderboardId, long score)
	{
		long best;
		if (!Scores.TryGetValue(leaderboardId, out best) || score > best) { Scores[leaderboardId] = score; }
		Debug.Log("[Play Games] score " + score + " to " + leaderboardId);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Achievements.Add(achievementId);
		Debug.Log("[Play Games] achievement unlocked: " + achievementId);
	}

	public static void showLeaderboards()
	{
		List<string> shown = new List<string>();
		foreach (KeyValuePair<string, long> s in Scores) { shown.Add(s.Key + ": " + s.Value); }
		Debug.Log("[Play Games] leaderboards: " + string.Join(", ", shown));
	}
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId) { if (authenticationSucceededEvent != null) { authenticationSucceededEvent(playerId); } }
}
