/*
 * Drives the game's screens by setting "Fade In" bools and playing named states on several
 * Animators, and routes button callbacks to GameManager, SoundManager, GPGS, Purchaser and
 * UnityAds. Start shows the start and menu screens; the start button swaps them for the play
 * screen and starts the game. The restart coroutine fades out the result and menu screens, plays a
 * reset transition, waits one second, then restores the start screen and resets the game. The
 * block-reset dialog pauses the game: No resumes it, and Yes shows a Unity ad whose callback
 * resumes the game and resets the block change count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;

public class UIManager : Singleton<UIManager> {

	[ SerializeField ]
	private Animator animatorStartUI;
	[ SerializeField ]
	private Animator animatorPlayUI;
	[ SerializeField ]
	private Animator animatorComboUI;
	[ SerializeField ]
	private Animator animatorExplanationUI;
	[ SerializeField ]
	private Animator animatorResultUI;
	[ SerializeField ]
	private Animator animatorMenuUI;
	[ SerializeField ]
	private Animator animatorResetUI;
	[ SerializeField ]
	private Animator animatorBlockResetUI;

	[ SerializeField ]
	private Text blockCountText;
	[ SerializeField ]
	private Text blockCountIncrementText;
	[ SerializeField ]
	private Text comboCountText;
	[ SerializeField ]
	private Text resultBlockCountText;
	[ SerializeField ]
	private Text newRecordText;
	[ SerializeField ]
	private Text blockChangeText;

	[ SerializeField ]
	private GameObject blockChangeButton;
	[ SerializeField ]
	private GameObject removeAdsButton;

	protected UIManager(){
	}

	public void Start(){

		animatorStartUI.SetBool( "Fade In", true );
		animatorMenuUI.SetBool( "Fade In", true );
	}
		
	public void showExplanationUI(){

		animatorExplanationUI.SetBool( "Fade In", true );
		GameManager.Instance.gamePause ();
	}

	/// <summary>
	/// Hides the play screen, fills in the score, shows the new-record text and particle only when
	/// the flag is set, then fades in the result screen.
	/// </summary>
	public void showResultUI( int resultScore, bool showNewRecordText ){

		animatorPlayUI.SetBool( "Fade In", false );

		resultBlockCountText.text = resultScore.ToString();

		if( showNewRecordText ){

			newRecordText.enabled = true;
			ParticleManager.Instance.playNewRecordParticle();

		}else{

			newRecordText.enabled = false;
		}

		animatorResultUI.SetBool( "Fade In", true );
	}

	/// <summary>
	/// Pauses before showing the dialog; both its buttons later resume the game.
	/// </summary>
	public void showBlockResetUI(){

		GameManager.Instance.gamePause();
		animatorBlockResetUI.SetBool( "Fade In", true );
	}

	public void showBlockChangeButton(){

		blockChangeButton.SetActive( true );
	}

	public void hideBlockChangeButton(){

		blockChangeButton.SetActive( false );
	}

	/// <summary>
	/// Writes 0 under "Remove Ads" while the button is visible, and hideRemoveAdsButton writes 1,
	/// so the saved value tracks the button's visibility.
	/// </summary>
	public void showRemoveAdsButton(){

		removeAdsButton.SetActive( true );
		PlayerPrefs.SetInt( "Remove Ads", 0 );
		PlayerPrefs.Save();
	}

	public void hideRemoveAdsButton(){

		removeAdsButton.SetActive( false );
		PlayerPrefs.SetInt( "Remove Ads", 1 );
		PlayerPrefs.Save();
	}
		
	public void setScore( int score ){

		blockCountText.text = score.ToString ();
	}

	/// <summary>
	/// Playing layer 1 at normalized time 0 restarts the increment animation on every call, even if
	/// it is already playing.
	/// </summary>
	public void setBlockCountIncrement( int increment ){

		blockCountIncrementText.text = "+" + increment.ToString();

		animatorPlayUI.Play ( "Play UI Block Count Increment Text Fade In Out", 1, 0f);
	}

	/// <summary>
	/// Restarts the combo pop on layer 0 each time the combo count changes.
	/// </summary>
	public void setCombo( int combo ){

		comboCountText.text = combo.ToString ();

		animatorComboUI.Play ( "Combo UI Fade In Out", 0, 0f );
	}

	public void setBlockChangeCount( int count ){

		blockChangeText.text = count.ToString();
	}

	public void callbackStartButton(){

		animatorStartUI.SetBool( "Fade In", false );  
		animatorMenuUI.SetBool( "Fade In", false );
		animatorPlayUI.SetBool( "Fade In", true );
		// Re-enables the block change button on each new game.
		showBlockChangeButton();

		GameManager.Instance.gameStart ();
	}

	public void callbackRestartButton(){

		StartCoroutine ( goToStartUI () );
	}

	/// <summary>
	/// The start screen and gameReset wait one second after the reset animation begins.
	/// </summary>
	private IEnumerator goToStartUI(){

		animatorResultUI.SetBool( "Fade In", false );
		animatorMenuUI.SetBool( "Fade In", false );

		animatorResetUI.Play( "Reset UI Fade In Out" );
		yield return new WaitForSeconds( 1.0f );

		animatorStartUI.SetBool( "Fade In", true );  
		animatorMenuUI.SetBool( "Fade In", true );

		GameManager.Instance.gameReset();
	}

	public void callbackBlockChangeButton(){

		GameManager.Instance.changeBlock ();
	}

	/// <summary>
	/// Resumes the game and closes the block-reset dialog without resetting the change count.
	/// </summary>
	public void callbackBlockResetNoButton(){

		GameManager.Instance.gameResume ();
		animatorBlockResetUI.SetBool( "Fade In", false );
	}

	public void callbackBlockResetYesButton(){

		// resultCallback runs for every ShowResult, because it never reads showResult; finished,
		// skipped and failed ads all reset the change count.
		UnityAds.ShowAd( resultCallback );
	}

	private void resultCallback( ShowResult showResult ){

		GameManager.Instance.gameResume ();
		animatorBlockResetUI.SetBool( "Fade In", false );
		GameManager.Instance.initBlockChangeCount();
	}

	public void callbackRemoveAdsButton(){

		Purchaser.Instance.BuyRemoveAds();
	}

	/// <summary>
	/// Opens the store page and unlocks the review achievement on every press.
	/// </summary>
	public void callbackEvaluationButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );

		Application.OpenURL( "https://play.google.com/store/apps/details?id=com.SelneLor.RandomSomaStack" );

		GPGS.Instance.unlockAchievement( GPGSIDs.achievement_review );
	}

	public void callbackLeaderboardButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );

		GPGS.Instance.showLeaderboardUI( GPGSIDs.leaderboard_ranking );
	}

	public void callbackAchievementButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );

		GPGS.Instance.showAchievementsUI();
	}

	/// <summary>
	/// The click plays before the mute toggle, so it is heard when turning sound off and silent
	/// when turning sound on. The on and off animations play on menu layer 1 from their start.
	/// </summary>
	public void callbackSoundButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );

		if( SoundManager.Instance.Mute ){

			SoundManager.Instance.Mute = false;

			animatorMenuUI.Play( "Menu UI Sound On Fade In Out", 1, 0f );

		}else{

			SoundManager.Instance.Mute = true;

			animatorMenuUI.Play( "Menu UI Sound Off Fade In Out", 1, 0f );
		}
	}
		
	public void callbackExitButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );
		GameManager.Instance.gameExit();
	}

	/// <summary>
	/// Does the same as showExplanationUI plus a click sound.
	/// </summary>
	public void callbackExplanationButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );
		animatorExplanationUI.SetBool( "Fade In", true );
		GameManager.Instance.gamePause ();
	}

	/// <summary>
	/// Hides the explanation screen and resumes the game paused when it opened.
	/// </summary>
	public void callbackExplanationReturnButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );
		animatorExplanationUI.SetBool( "Fade In", false );
		GameManager.Instance.gameResume ();
	}

	/// <summary>
	/// Plays a click sound and passes the camera request to GameManager.cameraLookDown.
	/// </summary>
	public void callbackCameraButton(){

		SoundManager.Instance.play( SoundManager.Sound.ButtonClick );
		GameManager.Instance.cameraLookDown ();
	}
}
