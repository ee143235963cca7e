// Stand-in for the Google Play Games plug-in (GooglePlayGames, .BasicApi) and the Play services
// bindings that src/ names: no server. Sign-in signs the local player in; achievements and
// leaderboard scores are kept for this run. Each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private readonly HashSet<string> unlocked = new HashSet<string>();
		private readonly Dictionary<string, int> steps = new Dictionary<string, int>();
		private readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

		public static PlayGamesPlatform Instance { get; private set; }

		public static bool DebugLogEnabled { get; set; }

		/// <summary>
		/// The configuration is ignored here, whereas the plug-in applies it to the client it
		/// builds.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		/// <summary>
		/// Makes the platform the one that Social hands its calls to.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return this; }
		}

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			// Sign-in always succeeds and the callback runs before Authenticate returns, whereas
			// the plug-in signs in through Play services and calls back later, possibly with
			// false.
			authenticated = true;
			Engine.Print("Play Games", "signed in");
			callback(true);
		}

		/// <summary>
		/// Progress 100 unlocks the achievement.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100.0)
			{
				unlocked.Add(achievementID);
			}

			Engine.Print("Play Games", "achievement " + achievementID + (progress >= 100.0 ? " unlocked" : " at " + progress));
			callback(true);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			this.steps.TryGetValue(achievementID, out int total);
			this.steps[achievementID] = total + steps;
			Engine.Print("Play Games", "achievement " + achievementID + " +" + steps + " steps, " + (total + steps) + " in all");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!boards.ContainsKey(board))
			{
				boards[board] = new List<long>();
			}

			boards[board].Add(score);
			Engine.Print("Play Games", "score " + score + " reported to " + board);
			callback(true);
		}

		public void ShowLeaderboardUI(string board)
		{
			IEnumerable<long> scores = boards.ContainsKey(board) ? boards[board].OrderByDescending(score => score) : Enumerable.Empty<long>();
			Engine.Print("Play Games", "leaderboard " + board + ": " + string.Join(", ", scores));
		}

		public void ShowAchievementsUI()
		{
			Engine.Print("Play Games", "achievements unlocked: " + string.Join(", ", unlocked) +
				"; steps: " + string.Join(", ", steps.Select(pair => pair.Key + " " + pair.Value)));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	public enum CommonStatusCodes
	{
		Success
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class PendingResult<R>
	{
	}

	public class GoogleApiClient
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
