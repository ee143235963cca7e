/// <summary>
/// Google Play Game Services achievement and leaderboard ids.
/// </summary>
public static class GPGSIDs {

	public const string achievement_1000_score = "CgkIl8DeoYgeEAIQDQ";
	public const string achievement_200_combo = "CgkIl8DeoYgeEAIQCg";
	public const string achievement_100_combo = "CgkIl8DeoYgeEAIQCQ";
	public const string achievement_welcome = "CgkIl8DeoYgeEAIQAg";
	public const string achievement_2000_score = "CgkIl8DeoYgeEAIQDg";
	public const string achievement_16_combo = "CgkIl8DeoYgeEAIQBg";
	public const string achievement_400_combo = "CgkIl8DeoYgeEAIQCw";
	public const string achievement_32_combo = "CgkIl8DeoYgeEAIQBw";
	public const string achievement_64_combo = "CgkIl8DeoYgeEAIQCA";
	/// <summary>
	/// Passed by UIManager.callbackLeaderboardButton to GPGS.showLeaderboardUI; the achievement
	/// constants beside it are ids for unlocking.
	/// </summary>
	public const string leaderboard_ranking = "CgkIl8DeoYgeEAIQAQ";
	public const string achievement_4_combo = "CgkIl8DeoYgeEAIQBA";
	public const string achievement_8_combo = "CgkIl8DeoYgeEAIQBQ";
	public const string achievement_500_score = "CgkIl8DeoYgeEAIQDA";
	/// <summary>
	/// Unlocked by UIManager.callbackEvaluationButton on every press, not just the first; as consts
	/// these values are compiled into every caller.
	/// </summary>
	public const string achievement_review = "CgkIl8DeoYgeEAIQAw";

}
