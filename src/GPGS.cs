/*
 * Wraps Google Play Games sign-in, achievements, leaderboards and score reports behind Unity's
 * Social API. initialize configures and activates the platform, then starts a sign-in. The UI
 * methods try to sign in first when needed. The reporting methods do nothing while no user is
 * signed in, and they discard each result callback.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGS : Singleton<GPGS>
{
	protected GPGS() {}

	public void initialize()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		
		PlayGamesPlatform.DebugLogEnabled = false;
		
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		
		// The sign-in result is ignored; every later method checks authenticated again for itself.
		Social.localUser.Authenticate((bool success) =>
			{
			});
	}

	public void showAchievementsUI()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			// The achievements UI opens only if this sign-in succeeds; on failure nothing is
			// shown.
			Social.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						Social.ShowAchievementsUI();
					}
				});
		}
	}
	
	public void showLeaderboardUI(string leaderboardId)
	{
		if (Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
		}
		else
		{
			Social.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
					}
				});
		}
	}
	
	public void unlockAchievement(string achievementID)
	{
		if (Social.localUser.authenticated)
		{
			// Reporting 100 percent progress unlocks the achievement outright.
			Social.ReportProgress(achievementID, 100.0, (bool success) =>
				{
				});
		}
	}

	public void incrementAchievement(string achievementID, int steps)
	{
		if (Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.IncrementAchievement(achievementID, steps, (bool success) =>
				{
				});
		}
	}
	
	public void reportScoreToLeaderboard(long score, string leaderboardId)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboardId, (bool success) =>
				{
				});
		}
	}
}
