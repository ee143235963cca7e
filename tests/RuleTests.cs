/*
 * Checks the game's rules by driving it through the GameTest harness. Each test launches on a
 * fresh PlayerPrefs file and feeds text commands such as taps, drags, waits, landings and falls.
 * It then asserts on the printed engine lines, on manager state, on saved prefs, or on private
 * fields read by reflection. Run and Stack clear the captured output each time, so an assertion
 * sees only the lines printed by the step it wraps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules that the features rest on: combos, records, change counts, drags, colours, ads and the store.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ComboClockRunsOnGameTimeAndALateLandingResetsTheCombo()
	{
		Launch();
		Stack(2);

		// The 2.5 s gap lets the combo clock expire, so this landing still counts one block but
		// drops the combo to 0.
		string late = Run("wait 2.5", "drag 0 -100", "land");
		Assert.Contains("Block Count Increment Text: +1", late);
		Assert.Equal(0, ScoreManager.Instance.CurrentCombo);

		// The 3 s spent on the explanation screen must not use up the combo clock, so the next
		// landing raises the combo to 1.
		Run("tap Explanation", "wait 3", "tap ExplanationReturn", "drag 0 -100", "land");
		Assert.Equal(1, ScoreManager.Instance.CurrentCombo);
	}

	[Fact]
	public void FirstComboRangeWinsAndAComboOutsideEveryRangeAddsNothingButCounts()
	{
		Launch();
		Scenes.Set(ScoreManager.Instance, "comboInfos", Scenes.ComboInfos(1, 1, 7, 1, 1, 9, 3, 3, 4));

		// Landing two blocks makes the particle emit 7 and brings the score to 8.
		Assert.Contains("Plus 1 Particle: emits 7", Stack(2));
		Assert.Equal(8, ScoreManager.Instance.CurrentScore);

		// The third landing gives combo 2, which earns no bonus but is still counted.
		string outside = Run("drag 0 -100", "land");
		Assert.Contains("Combo Count Text: 2", outside);
		Assert.DoesNotContain("Plus 1 Particle", outside);
		Assert.Equal(8, ScoreManager.Instance.CurrentScore);
	}

	[Fact]
	public void ComboSoundStepsUpAndWrapsAfterTwelve()
	{
		Launch();
		string twelve = Stack(12);
		Assert.Contains("plays BlockStack12", twelve);
		Assert.Contains("achievement " + GPGSIDs.achievement_8_combo + " unlocked", twelve);

		// The line break keeps BlockStack1 from matching BlockStack12. This thirteenth landing is
		// combo 12, one below the landing count, because the first landing starts the combo at 0.
		Assert.Contains("plays BlockStack1" + System.Environment.NewLine, Run("drag 0 -100", "land"));
		Assert.Equal(12, ScoreManager.Instance.CurrentCombo);
	}

	[Fact]
	public void ATieWithTheBestScoreIsNoRecord()
	{
		Launch();
		Stack(1);
		// The first game sets the best score to 1, and the second game below ends on that same 1.
		Run("fall", "wait 2", "tap Restart", "wait 1");
		Stack(1);

		string tie = Run("fall");

		Assert.Contains("New Record Text: hidden", tie);
		Assert.DoesNotContain("New Record Particle", tie);
		Assert.Contains("Best Score=1", SavedPrefs);
	}

	[Fact]
	public void RefillsComeThroughTheResetPanelAndTheButtonHidesOnceNoneAreLeft()
	{
		Launch();
		Run("tap Start", "wait 1", "tap BlockChange", "tap BlockChange", "tap BlockChange");

		// The three starting swaps are spent, so the fourth tap opens the reset panel and pauses
		// time.
		Assert.Contains("Block Reset UI: Fade In on", Run("tap BlockChange"));
		Assert.Equal(0.0f, Time.timeScale);
		Assert.Contains("Block Reset UI: Fade In off", Run("tap BlockResetNo"));
		Assert.Equal(1.0f, Time.timeScale);

		// Answering yes plays the rewarded video, gives back 3 swaps and resumes time.
		string refill = Run("tap BlockChange", "tap BlockResetYes");
		Assert.Contains("Unity Ads: video watched to the end", refill);
		Assert.Contains("Block Change Text: 3", refill);
		Assert.Equal(1.0f, Time.timeScale);

		// This takes the second refill. The button stays until that refill's third swap is used.
		string lastRefill = Run("tap BlockChange", "tap BlockChange", "tap BlockChange", "tap BlockChange", "tap BlockResetYes", "tap BlockChange", "tap BlockChange");
		Assert.DoesNotContain("Block Change Button: hidden", lastRefill);
		Assert.Contains("Block Change Button: hidden", Run("tap BlockChange"));
	}

	[Fact]
	public void WithRemoveAdsEveryRefillComesUpFrontWithNoBannerPanelOrInterstitial()
	{
		Launch(removeAds: true);
		string start = Run("tap Start", "wait 1");
		// With remove ads, all 9 swaps are given at the start.
		Assert.Contains("Block Change Text: 9", start);
		Assert.DoesNotContain("Banner Ad", start);

		// Nine taps swap and the tenth hides the button without opening the panel.
		string swaps = Run(Enumerable.Repeat("tap BlockChange", 10).ToArray());
		Assert.Contains("Block Change Button: hidden", swaps);
		Assert.DoesNotContain("Block Reset UI", swaps);

		for (int game = 1; game <= 3; game++)
		{
			// "Ad:" matches the banner, interstitial and video lines alike.
			Assert.DoesNotContain("Ad:", Run("fall", "wait 3", "tap Restart", "wait 1", "tap Start"));
		}
	}

	[Fact]
	public void InterstitialShowsTwoSecondsAfterEveryThirdGameOver()
	{
		Launch();
		for (int game = 1; game <= 3; game++)
		{
			Assert.DoesNotContain("Interstitial Ad: shown", Run("tap Start", "fall", "wait 1.9"));
			// The wait of 0.2 passes the 2 s mark, and only the third game over shows the ad.
			Assert.Equal(game == 3, Run("wait 0.2", "tap Restart", "wait 1").Contains("Interstitial Ad: shown"));
		}
	}

	[Fact]
	public void DragsBelowTheThresholdsDuringATurnOrWhilePausedDoNothing()
	{
		Launch();
		Run("tap Start", "wait 1");
		Quaternion start = Newest.Rotation;

		// This drag is below both thresholds.
		Run("drag -40 20", "wait 0.5");
		Assert.Equal(start, Newest.Rotation);

		// The second drag lands during the first turn and is ignored, so the block turns only 90°.
		Run("drag -100 0", "drag -100 0", "wait 0.5");
		Quaternion turned = Quaternion.AngleAxis(90.0f, Vector3.up) * start;
		Assert.Equal(turned, Newest.Rotation);

		// While paused on the explanation screen, drags neither turn nor drop the block.
		Run("tap Explanation", "drag -100 0", "drag 0 -100", "tap ExplanationReturn", "wait 0.5");
		Assert.Equal(turned, Newest.Rotation);
		Assert.False(Newest.UseGravity);
	}

	[Fact]
	public void ColourCycleWrapsToItsFirstColour()
	{
		Launch();
		// Starting at the last colour makes the next block wrap back to index 0.
		Scenes.Set(RandomBlockCreator.Instance, "pastelBlockColorIndex", BlockColor.pastelBlockColor.Length - 1);

		Run("tap Start");

		Assert.Equal(BlockColor.pastelBlockColor[0], Newest.Color);
	}

	[Fact]
	public void OnceTheBackHintHasEndedExitShowsItAgainInsteadOfQuitting()
	{
		Launch();
		// After 1.5 s the back hint has finished.
		Run("back", "wait 1.5");

		string again = Run("tap Exit");

		Assert.Contains("Sound Manager: plays ButtonClick", again);
		Assert.Contains("Press Back: plays Press Back Fade In Out", again);
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void AReceiptThatCannotBeValidatedChangesNothing()
	{
		Launch();
		PurchaseProcessingResult result = PurchaseProcessingResult.Complete;

		string printed = Printed(() => result = Purchaser.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("removeads", "receipt"))));

		Assert.Equal(PurchaseProcessingResult.Complete, result);
		Assert.Contains("Unity IAP: receipt refused", printed);
		Assert.DoesNotContain("Banner Ad", printed);
		// The remove-ads button stays visible and the pref keeps its default of 0.
		Assert.True(Field<GameObject>(UIManager.Instance, "removeAdsButton").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Remove Ads", 0));
	}
}
