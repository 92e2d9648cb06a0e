/*
 * Drives the player character. Update moves it relative to the main camera using the CnControls
 * axes, while public methods called from UI and triggers switch between walk, run, idle, jump,
 * hit, attack and death by setting flags, crossfading animations and playing sounds. Timed
 * behaviour runs in coroutines, including torch fuel and invisibility countdowns that restart
 * themselves every second. Level-wide state is shared through static GameConstants fields, which
 * Start resets, and through HUD, Chest and EnemyAI objects found by tag. OnEnable caches the
 * camera, controller and rigidbody that Update needs, and Start reads the per-level health and
 * fuel tables.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

	//players body parts material
	public Material[] mPlayerBodyParts;

	//players weapons
	public Transform[] mWeapons;

	//torch of the player
	public Transform mTorch;

	//player members
	int mPlayerHealth;
	int currentWeaponAttack;
	int mPlayerTorchFuel;
	/// <summary>
	/// Seconds of invisibility left; showPlayerInvisiblePower lowers it once per second and hides
	/// the power at zero or below.
	/// </summary>
	int mVisibilityCounter;
	float speed;

	//private members
	private Animation mAnimation;
	private bool isWalking;
	private bool isRunning;
	private bool isDeath;
	private bool isIdle;
	private bool isJumping;
	private bool isGotHitting;
	private bool isWeaponAttached;
	/// <summary>
	/// Attack presses not yet played; Attacking raises it and CheckComboAttack uses it to decide
	/// how many combo stages follow.
	/// </summary>
	private int attackingCounter;
	/// <summary>
	/// True while CheckComboAttack runs; it blocks Walking and WalkingAndRuning, and it is the only
	/// case in which touching an enemy hurts that enemy.
	/// </summary>
	private bool isComboAttack;
	private Transform _mainCameraTransform;
	private Transform _transform;
	private CharacterController _characterController;
	private Rigidbody _rigidbody;
	private EllipsoidParticleEmitter _blood;
	/// <summary>
	/// These waits are cached and reused across coroutine yields; each attack wait is the time its
	/// animation gets before the next stage.
	/// </summary>
	WaitForSeconds comboWaitTime = new WaitForSeconds(0.2f);
	WaitForSeconds comboLightAttackWaitTime = new WaitForSeconds(0.792f);
	WaitForSeconds comboMediumAttackWaitTime = new WaitForSeconds(0.792f);
	WaitForSeconds comboHeavyAttackWaitTime = new WaitForSeconds(1.028f);
	WaitForSeconds comboLeftPunchAttackWaitTime = new WaitForSeconds(0.583f);
	WaitForSeconds comboRightPunchAttackWaitTime = new WaitForSeconds(0.583f);
	WaitForSeconds comboKickAttackWaitTime = new WaitForSeconds(0.759f);
	WaitForSeconds mChangePositionDelay = new WaitForSeconds(1.5f);
	WaitForSeconds mTorchAndVisiblityWait = new WaitForSeconds(1.0f);
	WaitForSeconds mGotHittingDelay = new WaitForSeconds(1.117f);
	WaitForSeconds mBloodParticalDelay = new WaitForSeconds(0.3f);
	/// <summary>
	/// Semi-transparent tint applied to the body materials while invisibility is active.
	/// </summary>
	Color mColor = new Color (0.3764706f, 0.3764706f, 0.3764706f, 0.196078434f);
	/// <summary>
	/// Extra item pickups still needed; set through setExtraItemCount and counted down in
	/// OnTriggerEnter.
	/// </summary>
	int mExtraItemsCount;
	bool isTorchLightDown;
	bool isLevelCompleted;
	/// <summary>
	/// Keeps the coin and gem branches of OnTriggerEnter from opening the level complete dialog
	/// more than once.
	/// </summary>
	bool isShowLevelCompleteDialog;
	SoundManager  mSoundManager;
	/// <summary>
	/// Once set, touching a merchant no longer opens the store until setMerchantAppear clears it.
	/// </summary>
	bool isMerchantAppear;
	Transform mMapArrow;
	/// <summary>
	/// Assigned only by showLevelCompleteStatus; the coin, gem and extra item branches of
	/// OnTriggerEnter read its targets.
	/// </summary>
	Chest mChest;

	//Player movement Speeds
	public float Run_Speed = 4.0f;
	public float Walk_Speed = 2.0f;

	//run wait time
	WaitForSeconds jumpingWait = new WaitForSeconds(0.833f);
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		
		// cache components
		_mainCameraTransform = Camera.main.GetComponent<Transform>();
		// Update uses these references every frame, so they are fetched as soon as the component
		// is enabled.
		_characterController = GetComponent<CharacterController>();
		_transform = GetComponent<Transform>();
		_rigidbody = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Level counters and state live in static GameConstants fields, so they are reset here for
		// each new level.
		GameConstants.totalEnemiesKilledInCurrentLevel = 0;
		mSoundManager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager>();
		GameConstants.currentGameState = GameConstants.Level_Play;
		// With -1, no index matches in PlayerChangeWeapon, so a later switch hides every weapon
		// and leaves the player unarmed.
		GameConstants.currentWeapon = -1;
		GameConstants.collectCoinsInLevel = 0;
		GameConstants.collectGemsInLevel = 0;

		// Child 1 is expected to hold the blood emitter that StopGotHitting turns on and off.
		_blood = transform.GetChild (1).GetComponent<EllipsoidParticleEmitter> ();


		//cache components
		speed = Walk_Speed;
		mAnimation = transform.GetChild (0).GetComponent<Animation>();
		// Health and torch fuel start at the values for the current level; the same tables later
		// cap potions and torch pickups.
		mPlayerHealth = GameConstants.playerHealthInEachLevel [GameConstants.currentLevel];
		mPlayerTorchFuel = GameConstants.playerTorchInEachLevel [GameConstants.currentLevel];
		StartCoroutine (TorchConsumer ());
		// Starts with opaque body shaders and the global invisibility flag cleared, which
		// showInvisiblePower checks before starting its countdown.
		HideInvisiblePower ();

		// The map arrow is whichever of child 2 or child 1 has "green" in its name; iTween loops
		// it, scaling from 5 units larger in x and y back to its own size every 0.8 seconds.
		if (transform.GetChild (2).name.Contains ("green")) {
			mMapArrow = transform.GetChild (2);
			Vector3 mScale = new Vector3 (mMapArrow.localScale.x + 5.0f, mMapArrow.localScale.y + 5.0f, mMapArrow.localScale.z);
			iTween.ScaleFrom (mMapArrow.gameObject, iTween.Hash("scale", mScale, "time",0.8f,"looptype", iTween.LoopType.loop));
		} else if (transform.GetChild (1).name.Contains ("green")) {
			mMapArrow = transform.GetChild (1);
			Vector3 mScale = new Vector3 (mMapArrow.localScale.x + 5.0f, mMapArrow.localScale.y + 5.0f, mMapArrow.localScale.z);
			iTween.ScaleFrom (mMapArrow.gameObject, iTween.Hash("scale", mScale, "time",0.8f,"looptype", iTween.LoopType.loop));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isDeath) {
			return;
		}

		// The flag makes the completion coroutine start once, even though the kill count stays at
		// or above the target on later frames.
		if (!isLevelCompleted && GameConstants.totalEnemiesKilledInCurrentLevel >= GameConstants.totalEnemiesKillInEachLevel [GameConstants.currentLevel]) {
			isLevelCompleted = true;
			StartCoroutine (showLevelCompleteStatus());
		}

		//cache the joystick axis values
		var input = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));

		var movement = Vector3.zero;
		
		// apply relative camera transform
		if (input.sqrMagnitude > 0.1f) {

			// transform input to make it relative to camera
			movement = _mainCameraTransform.TransformDirection(input);
			// The stick's y goes through the camera, so a tilted camera's up vector points partly
			// forward; dropping y and normalizing gives a flat ground direction of length 1, so
			// speed does not depend on how far the stick is pushed.
			movement.y = 0.0f;
			movement.Normalize();

			// rotate to face movement
			_transform.forward = movement;
		}
		
		// apply movement
		_characterController.Move(movement * Time.deltaTime * speed);
		_rigidbody.AddForce(movement * Time.deltaTime * speed);
	}

	//player death
	public void Death()
	{
		// StopWalkingAndRunning returns early once isDeath is set, so it must run first to play
		// the stop sound and clear the movement flags.
		if (isRunning || isWalking) {
			StopWalkingAndRunning ();		
		}
		isDeath = true;
		isGotHitting = false;
		mAnimation.CrossFade ("Indy_Death");
		if (GameConstants.currentPlayer == 1) {
			mSoundManager.PlaySound (10);
		} else {
			mSoundManager.PlaySound (9);
		}

		// Every enemy with the Enemy tag is told the player died before the HUD shows the failed
		// dialog.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		if (enemies != null && enemies.Length > 0) {
			foreach (GameObject enemyObj in enemies) {
				enemyObj.GetComponent<EnemyAI>().setPlayerDied();
			}					
		}
		GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD>().ShowLevelFailedDialog ();
	}

	/// <summary>
	/// The sound depends on the previous state: 16 when starting from still, 30 when slowing from a
	/// run, and none when already walking.
	/// </summary>
	public void Walking()
	{
		if (isDeath || isComboAttack) {
			return;
		}

		if (!isWalking && !isRunning) {
			mSoundManager.PlaySound (16);
		
		} else if (!isWalking && isRunning) {
			mSoundManager.PlaySound (30);
		}

		isWalking = true;
		isRunning = false;
		speed = Walk_Speed;
		mAnimation.CrossFade ("Indy_Walk");
	}
	/// <summary>
	/// isWalking stays true while running, so other methods treat a running player as moving; the
	/// run sound plays only when stepping up from a walk.
	/// </summary>
	public void WalkingAndRuning()
	{
		if (isDeath || isComboAttack) {
			return;
		}
		if (!isRunning && isWalking) {
			mSoundManager.PlaySound (28);
		}
		isWalking = true;
		isRunning = true;
		speed = Run_Speed;
		mAnimation.CrossFade ("Indy_Run");
	}
	/// <summary>
	/// Returns speed to Walk_Speed so the next move starts at walking pace, then plays an idle
	/// animation.
	/// </summary>
	public void StopWalkingAndRunning()
	{
		if (isDeath) {
			return;
		}

		if (isRunning || isWalking) {
			mSoundManager.PlaySound (27);
		}	
		isWalking = false;
		isRunning = false;
		speed = Walk_Speed;
		Idle ();
	}
	public void Idle()
	{
		isIdle = true;
		// Random.Range with integers excludes 10000, so odd and even results are equally likely
		// and each idle clip is picked about half the time.
		if (Random.Range (0, 10000) % 2 == 1) {
			mAnimation.CrossFade ("Indy_Idle_Long");
		} else {
			mAnimation.CrossFade ("Indy_Idle");
		}
		mSoundManager.PlayVoiceOverSound (1);
	}

	//player jumping
	public void Jumping()
	{
		// isJumping blocks repeated jumps until ResetJumpingStatus clears it 0.833 seconds later.
		if (isJumping || isDeath) {
			return;
		}
		isJumping = true;
		mAnimation.CrossFade ("Player_Jump");
		StartCoroutine (ResetJumpingStatus ());
	}

	//player got hit by someone
	public void GotHitting(int pAttack)
	{
		// isGotHitting gives a window of invulnerability: StopGotHitting clears it after 0.3 plus
		// 1.117 seconds, and hits in between are ignored.
		if (isGotHitting || isDeath) {
			return;
		}
		isGotHitting = true;
		isWalking = false;
		isRunning = false;
		mAnimation.CrossFade ("Indy_GotHit");
		if (GameConstants.currentPlayer == 1) {
			mSoundManager.PlaySound (7);
		} else {
			mSoundManager.PlaySound (8);
		}
		StartCoroutine (StopGotHitting ());
		// Damage is subtracted directly; with 100 health an attack of 30 leaves 70, and reaching 0
		// or less kills the player.
		mPlayerHealth = mPlayerHealth - pAttack;
		if (mPlayerHealth <= 0) {
			// Level_Failed is set before Death so the torch and other state checks see the end of the
			// game.
			GameConstants.currentGameState = GameConstants.Level_Failed;
			Death ();
		}
	}
	/// <summary>
	/// player attack with combo
	/// </summary>
	/// <returns>The comboCheck.</returns>
	IEnumerator CheckComboAttack()
	{
		// Plays stage A, then reads attackingCounter to pick further stages. One press sets the
		// counter to 1; the decrement makes it 0, so only A plays. Two presses leave 1, so B plays
		// and the counter drops to 0. Three presses leave 2, so B and C play and the counter
		// resets.
		isComboAttack = true;
		if (isWeaponAttached) {
			mAnimation.CrossFade ("Armed_Attack_A");
			mSoundManager.PlaySound (3);
			yield return comboLightAttackWaitTime;
		} else {
			mAnimation.CrossFade ("Unarmed_Attack_A");
			mSoundManager.PlaySound (5);
			yield return comboLeftPunchAttackWaitTime;
		}
		yield return comboWaitTime;

		// This decrement accounts for the press that started stage A.
		attackingCounter--;
		if (attackingCounter >= 2) {
			if (isWeaponAttached) {
				mAnimation.CrossFade ("Armed_Attack_B");
				mSoundManager.PlaySound (3);
				yield return comboMediumAttackWaitTime;
				mAnimation.CrossFade ("Armed_Attack_C");
				mSoundManager.PlaySound (4);
				yield return comboHeavyAttackWaitTime;
			} else {
				mAnimation.CrossFade ("Unarmed_Attack_B");
				mSoundManager.PlaySound (5);
				yield return comboLeftPunchAttackWaitTime;
				mAnimation.CrossFade ("Unarmed_Attack_C");
				mSoundManager.PlaySound (6);
				yield return comboRightPunchAttackWaitTime;
			}
			attackingCounter = 0;

		} else if (attackingCounter >= 1) {
			if (isWeaponAttached) {
				mAnimation.CrossFade ("Armed_Attack_B");
				mSoundManager.PlaySound (3);
				yield return comboMediumAttackWaitTime;
			} else {
				mAnimation.CrossFade ("Unarmed_Attack_B");
				mSoundManager.PlaySound (5);
				yield return comboLeftPunchAttackWaitTime;
			}
			attackingCounter--;
		}
		
		// Presses made during stages B or C leave the counter above zero, and the combo then
		// restarts from stage A unless the player died or was hit.
		isComboAttack = false;
		if (attackingCounter < 0)
     	{
     		attackingCounter = 0;

     	} else if (attackingCounter > 0 && !isDeath && !isGotHitting)
     	{
     		StartCoroutine(CheckComboAttack());
     	}
	}
	
	/// <summary>
	/// player change his weapon 
	/// </summary>
	/// <returns>The change weapon.</returns>
	IEnumerator PlayerChangeWeapon()
	{
		// After the 0.6 second switch animation, only the weapon at GameConstants.currentWeapon is
		// shown, and only if it is unlocked. activeWeaponCount actually counts the hidden weapons;
		// when all are hidden, the player fights unarmed.
		int activeWeaponCount = 0;
		mAnimation.CrossFade ("Weapon_Switch");
		yield return new WaitForSeconds(0.6f);
		for (int i = 0; i< mWeapons.Length; i++) {
			if (i == GameConstants.currentWeapon && GameConstants.unlockedWeapons[i]) {
				mSoundManager.PlaySound (29);
				mWeapons[i].gameObject.SetActive(true);
				isWeaponAttached = true;
			} else {
				activeWeaponCount++;
				mWeapons[i].gameObject.SetActive(false);
			}
		}
		if (activeWeaponCount == mWeapons.Length) {
			isWeaponAttached = false;
		}
	}
	
	/// <summary>
	/// method to display level completion menu
	/// </summary>
	/// <returns>The level complete status.</returns>
	IEnumerator showLevelCompleteStatus()
	{
		// Shows the Chest-tagged object through the HUD chest camera and plays its activation.
		// After 2 seconds it enables the chest's child 1 and lets the chest hand out coins and
		// gems to the player. It also stores the chest for the pickup checks in OnTriggerEnter.
		Transform chest = GameObject.FindGameObjectWithTag("Chest") .transform;	
		GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD> ().showChestCamera (chest);
		chest.GetComponentInChildren<Animation> ().CrossFade ("Activate");
		mChest = chest.GetComponent<Chest> ();

		yield return new WaitForSeconds (2.0f); 
		chest.GetChild (1).gameObject.SetActive (true);//cover the chest
		mChest.GiveCoinsGems (transform);	
	}
	
	/// <summary>
	/// torch consumption counter
	/// </summary>
	/// <returns>The consumer.</returns>
	IEnumerator TorchConsumer()
	{
		// Each run waits one second and then starts the next run, so fuel counts seconds of light.
		yield return mTorchAndVisiblityWait;
		// Fuel drops only in Level_Play, but the coroutine keeps rescheduling itself once per
		// second until fuel reaches zero.
		if (GameConstants.currentGameState == GameConstants.Level_Play) {
			mPlayerTorchFuel--;
		}
		
		if (mPlayerTorchFuel <= 0) {
			GameConstants.currentGameState = GameConstants.Level_Failed;
			Death ();
		} else {
			// At 2 fuel the light starts fading: DownTorchLightEffect takes 20 steps of 0.1
			// seconds, about the 2 seconds left before fuel reaches 0 and Death follows.
			if (mPlayerTorchFuel == 2) {
				StartCoroutine (DownTorchLightEffect ());
			}
			StartCoroutine (TorchConsumer ());
		}
	}
	
	/// <summary>
	/// down the torch light while it reaching the end
	/// </summary>
	/// <returns>The torch light effect.</returns>
	IEnumerator DownTorchLightEffect()
	{
		// isTorchLightDown is the cancel signal: setPlayerTorchFuel clears it, and the loop then
		// restores intensity 3.8, stops, and leaves the torch children visible.
		isTorchLightDown = true;
		float intensity = 3.8f;
		for (int i = 1; i <= 20; i++) {
			mTorch.transform.GetChild(0).GetComponent<Light>().intensity = intensity;
			yield return new WaitForSeconds(0.1f);
			if (!isTorchLightDown) {
				mTorch.transform.GetChild(0).GetComponent<Light>().intensity = 3.8f;
				break;
			}
			// Intensity goes 3.8, 3.6 and so on, reaching 0 on the twentieth step (3.8 minus 19
			// times 0.2).
			intensity = intensity - 0.2f;
		}
		// Only a fade that ran all 20 steps hides the torch children.
		if (isTorchLightDown) {
			foreach(Transform trs in mTorch) {
				trs.gameObject.SetActive(false);
			}
		}
		isTorchLightDown = false;
	}
	
	/// <summary>
	/// reset the jumping status
	/// </summary>
	/// <returns>The jumping status.</returns>
	IEnumerator ResetJumpingStatus()
	{
		// Restores the animation that matches the movement flags left after the jump, checking
		// running first because isWalking is also true while running.
		yield return jumpingWait;
		isJumping = false;
		if (isRunning) {
			WalkingAndRuning();
		} else if (isWalking) {
			Walking();
		} else {
			Idle();
		}
	}
	
	/// <summary>
	/// stop the got hitting display state and show blood
	/// </summary>
	/// <returns>The got hitting.</returns>
	IEnumerator StopGotHitting()
	{
		// Blood emits for 0.3 seconds, and the hit state then lasts 1.117 seconds more.
		_blood.emit = true;
		yield return mBloodParticalDelay;
		_blood.emit = false;
		yield return mGotHittingDelay;
		isGotHitting = false;
		mSoundManager.PlayVoiceOverSound (2);
	}
	/// <summary>
	/// change the  enemyAppear state randomly
	/// </summary>
	/// <returns>The position.</returns>
	IEnumerator ChangePosition(GameObject pEnemy)
	{
		// Runs on the player rather than the enemy because the enemy is inactive meanwhile, and
		// Unity stops the coroutines of a deactivated object. After 1.5 seconds the enemy moves 3
		// units along +x, -x, -z or +z, each equally likely, and reappears.
		yield return mChangePositionDelay;
				switch (Random.Range (0, 10000) % 4) {
				case 0:
					pEnemy.transform.position = new Vector3 (pEnemy.transform.position.x + 3.0f, pEnemy.transform.position.y, pEnemy.transform.position.z);
					break;
				case 1:
					pEnemy.transform.position = new Vector3 (pEnemy.transform.position.x - 3.0f, pEnemy.transform.position.y, pEnemy.transform.position.z);
					break;
				case 2:
					pEnemy.transform.position = new Vector3 (pEnemy.transform.position.x, pEnemy.transform.position.y, pEnemy.transform.position.z - 3.0f);			
					break;
				case 3:
					pEnemy.transform.position = new Vector3 (pEnemy.transform.position.x, pEnemy.transform.position.y, pEnemy.transform.position.z + 3.0f);			
					break;
						
			}
		mSoundManager.PlaySound (23);
		pEnemy.SetActive (true);	
	}
	
	/// <summary>
	/// player invisibility status
	/// </summary>
	/// <returns>The player invisible power.</returns>
	IEnumerator showPlayerInvisiblePower()
	{
		// Ticks once per second like TorchConsumer and hides the power once the counter is 0 or
		// less.
		yield return mTorchAndVisiblityWait;
		// Unlike torch fuel, this counter keeps dropping in every state except Level_Paused.
		if (GameConstants.currentGameState != GameConstants.Level_Paused) {
			mVisibilityCounter--;
		}
		if (mVisibilityCounter <= 0) {			
			HideInvisiblePower();
		} else {
			StartCoroutine (showPlayerInvisiblePower ());
		}
	}
	
	/// <summary>
	/// display merchant in game
	/// </summary>
	/// <returns>The merchant in game.</returns>
	/// <param name="pMerchant">P merchant.</param>
	IEnumerator ShowMerchantInGame(Transform  pMerchant)
	{
		// The merchant turns to face the player and plays its interact animation; the store dialog
		// opens 2.5 seconds later.
		pMerchant.LookAt (transform);
		pMerchant.GetComponent<Animation> ().CrossFade ("Interact");
		yield return new WaitForSeconds(2.5f);
		GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD>().ShowStoreDialog(pMerchant);
	}
	/// <summary>
	/// player use invisiblePower
	/// </summary>
	public void showInvisiblePower()
	{
		// A countdown already running goes on with the new count; a second one would drain it as well.
		bool isCountdownRunning = GameConstants.isPlayerUseInvisiblePower;
		GameConstants.isPlayerUseInvisiblePower = true;
		if (mPlayerBodyParts != null && mPlayerBodyParts.Length > 0) {
			foreach (Material mat in mPlayerBodyParts) {
				// The shader swap and tint change the Material objects themselves, so every
				// renderer using them is affected.
				mat.shader = Shader.Find ("Mobile/Transparent/Vertex Color");
				mat.color = mColor;
			}
		}	
		if (!isCountdownRunning) {
			StartCoroutine (showPlayerInvisiblePower ());
		}
	}

	/// <summary>
	/// player stop using the invisiblePower
	/// </summary>
	public void HideInvisiblePower()
	{
		// Switches each body material back to the bumped diffuse shader and clears the global
		// flag, so the next showInvisiblePower starts a new countdown.
		GameConstants.isPlayerUseInvisiblePower = false;
		if (mPlayerBodyParts != null && mPlayerBodyParts.Length > 0) {
			foreach (Material mat in mPlayerBodyParts) {
				mat.shader = Shader.Find ("Mobile/Bumped Diffuse");
			}
		}
	}

	/// <summary>
	/// Change the weapon.
	/// </summary>
	public void ChangeWeapon()
	{
		if (isDeath) {
			return;
		}
		// The target weapon index must already be set in GameConstants.currentWeapon.
		StartCoroutine (PlayerChangeWeapon());
	
	}

	/// <summary>
	/// sets the torch fuvel value.
	/// </summary>
	/// <param name="pExtraFuel">P extra fuel.</param>
	public void setPlayerTorchFuel(int pExtraFuel)
	{
		// Replaces the fuel rather than adding to it, so callers pass the new total. It also
		// undoes DownTorchLightEffect by clearing its flag, showing the torch children and
		// resetting intensity to the starting 3.8.
		mPlayerTorchFuel = pExtraFuel;
		isTorchLightDown = false;
		StopCoroutine (DownTorchLightEffect ());
		foreach (Transform trs in mTorch) {
			trs.gameObject.SetActive(true);
		}
		mTorch.transform.GetChild(0).GetComponent<Light>().intensity = 3.8f;
	}
	/// <summary>
	/// This method will be call from ui button
	/// </summary>
	public void Attacking()
	{
		// Attacks are refused while moving, so the player must stop first. The first press starts
		// CheckComboAttack; presses made while a combo runs only raise the counter, which the
		// combo reads after stage A and at its end.
		if (isDeath || isGotHitting || isWalking || isRunning) {
			return;
		}
		if (attackingCounter <= 0 && !isComboAttack) {
			attackingCounter++;
			StartCoroutine (CheckComboAttack ());
		} else {
			attackingCounter++;
		}
	}

	/// <summary>
	/// Each Hag touch spends one of the enemy's disappear charges: it vanishes and ChangePosition
	/// brings it back nearby. With no charges left, its box collider is disabled instead.
	/// </summary>
	void ChangeEnemyPosition(GameObject pEnemy)
	{
		EnemyAI enemy = pEnemy.GetComponent<EnemyAI> ();
		if (enemy.enemyDisappearCounter > 0) {
			enemy.enemyDisappearCounter--;
			pEnemy.SetActive(false);
			StartCoroutine(ChangePosition(pEnemy));
		} else {
			pEnemy.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// sets the extra item count.
	/// </summary>
	/// <param name="pItemCount">P item count.</param>
	public void setExtraItemCount(int pItemCount)
	{
		// OnTriggerEnter counts this down for each extra item; when the chest needs extra items,
		// the level completes at 0.
		mExtraItemsCount = pItemCount;
	}

	public bool  isPlayerRunning()
	{
		return isRunning;
	}
	public bool  isPlayerWalking()
	{
		return isWalking;
	}

	/// <summary>
	/// player health.
	/// </summary>
	/// <returns>The player health.</returns>
	public int getPlayerHealth()
	{
		return mPlayerHealth;
	}

	/// <summary>
	/// sets the player health.
	/// </summary>
	/// <param name="pPlayerHealth">P player health.</param>
	public void setPlayerHealth(int pPlayerHealth)
	{
		mPlayerHealth = pPlayerHealth;
	}

	/// <summary>
	/// player torch fuel.
	/// </summary>
	/// <returns>The player torch fuel.</returns>
	public int getPlayerTorchFuel()
	{
		return mPlayerTorchFuel;
	}

	/// <summary>
	/// sets the visibility counter.
	/// </summary>
	/// <param name="pVisibilityCounter">P visibility counter.</param>
	public void setVisibilityCounter(int pVisibilityCounter)
	{
		// Only sets the count; the countdown itself starts in showInvisiblePower.
		mVisibilityCounter = pVisibilityCounter;
	}

	/// <summary>
	/// player visiblity counter.
	/// </summary>
	/// <returns>The visibility counter.</returns>
	public int getVisibilityCounter()
	{
		return mVisibilityCounter;
	}

	/// <summary>
	/// sets the merchant appear.
	/// </summary>
	/// <param name="pMerchantStatus">If set to <c>true</c> p merchant status.</param>
	public void setMerchantAppear(bool pMerchantStatus)
	{
		// Passing false lets the next merchant touch open the store again.
		isMerchantAppear = pMerchantStatus;
	}

	/// <summary>
	/// Branches are checked in order, so only the first matching tag is handled for each contact.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (isDeath) {
			return;
		}
		if (other.tag == "Merchant") {
			if (!isMerchantAppear) {
				isMerchantAppear = true;
				GameObject.FindGameObjectWithTag ("HUD").GetComponent<HUD> ().ShowStoreDialog (other.transform);
			}
		} else if (other.tag == "Enemy" && isComboAttack) {
			other.GetComponent<EnemyAI>().GotHit();
		} else if (other.tag == "Coffin") {			
			other.GetComponent<BoxCollider>().enabled = false;
			other.GetComponent<SphereCollider>().enabled = false;
			other.GetComponent<StoneCoffin>().ShowOpenCoffinAnimation();
		
		} else if (other.tag == "MagicBall" && !isDeath){
			Destroy(other.gameObject);
			GotHitting(GameConstants.Enemy_Green_Ball_Power);
		} else if (other.tag == "Enemy" && other.name == "Hag" && !other.GetComponent<EnemyAI>().isDied) {
			ChangeEnemyPosition(other.gameObject);
		}
		//TAG COLLECTION HANDLING
		else if (other.tag == "Coin") {
			Destroy(other.gameObject);
			mSoundManager.PlaySound(20);
			// Coins are stored in steps of 100, so the check divides by 100 before comparing with
			// the chest's coinsHold. For example, coinsHold 3 and gemsHold 1 are met after three
			// coins and one gem, provided the chest needs no extra items.
			GameConstants.collectCoinsInLevel = GameConstants.collectCoinsInLevel + 100;
			if (!mChest.isExtraItemsExist && GameConstants.collectCoinsInLevel / 100 >= mChest.coinsHold && GameConstants.collectGemsInLevel >= mChest.gemsHold && !isShowLevelCompleteDialog) {
				isShowLevelCompleteDialog = true;
				GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().ShowLevelCompleteDialog();
			}
		} else if (other.tag == "Gem") {
			Destroy(other.gameObject);
			mSoundManager.PlaySound(20);
			GameConstants.collectGemsInLevel++;
			if (!mChest.isExtraItemsExist && GameConstants.collectCoinsInLevel / 100 >= mChest.coinsHold && GameConstants.collectGemsInLevel >= mChest.gemsHold && !isShowLevelCompleteDialog) {
				isShowLevelCompleteDialog = true;
				GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().ShowLevelCompleteDialog();
			}
		}else if (other.tag == "Key" || other.tag == "Mask" || other.tag == "Scroll" || other.tag == "TreasureChest") {
			
			mSoundManager.PlaySound(15);
			other.transform.GetChild(0).GetComponent<Animation>().CrossFade("Activate");
			Destroy(other.gameObject);
			mExtraItemsCount--;
			// When extra items are required, the dialog opens on the last one picked up, whatever
			// the coin and gem counts.
			if (mChest.isExtraItemsExist && mExtraItemsCount <= 0) {
				GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().ShowLevelCompleteDialog();
			}
			mSoundManager.PlayVoiceOverSound(3);

		} else if (other.tag == "Potion") {
			Destroy(other.gameObject);
			mSoundManager.PlaySound(24);
			// A name containing "-" must end in three digits giving a percentage of the level's
			// maximum health, or int.Parse throws. Example: maximum 200, current 120, suffix 050
			// gives 120 + 200 * 50 / 100 = 220, capped to 200. A name without "-" restores full
			// health.
			if (other.name.Contains("-")) {
				int powerValue = int.Parse(other.name.Substring(other.name.Length - 3, 3));
				int extraBonus = mPlayerHealth + (GameConstants.playerHealthInEachLevel [GameConstants.currentLevel] * powerValue / 100);
				if (extraBonus > GameConstants.playerHealthInEachLevel [GameConstants.currentLevel]) {
					mPlayerHealth = GameConstants.playerHealthInEachLevel [GameConstants.currentLevel];
				} else {
					mPlayerHealth = extraBonus;
				}
			} else {
				mPlayerHealth = GameConstants.playerHealthInEachLevel [GameConstants.currentLevel];						
			}
			mSoundManager.PlayVoiceOverSound(3);

		} else if (other.tag == "BerserkerDoll") {
			Destroy(other.gameObject);
			mSoundManager.PlaySound(23);
			// The duration defaults to Default_Invisible_Power_Time unless the name has a "-", in
			// which case its last three digits give the number of seconds. The HUD slider's
			// maximum is set to the same count.
			mVisibilityCounter = GameConstants.Default_Invisible_Power_Time;
			if (other.name.Contains("-")) {
				mVisibilityCounter = int.Parse(other.name.Substring(other.name.Length - 3, 3));
			}
			GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().getPlayerVisibilitySlider().maxValue = mVisibilityCounter;	
			GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().mPlayerVisibilityCounter.gameObject.SetActive(true);		
			showInvisiblePower();
			mSoundManager.PlayVoiceOverSound(3);

		} else if (other.tag == "TorchPickUp") {
			
			Destroy(other.gameObject);
			mSoundManager.PlaySound(24);
			// Same percentage rule as potions: maximum fuel 60, current 20 and suffix 025 give 20
			// + 60 * 25 / 100 = 35. Anything above the maximum is capped, and a name without "-"
			// refills the torch completely.
			if (other.name.Contains("-")) {				
				int extraFuel = int.Parse(other.name.Substring(other.name.Length - 3, 3)) ;
				int playerExtraTorchFuel =   mPlayerTorchFuel + (GameConstants.playerTorchInEachLevel [GameConstants.currentLevel] * extraFuel / 100);
				if (playerExtraTorchFuel > GameConstants.playerTorchInEachLevel [GameConstants.currentLevel]) {
					setPlayerTorchFuel(GameConstants.playerTorchInEachLevel [GameConstants.currentLevel]);
				} else {
					setPlayerTorchFuel(playerExtraTorchFuel);
				}
			} else {
				setPlayerTorchFuel(GameConstants.playerTorchInEachLevel [GameConstants.currentLevel]);			
			}
			mSoundManager.PlayVoiceOverSound(3);
		}
	}
}
