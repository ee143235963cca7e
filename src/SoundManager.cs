/*
 * Plays game audio through two AudioSources created in Awake: a non-looping one for effects and a
 * looping one for background music. play maps each Sound value to its serialized clip on the
 * matching source. Because all effects share one source, starting an effect replaces and restarts
 * whatever effect was playing. The mute flag lives in PlayerPrefs: the getter reads it on each
 * access, and the setter mutes or unmutes both sources and saves the flag.
 * setBackgroundSoundVolume fades the music volume over time in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : Singleton<SoundManager> {


	/// <summary>
	/// Twelve stack sounds, each with its own clip; BackgroundMusic alone is routed to the looping
	/// source.
	/// </summary>
	public enum Sound { BlockStack1, BlockStack2, BlockStack3, BlockStack4, BlockStack5, BlockStack6, BlockStack7, BlockStack8, BlockStack9, BlockStack10, BlockStack11, BlockStack12, ButtonClick, BlockChange, BackgroundMusic }

	[ SerializeField ]
	private AudioClip blockStack1;
	[ SerializeField ]
	private AudioClip blockStack2;
	[ SerializeField ]
	private AudioClip blockStack3;
	[ SerializeField ]
	private AudioClip blockStack4;
	[ SerializeField ]
	private AudioClip blockStack5;
	[ SerializeField ]
	private AudioClip blockStack6;
	[ SerializeField ]
	private AudioClip blockStack7;
	[ SerializeField ]
	private AudioClip blockStack8;                                
	[ SerializeField ]
	private AudioClip blockStack9;
	[ SerializeField ]
	private AudioClip blockStack10;
	[ SerializeField ]
	private AudioClip blockStack11;
	[ SerializeField ]
	private AudioClip blockStack12;
	[ SerializeField ]
	private AudioClip buttonClick;        
	[ SerializeField ]
	private AudioClip blockChange;        
	[ SerializeField ]
	private AudioClip backgroundMusic;    

	/// <summary>
	/// Shared by every effect, so only one effect is audible at a time.
	/// </summary>
	private AudioSource effectSound;
	private AudioSource backgroundSound;

	/// <summary>
	/// Stored as an int because PlayerPrefs has no bool; 1 means muted and 0 means unmuted.
	/// </summary>
	private const string PlayerPrefsKeyMute = "PlayerPrefsKeyMute";
	private const int Muted = 1;
	private const int Unmuted = 0;

	protected SoundManager(){
	}

	public void Awake(){

		effectSound = gameObject.AddComponent< AudioSource >();
		effectSound.loop = false;
		effectSound.playOnAwake = false;

		// Both sources must exist before the Mute setter runs, because the setter dereferences
		// them.
		backgroundSound = gameObject.AddComponent< AudioSource >();
		backgroundSound.loop = true;
		backgroundSound.playOnAwake = false;

		// Reads the saved flag and writes it back, which pushes the stored mute state onto the
		// newly created sources and saves it again.
		Mute = Mute;
	}

	/// <summary>
	/// Assigning clip and calling Play restarts the source from the beginning; enum values that
	/// match no case do nothing.
	/// </summary>
	public void play( Sound sound ){

		switch( sound ){

		case Sound.BlockStack1:

			effectSound.clip = blockStack1;
			effectSound.Play();
			break; 

		case Sound.BlockStack2:

			effectSound.clip = blockStack2;
			effectSound.Play();
			break; 

		case Sound.BlockStack3:

			effectSound.clip = blockStack3;
			effectSound.Play();
			break; 

		case Sound.BlockStack4:

			effectSound.clip = blockStack4;
			effectSound.Play();
			break; 

		case Sound.BlockStack5:

			effectSound.clip = blockStack5;
			effectSound.Play();
			break; 

		case Sound.BlockStack6:

			effectSound.clip = blockStack6;
			effectSound.Play();
			break; 

		case Sound.BlockStack7:

			effectSound.clip = blockStack7;
			effectSound.Play();
			break; 

		case Sound.BlockStack8:

			effectSound.clip = blockStack8;
			effectSound.Play();
			break; 

		case Sound.BlockStack9:

			effectSound.clip = blockStack9;
			effectSound.Play();
			break; 

		case Sound.BlockStack10:

			effectSound.clip = blockStack10;
			effectSound.Play();
			break; 

		case Sound.BlockStack11:

			effectSound.clip = blockStack11;
			effectSound.Play();
			break; 

		case Sound.BlockStack12:

			effectSound.clip = blockStack12;
			effectSound.Play();
			break; 

		case Sound.ButtonClick:

			effectSound.clip = buttonClick;
			effectSound.Play();
			break; 

		case Sound.BlockChange:

			effectSound.clip = blockChange;
			effectSound.Play();
			break; 

		case Sound.BackgroundMusic:

			backgroundSound.clip = backgroundMusic;
			backgroundSound.Play();
			break; 
		}

	}

	/// <summary>
	/// Concurrent calls each start their own coroutine, and each coroutine writes the volume every
	/// frame until it finishes.
	/// </summary>
	public void setBackgroundSoundVolume( float toVolume, float time ){

		StartCoroutine( _setBackgroundSoundVolume( toVolume, time ) );
	}

	private IEnumerator _setBackgroundSoundVolume( float toVolume, float time ){

		// Starts from the live volume; for example, fading from 1 to 0.2 over 2 seconds gives 0.6
		// at t = 1.
		float fromVolume = backgroundSound.volume;

		float t = 0f;

		// With time of zero or less the loop is skipped and the volume jumps straight to the
		// target; Mathf.Lerp clamps the final overshooting step.
		while( t < time ){

			t += Time.deltaTime;

			backgroundSound.volume = Mathf.Lerp( fromVolume, toVolume, t / time );

			yield return null;
		}

		backgroundSound.volume = toVolume;

	}

	public bool Mute{ 
	
		get{ 

			// A missing key reads as Unmuted, so a first launch is unmuted; any stored value other
			// than 1 also counts as unmuted.
			return PlayerPrefs.GetInt( PlayerPrefsKeyMute, Unmuted ) == Muted;

		} set{ 

			if( value ){ 

				effectSound.mute = true;
				backgroundSound.mute = true;

				// Save writes PlayerPrefs to disk at once, so the choice persists even if the app
				// ends without a normal quit.
				PlayerPrefs.SetInt( PlayerPrefsKeyMute, Muted );
				PlayerPrefs.Save();

			}else{

				effectSound.mute = false;
				backgroundSound.mute = false;

				PlayerPrefs.SetInt( PlayerPrefsKeyMute, Unmuted );
				PlayerPrefs.Save();
			}
		}
	}

}
