using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Sign-in and achievements through Google Play Games (Intro activates the platform).
/// </summary>
public static class GameServicesHelper
{
	public static bool isAuthenticated()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public static void authenticate()
	{
		PlayGamesPlatform.Instance.Authenticate(success => Debug.Log("Game Services sign-in: " + success));
	}

	public static void UnlockAchievements(string achievementId)
	{
		PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, success => Debug.Log("Achievement " + achievementId + ": " + success));
	}
}
