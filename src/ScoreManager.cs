/*
 * Scores placed blocks during a round. startScoreCalculation runs a coroutine that zeroes the
 * score and counts seconds since the last addScore, and addScore turns that gap into either a
 * combo award or a plain score. endScoreCalculation stops the coroutine, reports to Google Play
 * Games and saves a new best. Score and combo keep their values after the round ends.
 */
using System.Collections;
using UnityEngine;

public class ScoreManager : Singleton<ScoreManager>
{
	[SerializeField]
	private int defaultScore;
	
	[SerializeField]
	private float minComboTime;
	
	[SerializeField]
	private ComboInfo[] comboInfos;

	private int score;
	private int combo;

	private float accumulatedTime;

	private Coroutine calculateScoreCoroutine;

	public int CurrentScore { get { return score; } }
	public int CurrentCombo { get { return combo; } }

	protected ScoreManager() {}
	
	public void addScore()
	{
		// Calls made while no round is running are ignored.
		if (calculateScoreCoroutine != null)
		{
			// Example: with minComboTime 1.5, a block 0.8 s after the last one raises combo to 1,
			// and one 2 s later resets combo to 0 and adds defaultScore.
			if (accumulatedTime < minComboTime)
			{
				combo++;

				switch (combo)
				{
				case 4:
					Singleton<GPGS>.Instance.unlockAchievement(GPGSIDs.achievement_4_combo);
					break;
				case 8:
					Singleton<GPGS>.Instance.unlockAchievement(GPGSIDs.achievement_8_combo);
					break;
				case 16:
					Singleton<GPGS>.Instance.unlockAchievement(GPGSIDs.achievement_16_combo);
					break;
				case 32:
					Singleton<GPGS>.Instance.unlockAchievement(GPGSIDs.achievement_32_combo);
					break;
				case 64:
					Singleton<GPGS>.Instance.unlockAchievement(GPGSIDs.achievement_64_combo);
					break;
				}
				
				// The first ComboInfo whose inclusive range holds combo sets the points; if none
				// matches, this block adds no points.
				for (int i = 0; i < comboInfos.Length; i++)
				{
					ComboInfo comboInfo = comboInfos[i];
					
					if (comboInfo.minComboRange <= combo && comboInfo.maxComboRange >= combo)
					{
						score += comboInfo.comboScore;
						Singleton<UIManager>.Instance.setBlockCountIncrement(comboInfo.comboScore);
						Singleton<ParticleManager>.Instance.playPlus1Particle(comboInfo.comboScore);
						break;
					}
				}
				
				Singleton<UIManager>.Instance.setCombo(combo);
			}
			else
			{
				combo = 0;
				score += defaultScore;
				Singleton<UIManager>.Instance.setBlockCountIncrement(defaultScore);
			}
			
			accumulatedTime = 0.0f;
			
			Singleton<UIManager>.Instance.setScore(score);
		}
	}

	public void startScoreCalculation()
	{
		if (calculateScoreCoroutine == null)
		{
			calculateScoreCoroutine = StartCoroutine(calculateScore());
		}
	}

	public bool endScoreCalculation()
	{
		if (calculateScoreCoroutine != null)
		{
			StopCoroutine(calculateScoreCoroutine);
			calculateScoreCoroutine = null;
			
			Singleton<GPGS>.Instance.reportScoreToLeaderboard(score, GPGSIDs.leaderboard_ranking);
			
			// These increments use the combo at the round's end, not the highest combo reached.
			Singleton<GPGS>.Instance.incrementAchievement(GPGSIDs.achievement_100_combo, combo);
			Singleton<GPGS>.Instance.incrementAchievement(GPGSIDs.achievement_200_combo, combo);
			Singleton<GPGS>.Instance.incrementAchievement(GPGSIDs.achievement_400_combo, combo);

			Singleton<GPGS>.Instance.incrementAchievement(GPGSIDs.achievement_500_score, score);
			Singleton<GPGS>.Instance.incrementAchievement(GPGSIDs.achievement_1000_score, score);
			Singleton<GPGS>.Instance.incrementAchievement(GPGSIDs.achievement_2000_score, score);
			
			// Returns true only when the score beats the stored best, and a missing key counts as
			// 0.
			if (score > PlayerPrefs.GetInt("Best Score", 0))
			{
				PlayerPrefs.SetInt("Best Score", score);
				PlayerPrefs.Save();
				
				return true;
			}
		}
		
		return false;
	}

	private IEnumerator calculateScore()
	{
		score = 0;
		// Starting at minComboTime keeps the first block of a round from counting as a combo.
		accumulatedTime = minComboTime;
		
		Singleton<UIManager>.Instance.setScore(score);
		
		while (true)
		{
			yield return null;
			accumulatedTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// An inspector-set band: combos from minComboRange to maxComboRange inclusive earn comboScore
	/// points.
	/// </summary>
	[System.Serializable]
	private struct ComboInfo
	{
		public int minComboRange;
		public int maxComboRange;
		public int comboScore;
	}
}
