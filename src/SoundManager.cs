/*
 * Maps numeric ids to clips and plays them on three AudioSources: SoundAudioSource for effects,
 * MusicAudioSource for music and jingles, VoiceOverAudioSource for spoken lines. PlaySound and
 * PlayVoiceOverSound pick a clip, and the voice path picks one of several variants at random, with
 * male or female sets chosen by GameConstants.currentPlayer. They then start a coroutine that
 * waits a delay before setting clip, loop and pitch and calling Play. Every effect shares one
 * source, so a newer effect replaces one still playing. Delayed requests start in order of their
 * delays, not their calls. PlayMusic sets clip, loop and volume per id, and the Start/Stop methods
 * store on/off flags in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

	public AudioClip levelSuccessSound;
	public AudioClip levelFailSound;
	public AudioClip buttonClickSound;
	public AudioClip weaponHitSound1;
	public AudioClip weaponHitSound2;
	public AudioClip punchHitSound1;
	public AudioClip punchHitSound2;
	public AudioClip gotHitFemaleSound;
	public AudioClip gotHitSound;
	public AudioClip maleDeathSound;
	public AudioClip femaleDeathSound;
	public AudioClip enemyDeathSound01;
	public AudioClip enemyDeathSound02;
	public AudioClip enemyDeathSound03;
	public AudioClip treasureCollectionSound;
	public AudioClip footStepSound;
	public AudioClip coffinDestroySound;
	public AudioClip coffinStandOpenSound;
	public AudioClip coffinDownOpenSound;
	public AudioClip coinPickSound;
	public AudioClip hammerHitSound;
	public AudioClip healthItemPickSound;
	public AudioClip visibilityPickSound;
	public AudioClip itemsDroppedSound;
	public AudioClip thunderStormSound;
	public AudioClip swordOutSound;
	public AudioClip menuPlayerAppearenceSound;
	public AudioClip loadingSceneSound;
	public AudioClip coinsReducedSound;
	public AudioClip coinsDroppingSound;
	
	public AudioClip PickItem01VO;
	public AudioClip PickItem02VO;
	public AudioClip PickItem03VO;
	public AudioClip PlayerHurt01VO;
	public AudioClip PlayerHurt02VO;
	public AudioClip PlayerHurt03VO;
	public AudioClip PlayerHurt04VO;
	public AudioClip PlayerIdle01VO;
	public AudioClip PlayerIdle02VO;
	public AudioClip PlayerIdle03VO;
	
	public AudioClip PickItemFemale01VO;
	public AudioClip PickItemFemale02VO;
	public AudioClip PickItemFemale03VO;
	public AudioClip PlayerHurtFemale01VO;
	public AudioClip PlayerHurtFemale02VO;
	public AudioClip PlayerHurtFemale03VO;
	public AudioClip PlayerHurtFemale04VO;
	public AudioClip PlayerIdleFemale01VO;
	public AudioClip PlayerIdleFemale02VO;
	public AudioClip PlayerIdleFemale03VO;
	
	public AudioClip Merchant01VO;
	public AudioClip Merchant02VO;
	public AudioClip Merchant03VO;
	public AudioClip Merchant04VO;
	public AudioClip Merchant05VO;
	
	public AudioClip Enemy01AttackVO;
	public AudioClip Enemy02AttackVO;
	public AudioClip Enemy03AttackVO;
	public AudioClip Enemy04AttackVO;
	
	public AudioClip menuMusic;
	public AudioClip gamePlayMusic;
	public AudioClip otherMenuMusic;
	
	public AudioSource SoundAudioSource;
	public AudioSource MusicAudioSource;
	public AudioSource VoiceOverAudioSource;

	// Ids HUD plays by name: click (also the merchant's voice line), purchase, game music, menu music, level complete, level failed.
	public int buttonSoundClip = 0, selectionSoundClip = 32, bkg1 = 1, bkg3 = 2, mLevelComplete = 4, mLevelFailed = 3;

	/// <summary>
	/// Together with mSoundCurrentID, holds the last two ids passed to PlaySound, including ids
	/// that match no case.
	/// </summary>
	public int  mSoundPreviousID;
	public int  mSoundCurrentID;
	
	bool isVoiceOverPlaying = false;
	
	bool isTimeStopped;
	bool isTimeStarted;

	// Use this for initialization
	void Start () {
		
		// Keeps this object and its AudioSources alive across scene loads, so music started in one
		// scene keeps playing in the next.
		DontDestroyOnLoad(gameObject);
		// Only assigns the clip. A StartMusic call before any PlayMusic will therefore play the
		// menu track.
		MusicAudioSource.clip = menuMusic;
		
	}

	
	public void PlaySound(int pSoundID)
	{
		// Shift the ids before the switch, so they update even for an id that plays nothing.
		mSoundPreviousID =mSoundCurrentID;
		mSoundCurrentID = pSoundID;
		
		// Reset on every call, so the 0.4 set for footsteps does not carry over to the next
		// effect. The source changes at once, so a sound still playing gets louder before the
		// delayed new clip starts.
		SoundAudioSource.volume =1f;
		
		// Ids outside 0–33 fall through with no sound, but the id history and volume reset above
		// still apply.
		switch(pSoundID)
		{
			case 0:
				isTimeStarted=true;
				StartCoroutine(PlaySoundWithDelay(buttonClickSound, 0, false,1));
				break;
			case 1:
				// Mutes the music so the result jingle is heard alone. Only PlayMusic clears the
				// mute, since each of its cases sets mute to false.
				MusicAudioSource.mute =true;
				StartCoroutine(PlaySoundWithDelay(levelSuccessSound, 0,false,1));
				break;
			case 2:
				MusicAudioSource.mute =true;
				StartCoroutine(PlaySoundWithDelay(levelFailSound, 0,false,1));
				break;
			case 3:
				StartCoroutine(PlaySoundWithDelay(weaponHitSound1, 0.2f,false,1));
				break;
			case 4:
				StartCoroutine(PlaySoundWithDelay(weaponHitSound2, 0.2f,false,1));
				break;
			case 5:
				StartCoroutine(PlaySoundWithDelay(punchHitSound1, 0.2f,false,1));
				break;
			case 6:
				StartCoroutine(PlaySoundWithDelay(punchHitSound2, 0.2f,false,1));
				break;
			case 7:	
				StartCoroutine(PlaySoundWithDelay(gotHitFemaleSound, 0.01f,false,1));
				break;
			case 8:
				StartCoroutine(PlaySoundWithDelay(gotHitSound, 0.01f,false,1));
				break;
			case 9:
				StartCoroutine(PlaySoundWithDelay(maleDeathSound, 0.01f,false,1));
				break;
			case 10:
				StartCoroutine(PlaySoundWithDelay(femaleDeathSound, 0.01f,false,1));
				break;
			case 11:
				StartCoroutine(PlaySoundWithDelay(enemyDeathSound01, 0.2f,false,1));
				break;
			case 12:
				StartCoroutine(PlaySoundWithDelay(enemyDeathSound02, 0.2f,false,1));
				break;
			case 13:
				StartCoroutine(PlaySoundWithDelay(enemyDeathSound03, 0.2f,false,1));
				break;
			case 14:
				StartCoroutine(PlaySoundWithDelay(enemyDeathSound03, 0.2f,false,1));
				break;
			case 15:
				StartCoroutine(PlaySoundWithDelay(treasureCollectionSound, 0.2f,false,1));
				break;
			case 16:
				
				// The 0.4 volume and the 0.4 passed as pitch both apply. The loop flag keeps the
				// steps repeating until another effect takes the source or id 27 stops it.
				SoundAudioSource.volume=0.4f;
				StartCoroutine(PlaySoundWithDelay(footStepSound, 0.2f,true,0.4f));
				break;
			case 17:
				StartCoroutine(PlaySoundWithDelay(coffinDestroySound, 0.2f,false,1));
				break;
			case 18:
				StartCoroutine(PlaySoundWithDelay(coffinStandOpenSound, 0.2f,false,1));
				break;
			case 19:
				StartCoroutine(PlaySoundWithDelay(coffinDownOpenSound, 0.2f,false,1));
				break;
			case 20:
				StartCoroutine(PlaySoundWithDelay(coinPickSound, 0.2f,false,1));
				break;
			case 21:
				StartCoroutine(PlaySoundWithDelay(hammerHitSound, 0.01f,false,1));
				break;
			case 22:
				StartCoroutine(PlaySoundWithDelay(healthItemPickSound, 0.1f,false,1));
				break;
			case 23:
				StartCoroutine(PlaySoundWithDelay(visibilityPickSound, 0.2f,false,1));
				break;
			case 24:
				StartCoroutine(PlaySoundWithDelay(itemsDroppedSound, 0.2f,false,1));
				break;
			case 25:
				StartCoroutine(PlaySoundWithDelay(thunderStormSound, 0.2f,false,1));
				break;
			case 26:
				StartCoroutine(PlaySoundWithDelay(menuPlayerAppearenceSound,0,false,1));
				break;
			case 27:
				// Stops only what is playing now. A coroutine started just before still waits out
				// its delay and then plays.
				SoundAudioSource.Stop();
				break;			
			case 28:
				// Sets volume and pitch without playing anything. The next PlaySound call resets
				// volume to 1, and its coroutine overwrites the pitch, so this lasts only until
				// then.
				SoundAudioSource.volume =0.7f;
				SoundAudioSource.pitch=1.0f;
				break;			
			
			case 29:
				StartCoroutine(PlaySoundWithDelay(swordOutSound,0,false,1));
				break;
			
			case 30:
				// Slows whatever clip is on the effects source now. The next PlaySoundWithDelay
				// sets pitch again.
				SoundAudioSource.pitch=0.5f;
				break;
			case 31:
				StartCoroutine(PlaySoundWithDelay(loadingSceneSound,0,false,1));
				break;
			case 32:
				StartCoroutine(PlaySoundWithDelay(coinsReducedSound,0,false,1));
				break;
			case 33:
				StartCoroutine(PlaySoundWithDelay(coinsDroppingSound,0,false,1));
				break;
		}
	}
	/// <summary>
	/// Ids 0–2 loop a music track at volumes 0.7, 0.5 and 1. Ids 3 and 4 play the fail and success
	/// clips once on the music source. Play restarts from the beginning even if that clip is
	/// already playing, and other ids are ignored.
	/// </summary>
	public void PlayMusic(int pMusicID)
	{
		switch(pMusicID)
		{
			case 0:			
				MusicAudioSource.mute =false;
				MusicAudioSource.clip = menuMusic;
				MusicAudioSource.loop =true;
				MusicAudioSource.volume =0.7f;
				MusicAudioSource.Play();
				break;
			case 1:
				MusicAudioSource.mute =false;
				MusicAudioSource.clip = gamePlayMusic;
				MusicAudioSource.loop =true;
				MusicAudioSource.volume =0.5f;
				MusicAudioSource.Play();
				break;
			case 2:
				
				MusicAudioSource.mute =false;
				MusicAudioSource.clip = otherMenuMusic;
				MusicAudioSource.loop =true;
				MusicAudioSource.volume =1f;
				MusicAudioSource.Play();
				break;
			case 3:
				MusicAudioSource.mute =false;
				MusicAudioSource.clip = levelFailSound;
				MusicAudioSource.loop =false;
				MusicAudioSource.volume =0.7f;
				MusicAudioSource.Play();
				break;
			case 4:
				MusicAudioSource.mute =false;
				MusicAudioSource.clip = levelSuccessSound;
				MusicAudioSource.loop =false;
				MusicAudioSource.volume =0.7f;
				MusicAudioSource.Play();
				break;
		}
	}
	
	
	/// <summary>
	/// Stops the music, stores 1 (off) and saves at once so the setting survives a quit. StartMusic
	/// writes 0 for on.
	/// </summary>
	public void StopMusic()
	{
		MusicAudioSource.Stop();
		PlayerPrefs.SetInt("MusicStatus",1);
		
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Records 1 under SoundStatus and saves. Unlike StopMusic, it changes no AudioSource.
	/// </summary>
	public void StopSound()
	{
		PlayerPrefs.SetInt("SoundStatus",1);
		
		PlayerPrefs.Save ();
	}
	public void StartMusic()
	{
		// Replays whatever clip is on the source with its current loop flag. After PlayMusic(3) or
		// PlayMusic(4), this plays the jingle once more, not a looping track.
		MusicAudioSource.Play();
		PlayerPrefs.SetInt("MusicStatus",0);
		
		PlayerPrefs.Save ();
	}
	public void StartSound()
	{
		PlayerPrefs.SetInt("SoundStatus",0);
		
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Runs per request and changes the shared effects source only after the wait. Several pending
	/// coroutines each overwrite clip, loop and pitch in turn.
	/// </summary>
	IEnumerator PlaySoundWithDelay(AudioClip pSound, float pDelay,bool pLooped,float pPitch){
		
		
		
		// WaitForSeconds counts scaled time, so the sound is held back while Time.timeScale is 0.
		yield return new WaitForSeconds (pDelay);
		

		SoundAudioSource.clip = pSound;
		SoundAudioSource.loop =pLooped;
		SoundAudioSource.pitch =pPitch;
		SoundAudioSource.Play();
	}
	
	
	/// <summary>
	/// Id 0 picks a random merchant line, and ids 1–3 pick random idle, hurt or pick-up lines for
	/// the current player. Ids 4–7 play one fixed enemy attack line each, and other ids do nothing.
	/// </summary>
	public void PlayVoiceOverSound(int pSoundID)
	{
		switch(pSoundID)
		{
			case 0:
				// Random.Range with ints excludes 10000, so values run 0–9999. Since 10000 divides
				// by 5 and 4, those picks are even. With %3, remainder 0 gets 3334 values and 1
				// and 2 get 3333 each.
				switch(Random.Range(0,10000)%5)
				{
					case 0:
						StartCoroutine(PlayVoiceOverSoundWithDelay(Merchant01VO, 0,false,1));
						break;
					case 1:
						StartCoroutine(PlayVoiceOverSoundWithDelay(Merchant02VO, 0,false,1));
						break;
					case 2:
						StartCoroutine(PlayVoiceOverSoundWithDelay(Merchant03VO, 0,false,1));
						break;
					case 3:
						StartCoroutine(PlayVoiceOverSoundWithDelay(Merchant04VO, 0,false,1));
						break;
					case 4:
						StartCoroutine(PlayVoiceOverSoundWithDelay(Merchant05VO, 0,false,1));
						break;
				}
				break;
				
			case 1:
				// Only currentPlayer 0 uses the male set; any other value uses the female clips.
				if(GameConstants.currentPlayer==0)
				{
				switch(Random.Range(0,10000)%3)
					{
						
					case 0:
							// Idle lines wait 0.3 s, while hurt and pick-up lines start without a
							// delay.
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerIdle01VO, 0.3f,false,1));
							break;
					case 1:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerIdle02VO, 0.3f,false,1));
							break;
					case 2:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerIdle03VO, 0.3f,false,1));
							break;
					}
				}
				else
				{
					switch(Random.Range(0,10000)%3)
					{
						
					case 0:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerIdleFemale01VO, 0.3f,false,1));
							break;
					case 1:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerIdleFemale02VO, 0.3f,false,1));
							break;
					case 2:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerIdleFemale03VO, 0.3f,false,1));
							break;
					}
				}
				break;
				
			case 2:
				if(GameConstants.currentPlayer==0)
				{
					switch(Random.Range(0,10000)%4)
					{
						
					case 0:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurt01VO, 0,false,1));
							break;
					case 1:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurt02VO, 0,false,1));
							break;
					case 2:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurt03VO, 0,false,1));
							break;
						case 3:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurt04VO, 0,false,1));
							break;
					}
				}
				else
				{
					switch(Random.Range(0,10000)%4)
					{
						
					case 0:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurtFemale01VO, 0,false,1));
							break;
					case 1:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurtFemale02VO, 0,false,1));
							break;
					case 2:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurtFemale03VO, 0,false,1));
							break;
						case 3:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PlayerHurtFemale04VO, 0,false,1));
							break;
					}
				}
				break;
				
			case 3:
				if(GameConstants.currentPlayer==0)
				{
					switch(Random.Range(0,10000)%3)
					{
						
					case 0:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PickItem01VO, 0f,false,1));
							break;
					case 1:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PickItem02VO, 0f,false,1));
							break;
					case 2:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PickItem03VO, 0f,false,1));
							break;
					}
				}
				else
				{
					switch(Random.Range(0,10000)%3)
					{
						
					case 0:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PickItemFemale01VO, 0f,false,1));
							break;
					case 1:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PickItemFemale02VO, 0f,false,1));
							break;
					case 2:
							StartCoroutine(PlayVoiceOverSoundWithDelay(PickItemFemale03VO, 0f,false,1));
							break;
					}
				}
				break;	
			case 4:
				StartCoroutine(PlayVoiceOverSoundWithDelay(Enemy01AttackVO, 0f,false,1));
				break;	
			case 5:
				StartCoroutine(PlayVoiceOverSoundWithDelay(Enemy02AttackVO, 0f,false,1));
				break;	
			case 6:
				StartCoroutine(PlayVoiceOverSoundWithDelay(Enemy03AttackVO, 0f,false,1));
				break;	
			case 7:
				StartCoroutine(PlayVoiceOverSoundWithDelay(Enemy04AttackVO, 0f,false,1));
				break;	
		}
	}
		
	/// <summary>
	/// Mirrors PlaySoundWithDelay on the voice source, then waits out the clip before clearing
	/// isVoiceOverPlaying.
	/// </summary>
	IEnumerator PlayVoiceOverSoundWithDelay(AudioClip pSound, float pDelay,bool pLooped,float pPitch){
		
		
		
		yield return new WaitForSeconds (pDelay);		
		
		VoiceOverAudioSource.clip = pSound;
		VoiceOverAudioSource.loop	=pLooped;
		VoiceOverAudioSource.pitch	=pPitch;
		VoiceOverAudioSource.Play();
		
		// Waits the clip's length in scaled seconds. Callers always pass pitch 1, so this matches
		// the playback time. A newer voice line can take the source sooner, but this coroutine
		// still clears the flag when its own wait ends.
		yield return new WaitForSeconds (pSound.length);
		isVoiceOverPlaying=false;
		
		
	}
	
		
}
