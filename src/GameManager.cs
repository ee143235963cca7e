/*
 * Runs one round of the stacking game. gameStart sets the block-change allowance and starts block
 * control, scoring and the first block. Each requestNextBlock spawns a block higher and lifts the
 * camera. gameOver stops control and scoring, shows results and zooms out, and gameReset then
 * restores the camera, blocks and particles. GameStarted gates spawning, block changes and
 * repeated starts or stops, while the "Remove Ads" pref chooses between ad-gated refills and an
 * up-front allowance.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
	[SerializeField]
	private int maxBlockChangeCount;
	
	[SerializeField]
	private int maxBlockChangeInitCount;
	
	[SerializeField]
	private int interstitialAdAppearedCount;
	
	[SerializeField]
	private float gapBetweenBlocks;
	
	[SerializeField]
	private float cameraMoveUpAdditionalPos;
	
	[SerializeField]
	private float cameraMoveUpTime;
	
	[SerializeField]
	private float cameraZoomOutTo;
	
	[SerializeField]
	private float cameraZoomOutTime;
	
	[SerializeField]
	private Transform cameraRotationCenter;
	
	[SerializeField]
	private float cameraRotationAngle;
	
	[SerializeField]
	private float cameraRotationTime;

	[SerializeField]
	private float cameraLookDownTime;
	
	[SerializeField]
	private Animator animatorBackgroundQuad;
	
	[SerializeField]
	private Animator animatorPressBack;
	
	[SerializeField]
	private Transform gameOverCollider;
	
	/// <summary>
	/// Changes left in the current allowance, and refills still available; gameStart sets both.
	/// </summary>
	private int blockChangeCount;
	private int blockChangeInitCount;
	
	/// <summary>
	/// Counts games started in this session and is not saved; gameOver uses it to space
	/// interstitials.
	/// </summary>
	private int gamePlayCount;

	private bool isFirstRun;

	/// <summary>
	/// Non-null while a look-down runs, so cameraLookDown cannot start a second one.
	/// </summary>
	private Coroutine cameraLookDownCoroutine = null;
	
	public bool GameStarted { get; private set; }
	public bool GamePaused { get; private set; }
	public bool IsLookDown { get; private set; }

	protected GameManager() {}
	
	public void Awake()
	{
		GameStarted = false;
		GamePaused = false;
		
		IsLookDown = false;

		Singleton<GPGS>.Instance.initialize();
		
		// Starts the background animation at a random normalized time, so each launch begins at a
		// different point of it.
		animatorBackgroundQuad.Play("Background Color Change", 0, UnityEngine.Random.Range(0.0f, 1.0f));
		
		// A missing key reads as 1 and so counts as a first run.
		isFirstRun = PlayerPrefs.GetInt("Is First Run", 1) == 1;
	}
	
	public IEnumerator Start()
	{
		Singleton<SoundManager>.Instance.play(SoundManager.Sound.BackgroundMusic);
		Singleton<SoundManager>.Instance.setBackgroundSoundVolume(0.3f, 0.0f);
		
		Singleton<GoogleAds>.Instance.showBannerAd();
		
		// If the sign-in started in Awake has not finished after these five seconds, GPGS skips
		// the welcome unlock.
		yield return new WaitForSeconds(5.0f);
		
		Singleton<GPGS>.Instance.unlockAchievement(GPGSIDs.achievement_welcome);
	}
	
	public void Update()
	{
		// exit game at android back button
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// The first back press shows a prompt, and a second press while that prompt is
				// playing quits.
				gameExit();
			}
		}
	}

	public void gameStart()
	{
		if (GameStarted == false)
		{
			GameStarted = true;
			gamePlayCount++;
			
			if (isFirstRun)
			{
				Singleton<UIManager>.Instance.showExplanationUI();
				isFirstRun = false;
				
				// Saving 0 means the explanation UI appears only once until the prefs are cleared.
				PlayerPrefs.SetInt("Is First Run", 0);
				PlayerPrefs.Save();
			}
			
			// A missing "Remove Ads" key reads as 0, which means ads are on.
			if (PlayerPrefs.GetInt("Remove Ads", 0) == 0)
			{
				Singleton<GoogleAds>.Instance.hideBannerAd();

				blockChangeCount = maxBlockChangeCount;
				blockChangeInitCount = maxBlockChangeInitCount;
				
				Singleton<UIManager>.Instance.setBlockChangeCount(blockChangeCount);
			}
			else
			{
				// With ads removed, every refill is granted up front: maxBlockChangeCount 3 and
				// maxBlockChangeInitCount 2 give 3 + 3 × 2 = 9 changes and no refills.
				blockChangeCount = maxBlockChangeCount + maxBlockChangeCount * maxBlockChangeInitCount;
				blockChangeInitCount = 0;
				
				Singleton<UIManager>.Instance.setBlockChangeCount(blockChangeCount);
			}
			
			Singleton<SoundManager>.Instance.setBackgroundSoundVolume(1.0f, 1.5f);
			Singleton<BlockController>.Instance.startBlockControl();
			Singleton<ScoreManager>.Instance.startScoreCalculation();
			
			// The first block spawns one gap above the origin, and it also places the floor block.
			createNewBlock(new Vector3(0.0f, gapBetweenBlocks, 0.0f), true);
		}
	}
	
	public void gameOver()
	{
		// After the first call clears GameStarted, repeated calls such as further trigger hits do
		// nothing.
		if (GameStarted == true)
		{
			GameStarted = false;

			if (PlayerPrefs.GetInt("Remove Ads", 0) == 0)
			{
				Singleton<GoogleAds>.Instance.showBannerAd();
				
				// Example: with interstitialAdAppearedCount 3, the interstitial follows plays 3, 6
				// and 9.
				if (gamePlayCount % interstitialAdAppearedCount == 0)
				{
					Singleton<GoogleAds>.Instance.showInterstitialAd(2.0f);
				}
			}

			Singleton<SoundManager>.Instance.setBackgroundSoundVolume(0.3f, 1.5f);
			Singleton<BlockController>.Instance.endBlockControl();
			Singleton<BlockManager>.Instance.offKinematicAll();
			
			// endScoreCalculation returns true only for a new best and leaves the score in place,
			// so CurrentScore below still holds this round's score.
			bool isNewRecord = Singleton<ScoreManager>.Instance.endScoreCalculation();
			
			Singleton<ParticleManager>.Instance.stopBackgroundParticle();
			Singleton<UIManager>.Instance.showResultUI(Singleton<ScoreManager>.Instance.CurrentScore, isNewRecord);
			Singleton<MainCamera>.Instance.zoom(cameraZoomOutTo, cameraZoomOutTime);
		}
	}

	public void gameReset()
	{
		// GameStarted is left false from gameOver, so the next gameStart can begin a fresh round.
		Singleton<MainCamera>.Instance.reset();
		Singleton<BlockManager>.Instance.deactivateAll();
		Singleton<ParticleManager>.Instance.playBackgroundParticle();
		
		animatorBackgroundQuad.Play("Background Color Change", 0, UnityEngine.Random.Range(0.0f, 1.0f));
	}

	public void gamePause()
	{
		GamePaused = true;
		// A time scale of 0 also freezes WaitForSeconds and Time.deltaTime, so camera animations
		// and combo timing pause too.
		Time.timeScale = 0;
	}
	
	public void gameResume()
	{
		GamePaused = false;
		Time.timeScale = 1;
	}

	public void gameExit()
	{
		if (animatorPressBack.GetCurrentAnimatorStateInfo(0).IsName("Press Back Fade In Out"))
		{
			Application.Quit();	
		}
		else
		{
			animatorPressBack.Play("Press Back Fade In Out");
		}
	}

	public void requestNextBlock(float contactPointY)
	{
		// The next block spawns one gap above the reported contact height.
		createNewBlock(new Vector3(0.0f, contactPointY + gapBetweenBlocks, 0.0f), false);
	}

	private void createNewBlock(Vector3 position, bool isFirstBlock)
	{
		// Requests after gameOver are ignored, so late contact reports spawn nothing.
		if (GameStarted)
		{
			if (isFirstBlock)
			{
				Singleton<RandomBlockCreator>.Instance.setFloorBlock();
			}
			
			Singleton<RandomBlockCreator>.Instance.getRandomBlock(position);
			
			Vector3 cameraPosition = Singleton<MainCamera>.Instance.transform.position;
			// Only y follows the block; the camera's x and z stay as they are.
			cameraPosition.y = position.y + cameraMoveUpAdditionalPos;
			
			Singleton<MainCamera>.Instance.move(cameraPosition, cameraMoveUpTime);
			
			// The game-over collider moves to each new spawn position.
			gameOverCollider.position = position;
		}
	}

	public void changeBlock()
	{
		if (GameStarted)
		{
			// A change is refused while a block is being controlled or while the camera is looking
			// down.
			if (Singleton<BlockController>.Instance.BlockIsControlling == false && IsLookDown == false)
			{
				if (blockChangeCount > 0)
				{
					Singleton<RandomBlockCreator>.Instance.changeBlock();
					
					blockChangeCount--;
					Singleton<UIManager>.Instance.setBlockChangeCount(blockChangeCount);
					// The button hides only when neither changes nor refills remain.
					if (blockChangeCount <= 0 && blockChangeInitCount <= 0)
					{
						Singleton<UIManager>.Instance.hideBlockChangeButton();
					}
				}
				else if (blockChangeInitCount > 0)
				{
					// With ads on, a refill goes through the block-reset UI; with ads off it is
					// applied at once. gameStart sets refills to 0 when ads are removed, so the
					// direct branch runs only if the pref changed after the round began.
					if (PlayerPrefs.GetInt("Remove Ads", 0) == 0)
					{
						Singleton<UIManager>.Instance.showBlockResetUI();
					}
					else
					{
						initBlockChangeCount();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Refills the allowance to its maximum and spends one refill.
	/// </summary>
	public void initBlockChangeCount()
	{
		blockChangeCount = maxBlockChangeCount;
		blockChangeInitCount--;
		
		Singleton<UIManager>.Instance.setBlockChangeCount(blockChangeCount);
	}
	
	public void cameraLookDown()
	{
		// Starts only when no look-down is running, the camera is idle and no block is being
		// controlled.
		if (cameraLookDownCoroutine == null &&
		    Singleton<MainCamera>.Instance.IsMoving == false &&
		    Singleton<MainCamera>.Instance.IsRotating == false &&
		    Singleton<MainCamera>.Instance.IsZooming == false &&
		    Singleton<BlockController>.Instance.BlockIsControlling == false)
		{
			cameraLookDownCoroutine = StartCoroutine(_cameraLookDown());
		}
	}
	
	/// <summary>
	/// Holds IsLookDown for cameraLookDownTime plus twice cameraRotationTime; with 2 s and 0.5 s
	/// that is 3 s in all. The return rotation begins cameraLookDownTime after the first one
	/// starts.
	/// </summary>
	private IEnumerator _cameraLookDown()
	{
		IsLookDown = true;
		Singleton<RandomBlockCreator>.Instance.changeCurrentBlockAlphaToZero(cameraRotationTime);
		Singleton<MainCamera>.Instance.rotateAround(cameraRotationCenter.position, cameraRotationCenter.right, cameraRotationAngle, cameraRotationTime);
		
		yield return new WaitForSeconds(cameraLookDownTime);
		Singleton<RandomBlockCreator>.Instance.changeCurrentBlockAlphaToOne(cameraRotationTime);
		Singleton<MainCamera>.Instance.rotateAround(cameraRotationCenter.position, cameraRotationCenter.right, -cameraRotationAngle, cameraRotationTime);
		
		yield return new WaitForSeconds(cameraRotationTime * 2.0f);
		IsLookDown = false;
		
		cameraLookDownCoroutine = null;
	}
}
