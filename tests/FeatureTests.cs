/*
 * Every test calls Launch first and then drives the game with text commands such as tap, drag,
 * wait, land, fall and back. Launch and Run return the log text that their own steps produced, so
 * each string assertion covers only that stretch. Helpers such as Newest, CameraPose, Music and
 * SavedPrefs read back the scene and the saved values. Field reads a field by name, and Scenes.Set
 * writes fields by name, so a test can zero a duration before the commands that use it run.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each feature of the game, run through the example's scenes and commands.
/// </summary>
public class FeatureTests : GameTest
{
	[Fact]
	public void LaunchFadesInTheMenuPlaysMusicShowsTheBannerAndUnlocksWelcomeAfterFiveSeconds()
	{
		string launch = Launch();

		foreach (string line in new[] { "Scene: Main loaded", "Start UI: Fade In on", "Menu UI: Fade In on", "Background: plays Background Color Change",
			"Sound Manager: plays BackgroundMusic", "Play Games: signed in", "Banner Ad: shown", "Interstitial Ad: loaded" })
		{
			Assert.Contains(line, launch);
		}
		// The menu volume is 0.3. Later tests see 1.0 during play and 0.3 again after game over.
		Assert.Equal(0.3f, Music.volume);
		// This pins the welcome unlock from both sides: nothing by 4.9 seconds, then the unlock
		// within the next 0.1 seconds.
		Assert.DoesNotContain(GPGSIDs.achievement_welcome, Run("wait 4.9"));
		Assert.Contains("achievement " + GPGSIDs.achievement_welcome + " unlocked", Run("wait 0.1"));
	}

	[Fact]
	public void StartShowsThePlayUiAndTheFirstBlockAndOnTheFirstRunTheExplanation()
	{
		Launch(firstRun: true);
		string start = Run("tap Start");

		foreach (string line in new[] { "Start UI: Fade In off", "Menu UI: Fade In off", "Play UI: Fade In on", "Block Change Text: 3",
			"Block Count Text: 0", "Banner Ad: hidden", "Explanation UI: Fade In on" })
		{
			Assert.Contains(line, start);
		}
		Assert.True(GameManager.Instance.GamePaused);
		// Starting for the first time stores the first-run flag as 0.
		Assert.Contains("Is First Run=0", SavedPrefs);

		// The floor's colour is read through a field named floorBlockMeshRenderer.
		Color floor = Field<MeshRenderer>(RandomBlockCreator.Instance, "floorBlockMeshRenderer").material.color;
		// The first block takes the pastel colour after the floor's. The modulo wraps the last
		// index back to 0, so a floor at Length-1 gives index 0.
		int next = (Array.IndexOf(BlockColor.pastelBlockColor, floor) + 1) % BlockColor.pastelBlockColor.Length;
		Assert.Equal(BlockColor.pastelBlockColor[next], Newest.Color);
		Assert.Equal(new Vector3(0.0f, 3.0f, 0.0f), Newest.Position);

		// Waiting 2 seconds after closing the explanation lets the music and the camera settle.
		// The play volume is 1.0 and the camera rests at y 8.
		Run("tap ExplanationReturn", "wait 2");
		Assert.Equal(1.0f, Music.volume);
		Assert.Equal(8.0f, CameraPose.position.y);
		// A second Start prints nothing, because play has already begun.
		Assert.Empty(Run("tap Start"));
	}

	/// <summary>
	/// A pure left or right drag turns the block about world y. Each diagonal turns it about z or
	/// x, and the opposite direction gives the opposite sign.
	/// </summary>
	[Theory]
	[InlineData(-100, 0, 0, 1, 0, 90)]
	[InlineData(100, 0, 0, 1, 0, -90)]
	[InlineData(-100, -100, 0, 0, 1, 90)]
	[InlineData(100, 100, 0, 0, 1, -90)]
	[InlineData(-100, 100, 1, 0, 0, 90)]
	[InlineData(100, -100, 1, 0, 0, -90)]
	public void DragTurnsTheBlockAQuarterAboutAWorldAxis(int dx, int dy, float axisX, float axisY, float axisZ, float angle)
	{
		Launch();
		Run("tap Start", "wait 1");
		Quaternion before = Newest.Rotation;

		Run("drag " + dx + " " + dy, "wait 0.5");

		// The quarter turn multiplies on the left of the old rotation, so it is about a world
		// axis, not the block's own. Quaternion has no Equals override, so the four components
		// must match exactly.
		Assert.Equal(Quaternion.AngleAxis(angle, new Vector3(axisX, axisY, axisZ)) * before, Newest.Rotation);
		// Turning does not drop the block; gravity stays off.
		Assert.False(Newest.UseGravity);
	}

	[Fact]
	public void ATurnWithNoTimeSnapsAndLeavesTheBlockFreeForTheNextDrag()
	{
		Launch();
		// With blockRotationTime at 0, each turn finishes at once.
		Scenes.Set(BlockController.Instance, "blockRotationTime", 0.0f);
		Run("tap Start", "wait 1");
		Quaternion before = Newest.Rotation;

		// Two drags with no wait between them both apply, so the first turn left the block free.
		// The result is 180 degrees about y.
		Run("drag -100 0", "drag -100 0");
		Quaternion quarter = Quaternion.AngleAxis(90.0f, Vector3.up);
		Assert.Equal(quarter * (quarter * before), Newest.Rotation);

		// A downward drag right after the turns still drops the block.
		Run("drag 0 -100");
		Assert.True(Newest.UseGravity);
	}

	[Fact]
	public void LandingScoresBringsTheNextBlockAndQuickLandingsCountCombos()
	{
		Launch();
		string first = Stack(1);

		Assert.Contains("Block Count Text: 1", first);
		Assert.Contains("Sound Manager: plays BlockStack1", first);
		// The next block spawns at y 6, three above the first at y 3, and the game-over collider
		// moves up to the same height.
		Assert.Equal(new Vector3(0.0f, 6.0f, 0.0f), Newest.Position);
		Assert.Equal(new Vector3(0.0f, 6.0f, 0.0f), Field<Transform>(GameManager.Instance, "gameOverCollider").position);
		Run("wait 0.5");
		// The camera rises from 8 to 11, three per landed block.
		Assert.Equal(11.0f, CameraPose.position.y);
		Assert.Equal("No block is dropping." + Environment.NewLine, Run("land"));

		// A quick second landing starts a combo. The combo of 1 gives an increment of +2, taking
		// the count from 1 to 3.
		string combo = Run("drag 0 -100", "land");
		foreach (string line in new[] { "Combo Count Text: 1", "Block Count Increment Text: +2", "Plus 1 Particle: emits 2", "Block Count Text: 3", "plays BlockStack2" })
		{
			Assert.Contains(line, combo);
		}

		// Three more quick landings raise the combo to 4, which unlocks the 4-combo achievement.
		string fourth = Run("drag 0 -100", "land", "drag 0 -100", "land", "drag 0 -100", "land");
		Assert.Contains("Combo Count Text: 4", fourth);
		Assert.Contains("achievement " + GPGSIDs.achievement_4_combo + " unlocked", fourth);

		// After a 2.5 second pause, a landing earns exactly defaultScore, here +3, with no combo
		// bonus.
		Scenes.Set(ScoreManager.Instance, "defaultScore", 3);
		Assert.Contains("Block Count Increment Text: +3", Run("wait 2.5", "drag 0 -100", "land"));
	}

	[Fact]
	public void SwapKeepsPlaceAndColourAndSpendsAChangeButNotWhileTheBlockIsDropped()
	{
		Launch();
		Run("tap Start", "wait 1");
		Block before = Newest;

		string swap = Run("tap BlockChange");

		// The swapped block keeps the old block's position and colour. Changes drop from 3 to 2,
		// and the particle takes the block's colour.
		Assert.Equal(before.Position, Newest.Position);
		Assert.Equal(before.Color, Newest.Color);
		foreach (string line in new[] { "Block Change Text: 2", "Sound Manager: plays BlockChange", "Block Change Particle: colour " + before.Color, "Block Change Particle: plays" })
		{
			Assert.Contains(line, swap);
		}
		// Once the block is dropping, a swap tap logs nothing about Block Change.
		Assert.DoesNotContain("Block Change", Run("drag 0 -100", "tap BlockChange"));
	}

	[Fact]
	public void LookDownOrbitsTheCameraAndFadesTheBlockWithNoDropOrSwapUntilItComesBack()
	{
		Launch();
		Run("tap Start", "wait 1");
		Transform camera = CameraPose;
		Vector3 position = camera.position;
		Quaternion rotation = camera.rotation;

		// The second tap comes while the camera is looking down. The rotation still ends at a
		// single 60 degree pitch about world x.
		Run("tap Camera", "wait 0.5", "tap Camera");
		Assert.Equal(Quaternion.AngleAxis(60.0f, Vector3.right) * rotation, camera.rotation);
		// While the camera looks down, the block fades to alpha 0, and both dropping and swapping
		// are ignored.
		Assert.Equal(0.0f, Newest.Color.a);

		Assert.DoesNotContain("Block Change", Run("drag 0 -100", "tap BlockChange"));
		Assert.False(Newest.UseGravity);

		// Two seconds later the block is opaque again. The pose is compared to three decimals, so
		// rounding on the way back is allowed.
		Run("wait 2");
		Assert.Equal(1.0f, Newest.Color.a);
		Assert.Equal(position.y, camera.position.y, 3);
		Assert.Equal(position.z, camera.position.z, 3);
		Assert.Equal(rotation.eulerAngles.x, camera.rotation.eulerAngles.x, 3);
	}

	[Fact]
	public void WithNoTimeTheCameraSnapsAndIsFreeForTheNextLookDown()
	{
		Launch();
		// With all three camera times at 0, every move snaps. The camera is at y 8 straight after
		// Start.
		Scenes.Set(GameManager.Instance, "cameraMoveUpTime", 0.0f, "cameraRotationTime", 0.0f, "cameraZoomOutTime", 0.0f);
		Run("tap Start");
		Assert.Equal(8.0f, CameraPose.position.y);
		Quaternion rotation = CameraPose.rotation;

		// Looking down twice checks that a snapped look-down leaves the camera free for the next
		// one.
		for (int lookDown = 1; lookDown <= 2; lookDown++)
		{
			Run("tap Camera");
			Assert.Equal(Quaternion.AngleAxis(60.0f, Vector3.right) * rotation, CameraPose.rotation);
			Run("wait 1.1");
			Assert.Equal(rotation.eulerAngles.x, CameraPose.rotation.eulerAngles.x, 3);
		}

		// The zoom to orthographic size 20 also snaps and leaves IsZooming false.
		Run("fall");
		Assert.Equal(20.0f, MainCamera.Instance.GetComponent<Camera>().orthographicSize);
		Assert.False(MainCamera.Instance.IsZooming);
	}

	[Fact]
	public void GameOverReportsTheScoreSavesTheRecordAndZoomsOutOnce()
	{
		Launch();
		Stack(1);

		string over = Run("fall");

		// After one block, the score of 1 adds +1 step to the 2000-score achievement. The best
		// combo of 0 adds +0 steps to the 400-combo achievement.
		foreach (string line in new[] { "Banner Ad: shown", "score 1 reported to " + GPGSIDs.leaderboard_ranking, GPGSIDs.achievement_400_combo + " +0 steps",
			GPGSIDs.achievement_2000_score + " +1 steps", "Background Particle: stops", "Result Block Count Text: 1", "New Record Particle: plays" })
		{
			Assert.Contains(line, over);
		}
		Assert.Contains("Best Score=1", SavedPrefs);
		// At game over the last block falls under gravity.
		Assert.True(Newest.UseGravity);

		Run("wait 2");
		Assert.Equal(0.3f, Music.volume);
		Assert.Equal(20.0f, MainCamera.Instance.GetComponent<Camera>().orthographicSize);
		// A second fall logs nothing, so the zoom and the reports happen only once.
		Assert.Empty(Run("fall"));
	}

	[Fact]
	public void RestartBringsBackTheMenuTheFirstCameraPoseAndAnEmptyStack()
	{
		Launch();
		Vector3 firstPose = CameraPose.position;
		Run("tap Start", "wait 1");
		Block stacked = Newest;
		Run("drag 0 -100", "land", "fall", "wait 2");

		// Restart first fades out the result UI and plays the reset animation. The menu only comes
		// back after the wait.
		string reset = Run("tap Restart");
		Assert.Contains("Result UI: Fade In off", reset);
		Assert.Contains("Reset UI: plays Reset UI Fade In Out", reset);
		Assert.DoesNotContain("Start UI", reset);

		string back = Run("wait 1");
		foreach (string line in new[] { "Start UI: Fade In on", "Menu UI: Fade In on", "Background Particle: plays", "Background: plays Background Color Change" })
		{
			Assert.Contains(line, back);
		}
		// The old blocks are gone, and the camera is back at its launch position and orthographic
		// size 10.
		Assert.False(stacked.Active);
		Assert.Equal(firstPose, CameraPose.position);
		Assert.Equal(10.0f, MainCamera.Instance.GetComponent<Camera>().orthographicSize);
		Assert.Contains("Block Count Text: 0", Run("tap Start"));
	}

	[Fact]
	public void StackDropsItsOldestBlockFreezesLowerOnesAndFreesAllButThreeAtGameOver()
	{
		Launch();
		Run("tap Start", "wait 1");
		Block[] blocks = new Block[11];
		for (int i = 0; i < blocks.Length; i++)
		{
			blocks[i] = Newest;
			Run("drag 0 -100", "land");
		}

		// After eleven landings the oldest block, index 0, is deactivated. Indices 1 to 5 are
		// frozen as kinematic and 6 to 10 are not.
		Assert.False(blocks[0].Active);
		Assert.All(blocks[1..6], block => Assert.True(block.IsKinematic));
		Assert.All(blocks[6..], block => Assert.False(block.IsKinematic));

		Run("fall");
		// At game over only indices 1 to 3 stay kinematic; 4 to 10 are freed.
		Assert.All(blocks[1..4], block => Assert.True(block.IsKinematic));
		Assert.All(blocks[4..], block => Assert.False(block.IsKinematic));
	}

	[Fact]
	public void SoundButtonMutesAfterItsClickAndTheNextRunStartsMuted()
	{
		Launch();
		string mute = Run("tap Sound");

		// The click sound is logged before the music mutes.
		Assert.True(mute.IndexOf("plays ButtonClick") < mute.IndexOf("BackgroundMusic muted"));
		Assert.Contains("Menu UI: plays Menu UI Sound Off Fade In Out", mute);
		// The mute is saved as 1, so the second Launch below starts the music muted.
		Assert.Contains("PlayerPrefsKeyMute=1", SavedPrefs);

		Assert.Contains("Sound Manager: plays BackgroundMusic (muted)", Launch());
		string unmute = Run("tap Sound");
		Assert.Contains("BackgroundMusic unmuted", unmute);
		Assert.Contains("Menu UI: plays Menu UI Sound On Fade In Out", unmute);
	}

	[Fact]
	public void ExplanationPausesTheGameUntilItsReturnButton()
	{
		Launch();
		string open = Run("tap Explanation");

		Assert.Contains("Sound Manager: plays ButtonClick", open);
		Assert.Contains("Explanation UI: Fade In on", open);
		// The explanation pauses the game with timeScale 0, and its return button restores 1.
		Assert.Equal(0.0f, Time.timeScale);

		string close = Run("tap ExplanationReturn");
		Assert.Contains("Sound Manager: plays ButtonClick", close);
		Assert.Contains("Explanation UI: Fade In off", close);
		Assert.Equal(1.0f, Time.timeScale);
	}

	[Fact]
	public void LeaderboardShowsTheScoresReportedToTheRankingBoard()
	{
		Launch();
		Stack(1);
		Run("fall");

		string board = Run("tap Leaderboard");

		Assert.Contains("Sound Manager: plays ButtonClick", board);
		// The board lists the score of 1 reported at game over.
		Assert.Contains("Play Games: leaderboard " + GPGSIDs.leaderboard_ranking + ": 1", board);
	}

	[Fact]
	public void AchievementsShowTheUnlockedOnes()
	{
		Launch();
		// Waiting 5 seconds first unlocks the welcome achievement, so the list has an entry.
		string shown = Run("wait 5", "tap Achievement");

		Assert.Contains("Sound Manager: plays ButtonClick", shown);
		Assert.Contains("Play Games: achievements unlocked: " + GPGSIDs.achievement_welcome, shown);
	}

	[Fact]
	public void RateOpensTheStorePageAndUnlocksTheReviewAchievement()
	{
		Launch();
		string rate = Run("tap Evaluation");

		Assert.Contains("Sound Manager: plays ButtonClick", rate);
		// Only the start of the store page address is checked.
		Assert.Contains("Application: opens https://play.google.com/store/apps/details?id=", rate);
		Assert.Contains("achievement " + GPGSIDs.achievement_review + " unlocked", rate);
	}

	[Fact]
	public void RemoveAdsGoesToTheStoreWhichAnswersUnpaidSoTheAdsStay()
	{
		Launch();
		// The store declines the purchase. The banner stays, the button stays active and no Remove
		// Ads value is saved.
		string buy = Run("tap RemoveAds");

		Assert.Contains("Unity IAP: removeads not paid", buy);
		Assert.DoesNotContain("Banner Ad: hidden", buy);
		Assert.True(Field<GameObject>(UIManager.Instance, "removeAdsButton").activeSelf);
		Assert.DoesNotContain("Remove Ads", SavedPrefs);
	}

	[Fact]
	public void BackShowsTheHintAndASecondBackWhileItPlaysQuits()
	{
		Launch();

		// The first Back only plays the hint. A second Back while the hint plays quits.
		Assert.Contains("Press Back: plays Press Back Fade In Out", Run("back"));
		Assert.False(Engine.QuitRequested);
		Assert.Contains("Application: quit", Run("back"));
		Assert.True(Engine.QuitRequested);
	}
}
