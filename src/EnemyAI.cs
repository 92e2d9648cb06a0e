/*
 * Drives one enemy on a NavMeshAgent. Awake reads the sound manager, blood emitter, player and
 * animation, then sets speeds and delays by enemyType. An enemy with waypoints starts patrolling
 * or chasing at once; one without them plays a break or rise clip and starts after 2 s.
 * FixedUpdate calls Patrol each physics tick to move the agent and open attacks, while
 * StartAttackingOnPlayer restarts itself after every attack delay. GotHit lowers enemyHealth, and
 * at zero the death chain GiveCoinsGems, then showExtraItems, then DisappearEnemyBody runs. The
 * flags isAlwaysTracking, isStartTracking, isGotHitted and isDied are shared by all these paths
 * and gate each attack.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : MonoBehaviour 
{
	/// <summary>
	/// When true, showExtraItems clones every entry of mExtraIteams after death; otherwise the
	/// array is ignored.
	/// </summary>
	public bool isExtraItemsExist;
	public Transform[] mExtraIteams;

	/// <summary>
	/// These are the counts of coin and gem clones GiveCoinsGems spawns on death; zero or a
	/// negative value spawns none.
	/// </summary>
	public int coinsHold;
	public int gemsHold;
	public Transform coin;
	public Transform gem;

	//if enemyType = 0 = mummy, 1 = witch, 2 = creature 
	public int enemyType; 

	/// <summary>
	/// If this array is empty or its first entry is null, Awake replaces it with a one-element
	/// array that holds the enemy's own transform.
	/// </summary>
	public Transform[] patrolWayPoints;
	private Transform mPlayer;
	private Transform mKillingCash;

	private NavMeshAgent nav;
	private Animation mAnimation;

	/// <summary>
	/// Patrol advances this index modulo patrolWayPoints.Length, so it always stays a valid index.
	/// </summary>
	private int wayPointIndex;
	/// <summary>
	/// This is the point goBackToInitialPosition sends the agent to after the player dies.
	/// </summary>
	private Vector3 initialPosition;

	// set true if enemy willl chase player all the time
	public bool isAlwaysTracking; 

	public int enemyHealth;

	//if enemy is in standing position in coffin then set true
	public bool isInStandingCoffin;
	/// <summary>
	/// This is true while the agent still has distance to cover and cleared on arrival; the
	/// contact-damage and standing-attack checks require it to be false.
	/// </summary>
	private bool isStartTracking;
	private bool isBackOnPosition;
	public bool isDied;

	// fast speed while running and tracking the player
	protected float fastSpeed; 
	/// <summary>
	/// This accumulates Time.deltaTime while a non-tracking enemy stands at a waypoint; once it
	/// exceeds atTargetWaitTime (1 s) it resets and the next waypoint is chosen.
	/// </summary>
	private float waitAtTargetTimer;
	protected bool isPlayerDied;
	
	/// <summary>
	/// These are assigned per enemyType by setEnemyAttackingDelayTime and setEnemyGotHitDelayTime,
	/// and stay unassigned for any other type.
	/// </summary>
	private WaitForSeconds mAttackingDelay;
	private WaitForSeconds mGotHitDelay;
	private WaitForSeconds mBloodParticalDelay;
	
	// two objects need to be fitched if enemy (creature type enemy)
	public Transform mGreenBallPosition;
	public Transform mGreenBallTrf;
	private WaitForSeconds mLightGlowDelay = new WaitForSeconds(0.001f);
	private WaitForSeconds mLightIntensityGlowDelay = new WaitForSeconds(0.25f);
	
	//witch head hit transform reference
	public Transform mEnemyHead;
	
	private WaitForSeconds mGreenBallDelay = new WaitForSeconds(0.7f);
	/// <summary>
	/// This lets Patrol open only one attack per arrival; it is cleared again when a tracking leg
	/// ends.
	/// </summary>
	private bool mStartAttackingFirstTime;
	private Vector3 mInitialPosition;
	/// <summary>
	/// This is set by GotHit and cleared by StopGotHitting; while it is set, further hits are
	/// ignored and no attack starts.
	/// </summary>
	private bool isGotHitted;
	
	private EllipsoidParticleEmitter _blood;
	/// <summary>
	/// This records that a pause halted the agent, so FixedUpdate resumes it once, on the first
	/// unpaused tick.
	/// </summary>
	private bool isNavStopped;
	public Transform endingParticals;
	private SoundManager mSoundManager;
	
	/// <summary>
	/// This counts attack-coroutine rounds after death; past 3 it replays the death sequence and
	/// then drops to -100, so 104 more rounds would be needed before it could fire again.
	/// </summary>
	private int timeCounter;

	#region Animations

	/// <summary>
	/// These clip names are editable per prefab; the walk clip defaults to the same clip as the run
	/// clip.
	/// </summary>
	public string mIdleAnimationName = "Mook_Idle";
	public string mRunAnimationName = "Mook_Run";
	public string mWalkAnimationName = "Mook_Run";
	public string mAttackAnimationName = "Mook_Attack";
	public string mDeath01AnimationName = "Mook_Death_1";
	public string mDeath02AnimationName = "Mook_Death_2";
	public string mBreakAnimationName = "Break";
	public string mRiseAnimationName = "Rise";
	public string mPlayerGotHitAnimationName = "Player_GotHit";	
	
	#endregion

	/// <summary>
	/// setPatrollingSpeed overwrites patrolSpeed for enemyType values 0 to 3; atTargetWaitTime is
	/// the 1 s pause at each waypoint.
	/// </summary>
	private float patrolSpeed = 2f, atTargetWaitTime = 1f;
	public int enemyDisappearCounter = 3;
	public int mHittingPower = 10;
	protected float hittingDelayTime = 5f;
	
	private int currentHealth = 10;
	private int currentWeaponHit = 10;
	protected float maxHealth = 10f;
	
	/// <summary>
	/// While this is false, FixedUpdate skips Patrol entirely, so the enemy stands still until
	/// ShowEnemyActions or GotHit sets it.
	/// </summary>
	private bool isEnemyMoveInStart = true;

	/// <summary>
	/// Speeds and hit delays are set before anything reads them; child 1 must carry the blood
	/// emitter and child 0 the Animation.
	/// </summary>
	private void Awake()
	{
		mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		_blood = transform.GetChild(1).GetComponent<EllipsoidParticleEmitter>();
		mPlayer = GameObject.FindGameObjectWithTag("Player").transform;

		setPatrollingSpeed();
		setEnemyGotHitDelayTime();

		initialPosition = transform.position;
		nav = GetComponent<NavMeshAgent>();
		mAnimation = transform.GetChild(0).GetComponent<Animation>();
		
		// A waypoint-less enemy targets its own transform, plays break or rise depending on
		// isInStandingCoffin, and hands off to ShowEnemyActions instead of starting the attack
		// loop here.
		if(patrolWayPoints.Length <= 0 || patrolWayPoints[0] == null)
		{
			mInitialPosition = transform.position;
			
			patrolWayPoints = new Transform[1];
			patrolWayPoints[0] = transform;
			
			if(isInStandingCoffin)
				mAnimation.CrossFade(mBreakAnimationName);
			else
				mAnimation.CrossFade(mRiseAnimationName);

			isEnemyMoveInStart = false;

			StartCoroutine(ShowEnemyActions());
			return;
		}
		
		nav.speed = patrolSpeed;

		if(isAlwaysTracking)
		{
			nav.destination = mPlayer.localPosition;
		}
		else
		{
			InitAgent();
		}
		// The attack delay must be set before StartAttackingOnPlayer yields on it.
		setEnemyAttackingDelayTime();
		StartCoroutine(StartAttackingOnPlayer());
	}
	
	/// <summary>
	/// Contact damage lands only while the attack clip is playing, the enemy is a tracker between
	/// legs (isStartTracking false), and the player is alive and visible.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if(isDied)
			return;

		if(other.tag == "Player" && !isDied && isAlwaysTracking && !isStartTracking && !isPlayerDied
					&& mAnimation.IsPlaying(mAttackAnimationName) && !GameConstants.isPlayerUseInvisiblePower)
		{
			other.GetComponent<PlayerController>().GotHitting(mHittingPower);

			// Enemy type 3 adds a sound and a camera shake to its contact hit.
			if(enemyType == 3)
			{
				mSoundManager.PlaySound(21);
				Camera.main.GetComponent<ShakeCamera>().DoShake();
			}
		}
	}

	/// <summary>
	/// The 2 s wait lets the break or rise clip play before movement and the attack loop begin.
	/// </summary>
	private IEnumerator ShowEnemyActions()
	{
		yield return new WaitForSeconds(2f);

		patrolWayPoints[0] = transform;
		
		nav.speed = patrolSpeed;
		
		if(isAlwaysTracking)
		{
			nav.destination = mPlayer.localPosition;

			isEnemyMoveInStart = true;
		}
		else
		{
			mAnimation.CrossFade(mIdleAnimationName);

			isEnemyMoveInStart = false;
		}
		setEnemyAttackingDelayTime();
		StartCoroutine(StartAttackingOnPlayer());
	}
	
	/// <summary>
	/// This does nothing for dead enemies or ones not yet allowed to move.
	/// </summary>
	private void FixedUpdate()
	{
		if(isDied || !isEnemyMoveInStart)
			return;
		
		// While paused the agent is halted once, and it is resumed on the first unpaused tick.
		if(GameConstants.currentGameState == GameConstants.Level_Paused)
		{
			if(!mAnimation.IsPlaying(mIdleAnimationName))
			{
				mAnimation.CrossFade(mIdleAnimationName);
				
				nav.Stop();
				
				isNavStopped = true;
			}
			return;
		}
		
		if(isNavStopped)
		{
			isNavStopped = false;
			nav.Resume();
		}
		
		Patrol();
	}
	
	/// <summary>
	/// Patrol splits on remainingDistance: while the agent is still moving it picks the speed and
	/// clip, and on arrival it either waits and advances the waypoint or, for a tracker, attacks or
	/// follows the player.
	/// </summary>
	private void Patrol()
	{
		// Once the player dies, tracking is dropped, so every attack condition that needs
		// isAlwaysTracking stays false.
		if(isPlayerDied)
		{
			isAlwaysTracking = false;
			isStartTracking = true;
		}
		
		if(nav.remainingDistance > nav.stoppingDistance)
		{
			if(isAlwaysTracking)
			{
				nav.destination = mPlayer.localPosition;
				
				isStartTracking = true;

				if(isAlwaysTracking)
				{
					nav.speed = fastSpeed;
					mAnimation.CrossFade(mRunAnimationName);
				}
				else if(patrolWayPoints.Length > 1 && patrolWayPoints[0] != null)
				{
					nav.speed = patrolSpeed;
					mAnimation.CrossFade(mWalkAnimationName);
				}
			}
			else if(patrolWayPoints.Length > 1 && patrolWayPoints[0] != null && !isStartTracking)
			{
				isStartTracking = true;

				nav.speed = patrolSpeed;
				mAnimation.CrossFade(mWalkAnimationName);
			}
			else
			{
				isStartTracking = false;
			}
			
		    return;
		}
		else
		{
			// On arrival the leg ends, and the one-shot attack from Patrol is rearmed.
			if(isStartTracking)
			{
				isStartTracking = false;
	
				mStartAttackingFirstTime = false;
			}
	
			if(mAnimation.IsPlaying(mWalkAnimationName) || mAnimation.IsPlaying(mRunAnimationName))
			{
				if(!mAnimation.IsPlaying(mAttackAnimationName) && !isStartTracking)
				{
					mAnimation.CrossFade(mIdleAnimationName);
				}
			}
		}

	    if(!isAlwaysTracking)
	    {
		    waitAtTargetTimer += Time.deltaTime;
		    
		    if(waitAtTargetTimer > atTargetWaitTime)
		    {
		      waitAtTargetTimer = 0;
		      
		      // The index is pre-incremented and then wrapped. With three waypoints, index 2
		      // becomes 3 % 3 = 0; with the single self waypoint it stays 0.
		      wayPointIndex = ++wayPointIndex % patrolWayPoints.Length;
		      SetNextTarget();
		    }
	    }
	    else
	    {
			// During player invisibility a tracker neither attacks nor follows.
			if(GameConstants.isPlayerUseInvisiblePower)
				return;

		    // At most one attack starts per arrival, because mStartAttackingFirstTime stays true
		    // until the next leg ends.
		    if(!isDied && isAlwaysTracking && !isStartTracking && !isPlayerDied && !isGotHitted
				&& !mAnimation.IsPlaying(mAttackAnimationName) && !mStartAttackingFirstTime && !GameConstants.isPlayerUseInvisiblePower)
		    {
				mStartAttackingFirstTime = true;

		        mAnimation.CrossFade(mAttackAnimationName);

				if(enemyType == 0)
					mSoundManager.PlayVoiceOverSound(4);
				else if(enemyType == 1)
				mSoundManager.PlayVoiceOverSound(5);
				else if(enemyType == 2)
					mSoundManager.PlayVoiceOverSound(6);
				else if(enemyType == 3)
					mSoundManager.PlayVoiceOverSound(7);

		        // The witch's ball is created with the delay flag, so FireGreenBall waits 0.7 s
		        // before flying toward the player.
		        if(enemyType == 1)
		        {
					GameObject magicBall = Instantiate(mGreenBallTrf.gameObject, mGreenBallPosition.position, Quaternion.identity);
					magicBall.GetComponent<FireGreenBall>().ShowMagicBall(mPlayer, true);
				}
		    }
			else
			{
				// When no attack opens, the tracker keeps facing the player and re-targets it
				// every tick.
				transform.LookAt(mPlayer);
	    		nav.destination = mPlayer.localPosition;
			}
	    }
	}
	
	private void SetNextTarget()
	{
		// The walk speed and clip are applied only to moving enemies with two or more waypoints;
		// others keep their current clip.
		nav.destination = patrolWayPoints[wayPointIndex].position;

		if(isEnemyMoveInStart && patrolWayPoints.Length > 1 && patrolWayPoints[0] != null)
		{
			nav.speed = patrolSpeed;
			mAnimation.CrossFade(mWalkAnimationName);
		}
	}
	
	public void GotHit()
	{
		if(!isGotHitted && !isDied)
		{
			isGotHitted = true;

			// Hitting an idle or patrolling enemy turns it into a permanent chaser and lets it
			// move.
			if(!isAlwaysTracking)
			{
				isAlwaysTracking = true;

				isEnemyMoveInStart = true;
			}
			
			StartCoroutine(StopGotHitting());
			
			if(enemyType == 1)
				mSoundManager.PlaySound(7);
			else
				mSoundManager.PlaySound(8);
				
			mAnimation.CrossFade(mPlayerGotHitAnimationName);
			
			// weapon not selected
			if(GameConstants.currentWeapon < 0)
				enemyHealth = enemyHealth - 5;
			else
				enemyHealth = enemyHealth - GameConstants.weaponPowers[GameConstants.currentWeapon];
				
			// For example, enemyHealth 30 with weapon 1 (power 20) leaves 10; a second such hit
			// leaves -10, and the enemy dies.
			if(enemyHealth <= 0)
			{
				isGotHitted = false;
				
				isDied = true;

				nav.Stop();

				StopCoroutine(StopGotHitting());

				_blood.emit = false;

				// An odd or even draw from 0 to 9999 picks either death clip with about even odds.
				if(Random.Range(0,10000)%2 == 1)
					mAnimation.CrossFade(mDeath01AnimationName);
				else
					mAnimation.CrossFade(mDeath02AnimationName);
				
				if(enemyType == 0)
					mSoundManager.PlaySound(11);
				else if(enemyType == 1)
					mSoundManager.PlaySound(10);
				else if(enemyType == 2)
					mSoundManager.PlaySound(13);
				else if(enemyType == 3)
					mSoundManager.PlaySound(12);
				
				// Witch and creature hide their ball point on death.
				if(enemyType == 1 || enemyType == 2)
				{
					mGreenBallPosition.gameObject.SetActive(false);
				}
				
				// give coins and gems after killing enemy
				GiveCoinsGems();
			}			
		}
	}
	
	private void InitAgent()
	{
		nav.speed = patrolSpeed;
		
		SetNextTarget();
	}
	
	/// <summary>
	/// Each round waits mAttackingDelay (a mummy waits 1.75 × 1.5 = 2.625 s). A standing tracker
	/// plays the attack clip and a witch also fires a ball. A moving creature glows and fires. A
	/// dead enemy only counts rounds.
	/// </summary>
	private IEnumerator StartAttackingOnPlayer()
	{
		yield return mAttackingDelay;
		
		if(!isDied && isAlwaysTracking && !isStartTracking && !isPlayerDied && !isGotHitted && !mAnimation.IsPlaying(mAttackAnimationName)
				&& !GameConstants.isPlayerUseInvisiblePower)
		{
			timeCounter = 0;
			
		    mAnimation.CrossFade(mAttackAnimationName);

			if(enemyType == 0)
				mSoundManager.PlayVoiceOverSound(4);
			else if(enemyType == 1)
				mSoundManager.PlayVoiceOverSound(5);
			else if(enemyType == 2)
				mSoundManager.PlayVoiceOverSound(6);
			else if(enemyType == 3)
				mSoundManager.PlayVoiceOverSound(7);

		    if(enemyType == 1)
		    {
				yield return mGreenBallDelay;
				
		    	GameObject magicBall = Instantiate(mGreenBallTrf.gameObject, mGreenBallPosition.position, Quaternion.identity);
		    	magicBall.GetComponent<FireGreenBall>().ShowMagicBall(mPlayer, false);
			}
		}
		else if(!isDied && isAlwaysTracking && isStartTracking && !isPlayerDied && !isGotHitted && !mAnimation.IsPlaying(mAttackAnimationName)
				&& !GameConstants.isPlayerUseInvisiblePower)
		{
			timeCounter = 0;

		    if(enemyType == 2)
		    {
				Light flame = mGreenBallPosition.GetComponent<Light>();
				
				// glow green light with timing
				float time = 0;
				// The light range climbs from 0 to 0.4 in 0.01 steps, about 41 waits; each wait of
				// 0.001 s still lasts at least one frame.
				while(time <= 0.4f)
				{
        			flame.range = time;
        		
        			yield return mLightGlowDelay;
        			
        			time += 0.01f;
	    		}
	    		
	    		// start light at 0.4 Range because magic ball is shot
		    	flame.range = 0.4f;
		    	flame.intensity = 10;
		    	
		    	GameObject tempObj = Instantiate(mGreenBallTrf.gameObject, mGreenBallPosition.position, Quaternion.identity);
		    	tempObj.GetComponent<FireGreenBall>().ShowMagicBall(mPlayer, false);
		    	
		    	// After 0.25 s the light settles to range 0.22 and intensity 1.
		    	yield return mLightIntensityGlowDelay;
	    		
	    		flame.range = 0.22f;
		    	flame.intensity = 1;
			}
		}
		else if(isDied)
		{
			timeCounter++;
			
			if(timeCounter > 3)
			{
				timeCounter = -100;
				
				isGotHitted = false;
				
				isDied = true;

				StopCoroutine(StopGotHitting());

				_blood.emit = false;

				if(Random.Range(0,10000)%2 == 1)
					mAnimation.CrossFade(mDeath01AnimationName);
				else
					mAnimation.CrossFade(mDeath02AnimationName);
				
				if(enemyType == 0)
					mSoundManager.PlaySound(11);
				else if(enemyType == 1)
					mSoundManager.PlaySound(10);
				else if(enemyType == 2)
					mSoundManager.PlaySound(13);
				else if(enemyType == 3)
					mSoundManager.PlaySound(12);
				
				if(enemyType == 1 || enemyType == 2)
				{
					mGreenBallPosition.gameObject.SetActive(false);
				}

				GiveCoinsGems();
			}
		}

		// The loop continues by starting a fresh copy each round, which runs until the object is
		// destroyed.
		StartCoroutine(StartAttackingOnPlayer());
	}
	
	/// <summary>
	/// Blood shows for 0.3 s, then the got-hit delay runs before hits count again; for a mummy that
	/// is 0.3 + 0.825 = 1.125 s.
	/// </summary>
	private IEnumerator StopGotHitting()
	{
		_blood.emit = true;
		
		yield return mBloodParticalDelay;

		_blood.emit = false;
		    
		yield return mGotHitDelay;
		
		isGotHitted = false;
	}
	
	/// <summary>
	/// This is called from outside when the player dies; only enemies with at most one waypoint run
	/// back, and patrollers keep patrolling.
	/// </summary>
	public void setPlayerDied()
	{
		isPlayerDied = true;
		
		goBackToInitialPosition();
	}
	
	/// <summary>
	/// For example, the witch waits 1.528 × 1.5 = 2.292 s, the creature 1.875 s and type 3 waits
	/// 5.167 s.
	/// </summary>
	private void setEnemyAttackingDelayTime()
	{
		switch(enemyType)
		{
			// Mummy attack
			case 0:
				mAttackingDelay = new WaitForSeconds(1.75f*1.5f);
				break;
				
			// Witch / Gandalif attack
			case 1:
				mAttackingDelay = new WaitForSeconds(1.528f*1.5f);
				break;
				
			// Creature attack
			case 2:
				mAttackingDelay = new WaitForSeconds(1.25f*1.5f);
				break;
				
			// Final boss
			case 3:
				mAttackingDelay = new WaitForSeconds(5.167f);
				break;
				
		}
	}
	
	/// <summary>
	/// Types 0, 1 and 3 wait 0.55 × 1.5 = 0.825 s after the blood; the creature waits 0.742 s.
	/// </summary>
	private void setEnemyGotHitDelayTime()
	{
		switch(enemyType)
		{
			// Mummy attack
			case 0:
			case 1:
				mGotHitDelay = new WaitForSeconds(0.550f*1.5f);
				mBloodParticalDelay = new WaitForSeconds(0.3f);
				break;
				
			case 3:
				mGotHitDelay = new WaitForSeconds(0.550f*1.5f);
				mBloodParticalDelay = new WaitForSeconds(0.3f);
				break;
				
			// Creature attack
			case 2:
				mGotHitDelay = new WaitForSeconds(0.742f);
				mBloodParticalDelay = new WaitForSeconds(0.3f);
				break;
		}
	}
	
	private void goBackToInitialPosition()
	{
		if(patrolWayPoints.Length <= 1)
		{
	    	nav.destination = initialPosition;

			transform.LookAt(initialPosition);

			nav.speed = fastSpeed;

			mAnimation.CrossFade(mRunAnimationName);
		}
	}
	
	/// <summary>
	/// Tracking uses fastSpeed, so only the creature chases faster (3) than it patrols (1).
	/// </summary>
	private void setPatrollingSpeed()
	{
		switch(enemyType)
		{
			case 0:
				patrolSpeed = 3;
				fastSpeed = 3;
				break;
			
			case 1:
				patrolSpeed = 1;
				fastSpeed = 1;
				break;
			
			case 2:
				patrolSpeed = 1;
				fastSpeed = 3;
				break;
			
			case 3:
				patrolSpeed = 1;
				fastSpeed = 1;
				break;
		}
	}
	
	/// <summary>
	/// Each coin and gem is spawned at the enemy and tweened over 2.5 s to a point 3 units up,
	/// offset by 0 or 1 on x and z, so it lands on one of four spots.
	/// </summary>
	private void GiveCoinsGems()
	{
		Vector3 pos;

		int i=0; 
		int randNoZ = 0;
		int randNoX = 0;

		for(i = 0; i<coinsHold; i++)
		{
			randNoX = Random.Range(0,1000)%2;
			randNoZ = Random.Range(0,1000)%2;
			
			GameObject tempObj = Instantiate(coin.gameObject, transform.position, Quaternion.identity);
			
			pos = new Vector3(transform.position.x+randNoX, transform.position.y+3, transform.position.z+randNoZ);
			
			iTween.MoveTo(tempObj, iTween.Hash("position", pos, "time", 2.5f));
		}

		int j=0; 
		int randNoZGem = 0;
		int randNoXGem = 0;

		for(j = 0; j<gemsHold; j++)
		{
			randNoXGem = Random.Range(0,1000)%2;
			randNoZGem = Random.Range(0,1000)%2;
			
			GameObject tempObj = Instantiate(gem.gameObject, transform.position, Quaternion.identity);
			
			pos = new Vector3(transform.position.x+randNoXGem, transform.position.y+3, transform.position.z+randNoZGem);
			
			iTween.MoveTo(tempObj, iTween.Hash("position", pos, "time", 2.5f));
		}
		
		StartCoroutine(showExtraItems());
	}
	
	/// <summary>
	/// The 5 s wait outlasts the 2.5 s reward tweens before the extra items appear and the body is
	/// removed.
	/// </summary>
	private IEnumerator showExtraItems()
	{
		yield return new WaitForSeconds(5);
		
		if(isExtraItemsExist)
		{
			int randNoZ = 0;
			int randNoX = 0;

			// The player is told how many extra items to expect before they are cloned.
			mPlayer.GetComponent<PlayerController>().setExtraItemCount(mExtraIteams.Length);

			foreach(Transform extraItem in mExtraIteams)
			{
				randNoX = Random.Range(0,1000)%2;
				randNoZ = Random.Range(0,1000)%2;

				GameObject tempObj = Instantiate(extraItem.gameObject, transform.position, Quaternion.identity);
				// The clone keeps the item's name, which a pickup reads its share from ("Potion-050").
				tempObj.name = extraItem.name;

				Vector3 temp = new Vector3(transform.position.x+randNoX, transform.position.y+3, transform.position.z+randNoZ);

				iTween.MoveTo(tempObj, iTween.Hash("position", temp, "time", 2.5f));
			}
		}

		// The body is removed whether or not extra items exist.
		DisappearEnemyBody();
	}
	
	/// <summary>
	/// The kill count rises here, 5 s after death, rather than when health reaches zero.
	/// </summary>
	private void DisappearEnemyBody()
	{
		GameConstants.totalEnemiesKilledInCurrentLevel ++;

		Instantiate(endingParticals, transform.position, Quaternion.identity);

		// disable enemy gameobject
		Destroy(gameObject); 
	}
}
