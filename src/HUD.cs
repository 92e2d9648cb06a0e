/*
 * Drives the in-level interface: it shows the objective, play, pause, fail and complete screens,
 * the merchant store and its purchase dialogs, and it feeds player input buttons through to
 * PlayerController. Coins, gems, unlocked weapons, paid invisibility time and the game state all
 * live in static GameConstants fields, and every purchase or level result is written to
 * PlayerPrefs straight away. The sliders stay unbound until a "Player" object exists, so Update
 * keeps calling SetPlayerSettings until it finds one; LateUpdate then copies the player's health,
 * fuel and visibility into the HUD each frame. Store dialogs chain into one another and back: a
 * sub-dialog returns to the store, or, in the level-4 weapon offer opened without a merchant,
 * resumes play. In-app purchases are sent through GSSInAppPurchases with this object as the
 * listener, which later receives PurchaseSuccessful.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CnControls;

/// <summary>
/// Implements IGSSInAppPurchases so that purchase results come back to PurchaseSuccessful and
/// PurchaseCanceled on this component.
/// </summary>
public class HUD : MonoBehaviour , IGSSInAppPurchases{

	/// <summary>
	/// Inspector-assigned menu roots. Code only toggles their active state, and the Escape handler
	/// checks them in a fixed priority order.
	/// </summary>
	public Transform mPauseMenu, mObjectiveMenu, mLevelFailMenu, mLevelCompleteMenu, mHUDMenu, mStoreMenu;
	public Transform mFuelMenu, mVisiblePowerMenu, mWeaponsMenu, mHealthMenu, mInAppMenu, mConvertGemsIntoCoinsMenu, mRateUsMenu, mNeedToBuyCoinsAndGemsDialog;
	public Transform mVisblePowerBtn, mHitBtn, mNextLevelBtn, mWeapons;
	public Transform mObjective1, mObjective2, mObjective3;
	public Transform mPlayerPic, mJoyStick;
	/// <summary>
	/// weaponsPics holds one sprite per weapon slot, and index 3 is the fists sprite used whenever
	/// currentWeapon is -1.
	/// </summary>
	public Sprite[] playerPics, weaponsPics;
	public Transform mGemsForConvert, mCoinsForConvert, mGemsLimitInConvertion;
	public Transform mPlayerHealthBar, mPlayerTorch, mPlayerVisibilityCounter, mCoinsCollectInHUD, mGemsCollectInHUD;
	public Transform mCoinsCollectInLevelCompleteDialog, mGemsCollectInLevelCompleteDialog, mBonusInLevelCompleteDialog;
	public Transform mMerchantParticals, mMap, mChestCam;
	
	/// <summary>
	/// Stays null until SetPlayerSettings finds the player. LateUpdate tests playerHealthBarSlider
	/// to learn whether the player is bound yet.
	/// </summary>
	private Slider playerHealthBarSlider, playerTorchSlider, playerVisibilitySlider;
	private PlayerController mPlayerController;
	private Text mCoinsCollectTxt, mGemsCollectTxt, mCoinsConvertTxt, mGemsLimitTxt;
	private InputField mGemsConvertInFd;
	/// <summary>
	/// The merchant whose approach opened the store. HideStore destroys it and spawns particles at
	/// its position.
	/// </summary>
	private Transform currentMerchant;
	private SoundManager mSoundManager;
	/// <summary>
	/// True only while the store was opened by a merchant. HideCurrentDialog uses it to decide
	/// between reopening the store and resuming play in the level-4 weapon offer.
	/// </summary>
	private bool isStoreOpened;

	// Use this for initialization
	void Start () {
		// The level starts paused and only switches to Level_Play when the objective dialog is
		// dismissed.
		GameConstants.currentGameState = GameConstants.Level_Paused;
		// Cleared so that Update keeps polling SetPlayerSettings until the player object has been
		// spawned.
		mPlayerController = null;
		mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		mSoundManager.PlayMusic(mSoundManager.bkg1);
		mPlayerPic.GetComponent<Image> ().sprite = playerPics [GameConstants.currentPlayer];


		// The per-level counters are reset here, and ShowLevelCompleteDialog later adds them to
		// the persistent totals.
		GameConstants.collectCoinsInLevel = 0;
		GameConstants.collectGemsInLevel = 0;

		mGemsConvertInFd = mGemsForConvert.GetComponent<InputField>();
		mGemsConvertInFd.keyboardType = TouchScreenKeyboardType.NumberPad;
		// Integer-only input means that CalculateGemsIntoCoins and GemsConvertedIntoCoins mostly
		// receive digits, but they still use TryParse because the field can be empty or hold just
		// a sign.
		mGemsConvertInFd.characterValidation = InputField.CharacterValidation.Integer;
		mCoinsConvertTxt = mCoinsForConvert.GetComponent<Text>();
		mGemsLimitTxt = mGemsLimitInConvertion.GetComponent<Text>();
		mCoinsCollectTxt = mCoinsCollectInHUD.GetComponent<Text>();
		mGemsCollectTxt = mGemsCollectInHUD.GetComponent<Text>();

		// Objective_Texts is indexed by level and then by objective slot 0 to 2, so every level
		// needs all three entries.
		mObjective1.GetComponent<Text>().text = GameConstants.Objective_Texts[GameConstants.currentLevel,0];
		mObjective2.GetComponent<Text>().text = GameConstants.Objective_Texts[GameConstants.currentLevel,1];
		mObjective3.GetComponent<Text>().text = GameConstants.Objective_Texts[GameConstants.currentLevel,2];

		mHUDMenu.gameObject.SetActive (false);
		mMap.gameObject.SetActive (false);

		// The objective menu appears after a one-second delay, and dismissing it through
		// HideObjectiveDialog is what starts play.
		StartCoroutine (showObjectiveDialog ());

		ConsoliAds.Instance.LogScreen ("GamePlay:Level:" + GameConstants.currentLevel);
	}
	
	// Update is called once per frame
	void Update () {
		// Escape closes only the topmost layer. The store is checked first, then rate-us, pause,
		// end-of-level screens, the purchase sub-dialogs, the objective, and only during active
		// play does it pause. Changing this order would let one key press close a menu that sits
		// underneath another.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (mStoreMenu.gameObject.activeSelf) {
				HideStore ();
			} else if (mRateUsMenu.gameObject.activeSelf) {
				mRateUsMenu.gameObject.SetActive (false);
			} else if (mPauseMenu.gameObject.activeSelf) {
				ResumeGame ();
			} else if (mLevelFailMenu.gameObject.activeSelf || mLevelCompleteMenu.gameObject.activeSelf) {
				Home ();
			} else if (mHealthMenu.gameObject.activeSelf || mVisiblePowerMenu.gameObject.activeSelf || mWeaponsMenu.gameObject.activeSelf ||
			         mFuelMenu.gameObject.activeSelf || mInAppMenu.gameObject.activeSelf || 
			         mConvertGemsIntoCoinsMenu.gameObject.activeSelf || mNeedToBuyCoinsAndGemsDialog.gameObject.activeSelf) {

				// This call has to come before the SetActive(false) lines, because its level-4
				// check reads which dialogs are still active.
				HideCurrentDialog (mWeaponsMenu.gameObject);	// as a dialog's Close does, which also ends level 4's weapon offer
				mHealthMenu.gameObject.SetActive (false);
				mVisiblePowerMenu.gameObject.SetActive (false);
				mWeaponsMenu.gameObject.SetActive (false);
				mFuelMenu.gameObject.SetActive (false);
				mInAppMenu.gameObject.SetActive (false);
				mConvertGemsIntoCoinsMenu.gameObject.SetActive (false);
				mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive (false);

			} else if (mObjectiveMenu.gameObject.activeSelf) {
				HideObjectiveDialog ();
			} else if (GameConstants.currentGameState == GameConstants.Level_Play) {
				PauseGame ();
			}
		}

		// Polled every frame, but once the player has been found mPlayerController is no longer
		// null and the search stops.
		if (mPlayerController == null) {
			SetPlayerSettings ();
		}


	}

	private void SetPlayerSettings()
	{
		// Finds the player by its exact object name. If it has not spawned yet, nothing is bound
		// and the call is retried on a later frame.
		GameObject mPlayer = GameObject.Find ("Player");
		if (mPlayer != null) {
			mPlayerController = mPlayer.GetComponent<PlayerController> ();
			playerHealthBarSlider = mPlayerHealthBar.GetComponent<Slider> ();
			// The slider maxima are taken from the player's values at bind time, so a full bar
			// means the health and fuel the player had when first found.
			playerHealthBarSlider.maxValue = mPlayerController.getPlayerHealth ();
			
			playerTorchSlider = mPlayerTorch.GetComponent<Slider> ();
			playerTorchSlider.maxValue = mPlayerController.getPlayerTorchFuel();
			
			playerVisibilitySlider = mPlayerVisibilityCounter.GetComponent<Slider> ();
			// The visibility bar starts as 1 out of 1 and is rescaled by UseInvisiblePower when
			// paid time is spent.
			playerVisibilitySlider.value = playerVisibilitySlider.maxValue = 1f;
		}
	}
	
	void LateUpdate() {
		// Unity object truthiness: this is false until SetPlayerSettings has bound the sliders,
		// which keeps mPlayerController from being dereferenced while it is still null.
		if (playerHealthBarSlider) {
			playerHealthBarSlider.value = mPlayerController.getPlayerHealth ();
			playerTorchSlider.value = mPlayerController.getPlayerTorchFuel();
			// The bar shows the maximum minus the player's visibility counter. With a maximum of
			// 30 and a counter of 10 it reads 20.
			playerVisibilitySlider.value = playerVisibilitySlider.maxValue - mPlayerController.getVisibilityCounter ();
		}
		// The coin and gem counters refresh every frame whether or not the player is bound.
		mCoinsCollectTxt.text = GameConstants.collectCoinsInLevel+"";
		mGemsCollectTxt.text = GameConstants.collectGemsInLevel+"";
	}
	
	public void UseInvisiblePower()
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		
		mVisblePowerBtn.gameObject.SetActive (false);
		
		// All banked paid invisibility time is spent at once. The slider maximum is then set to
		// the new counter, so the bar is scaled to this purchase.
		mPlayerController.setVisibilityCounter (GameConstants.paidVisiblePowerTime);
		playerVisibilitySlider.maxValue = mPlayerController.getVisibilityCounter ();
		mPlayerVisibilityCounter.gameObject.SetActive (true);
		
		// The bank is reset to zero and persisted, so the button only reappears after another gem
		// purchase in AddVisiblePowerOnGems.
		GameConstants.paidVisiblePowerTime = 0;
		PlayerPrefs.SetInt("PaidVisiblePowerTime", GameConstants.paidVisiblePowerTime);
		PlayerPrefs.Save();

		mPlayerController.showInvisiblePower();
	}
	
	public void PlayerAttacking()
	{
		mPlayerController.Attacking ();
	}

	/// <summary>
	/// Cycles forward through the unlocked weapons, with -1 meaning fists. The hard-coded wrap
	/// above index 2 and the fists sprite at index 3 both assume three weapon slots. A null button
	/// is accepted so that HideCurrentDialog can call this without one.
	/// </summary>
	public void ShowNextWeapon(GameObject pCurrentBtn)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);

		if (pCurrentBtn != null) {
			pCurrentBtn.GetComponent<Button> ().interactable = false;
		}

		// Coming from the last slot always drops back to fists.
		if (GameConstants.currentWeapon == GameConstants.unlockedWeapons.Length - 1) {
			GameConstants.currentWeapon = -1;
			mHitBtn.GetComponent<Image> ().sprite = weaponsPics [3];
		} else {
			GameConstants.currentWeapon += 1;

			int m_WeapLoopCheck = 0;
			bool previousUnLock = false;
			// Records whether the weapon just left was unlocked. After a full wrap, that flag
			// chooses fists instead of looping back round to an earlier weapon.
			if(GameConstants.currentWeapon >= 1 && GameConstants.currentWeapon <= 3 )
			{
				if(GameConstants.unlockedWeapons[GameConstants.currentWeapon -1])
				{
					previousUnLock = true;
				}
			}


			// Searches at most unlockedWeapons.Length slots. Example with only weapon 1 unlocked
			// and weapon 1 selected: it checks 2, wraps to 0, then finds 1 on the third pass.
			// Because the count is 3 and previousUnLock is true, the result is fists.
			while(m_WeapLoopCheck < GameConstants.unlockedWeapons.Length)
			{
				m_WeapLoopCheck ++;
				if(GameConstants.currentWeapon > 2)
				{
					GameConstants.currentWeapon = 0;
				}
				if(GameConstants.unlockedWeapons[GameConstants.currentWeapon])
				{
					break;
				}
				GameConstants.currentWeapon += 1;
			}

			// From fists with nothing unlocked, the loop ends with currentWeapon at 3, which is
			// past the array, so this also falls back to fists.
			if((m_WeapLoopCheck >= 3 && previousUnLock) || GameConstants.currentWeapon >= GameConstants.unlockedWeapons.Length)
			{
				GameConstants.currentWeapon = -1;
				mHitBtn.GetComponent<Image> ().sprite = weaponsPics [3];
			}else if (GameConstants.currentWeapon >= 0) {
				mHitBtn.GetComponent<Image> ().sprite = weaponsPics [GameConstants.currentWeapon];
			}else {
				mHitBtn.GetComponent<Image> ().sprite = weaponsPics [3];	// for fists
			}
		}
		// The selection is applied to the player only after currentWeapon and the button sprite
		// have been settled.
		mPlayerController.ChangeWeapon ();


		if (pCurrentBtn != null) {
			pCurrentBtn.GetComponent<Button> ().interactable = true;
		}
		ConsoliAds.Instance.LogScreen("Weapon:Selected:" + GameConstants.currentWeapon);
	}

	/// <summary>
	/// Mirror of ShowNextWeapon going backwards, with -1 as fists. Unlike ShowNextWeapon, it
	/// dereferences pCurrentBtn without a check, so callers must pass a real button.
	/// </summary>
	public void ShowPreviousWeapon(GameObject pCurrentBtn)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);

		pCurrentBtn.GetComponent<Button> ().interactable = false;

		// From weapon 0 the step back is to fists. From fists (-1) the index becomes -2 and the
		// loop wraps it to 2, so the search starts at the highest slot.
		if (GameConstants.currentWeapon == 0) {
			GameConstants.currentWeapon = -1;
			mHitBtn.GetComponent<Image> ().sprite = weaponsPics [3];
		} else {
			GameConstants.currentWeapon -= 1;

			int m_WeapLoopCheck = 0;
			bool nextUnLock = false;
			if(GameConstants.currentWeapon >= 0 && GameConstants.currentWeapon <= 1)
			{
				if(GameConstants.unlockedWeapons[GameConstants.currentWeapon + 1])
				{
					nextUnLock = true;
				}
			}
			
			
			while(m_WeapLoopCheck < GameConstants.unlockedWeapons.Length)
			{
				m_WeapLoopCheck ++;
				if(GameConstants.currentWeapon <= -1)
				{
					GameConstants.currentWeapon = 2;
				}
				if(GameConstants.unlockedWeapons[GameConstants.currentWeapon])
				{
					break;
				}
				GameConstants.currentWeapon -= 1;
			}
			
			// If nothing is unlocked, the loop ends at -1, and the final else shows the fists
			// sprite.
			if(m_WeapLoopCheck >= 3 && nextUnLock)
			{
				GameConstants.currentWeapon = -1;
				mHitBtn.GetComponent<Image> ().sprite = weaponsPics [3];
			}else if (GameConstants.currentWeapon >= 0) {
				mHitBtn.GetComponent<Image> ().sprite = weaponsPics [GameConstants.currentWeapon];
			}else {
				mHitBtn.GetComponent<Image> ().sprite = weaponsPics [3];	// for fists
			}
		}

		mPlayerController.ChangeWeapon ();

		pCurrentBtn.GetComponent<Button> ().interactable = true;
		ConsoliAds.Instance.LogScreen("Weapon:Selected:" + GameConstants.currentWeapon);
	}

	public void GotHit()
	{
		// Applies a fixed 10 points of damage through the player controller.
		mPlayerController.GotHitting (10);
	}

	public void Jump()
	{
		mPlayerController.Jumping ();	
	}

	/// <summary>
	/// Toggles the map. Pause and the end-of-level screens hide it explicitly again.
	/// </summary>
	public void ShowMap()
	{
		mMap.gameObject.SetActive (!mMap.gameObject.activeSelf);
	}

	public void PauseGame()
	{
		ConsoliAds.Instance.LogScreen ("PauseGame");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mSoundManager.PlayMusic (mSoundManager.bkg3);

		// The state is changed before the HUD is hidden. Escape only reaches PauseGame while the
		// state is Level_Play, so this also blocks a second pause.
		GameConstants.currentGameState = GameConstants.Level_Paused;
		mHUDMenu.gameObject.SetActive (false);
		mMap.gameObject.SetActive (false);

		mPauseMenu.gameObject.SetActive (true);
	}

	public void ResumeGame()
	{
		ConsoliAds.Instance.LogScreen ("ResumeGame");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mSoundManager.PlayMusic (mSoundManager.bkg1);
		
		GameConstants.currentGameState = GameConstants.Level_Play;
		
		mPauseMenu.gameObject.SetActive (false);
		
		mHUDMenu.gameObject.SetActive (true);	
		mMap.gameObject.SetActive (true);
	}

	public void RestartGame()
	{
		ConsoliAds.Instance.LogScreen ("RestartGame");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// Invisibility is switched off before the scene changes. The loading screen then loads the
		// scene named in Current_Scene, which here is gameplay again.
		mPlayerController.HideInvisiblePower ();
		GameConstants.currentGameState = GameConstants.None;
		GameConstants.Current_Scene = GameConstants.Game_Play_Screen;
		SceneManager.LoadScene (GameConstants.Loading_Screen);
	}

	public void Home()
	{
		ConsoliAds.Instance.LogScreen ("BackToHome");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mPlayerController.HideInvisiblePower ();
		GameConstants.currentGameState = GameConstants.None;
		// Same route as RestartGame, but the target scene is the home screen.
		GameConstants.Current_Scene = GameConstants.Home_Screen;
		SceneManager.LoadScene (GameConstants.Loading_Screen);
	}

	public void NextLevel()
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mPlayerController.HideInvisiblePower ();

		// The state is set to None before the asynchronous load, so Escape handling, which checks
		// for Level_Play, will not pause during the transition.
		GameConstants.currentGameState = GameConstants.None;
		GameConstants.currentLevel++;
		GameConstants.isShowLevelSelection = true;
		GameConstants.currentLevel = 0;			//not to show levels stuff currently
		GameConstants.Current_Scene = GameConstants.Home_Screen;
		SceneManager.LoadSceneAsync (GameConstants.Loading_Screen);
		ConsoliAds.Instance.LogScreen ("NextLevel:" + GameConstants.currentLevel);
	}

	public void ShowLevelCompleteDialog()
	{
		ConsoliAds.Instance.LogScreen ("LevelCompleted:" + GameConstants.currentLevel);

		// Setting Level_Success right away stops Escape from pausing over the result screen.
		GameConstants.currentGameState = GameConstants.Level_Success;
		mSoundManager.PlayMusic (mSoundManager.mLevelComplete);
		showAds ();
		mHUDMenu.gameObject.SetActive (false);
		mMap.gameObject.SetActive (false);
		mLevelCompleteMenu.gameObject.SetActive (true);

		StartCoroutine (showCountDigitAnimation (GameConstants.collectCoinsInLevel, 
		                                         mCoinsCollectInLevelCompleteDialog.GetComponent<Text> ()));
		StartCoroutine (showCountDigitAnimation (GameConstants.collectGemsInLevel, 
		                                         mGemsCollectInLevelCompleteDialog.GetComponent<Text> ()));
		// The bonus is 100 coins per enemy killed. For example, 350 collected coins and 4 kills
		// show 400 as the bonus and add 750 to the coins in hand.
		StartCoroutine (showCountDigitAnimation (100 * GameConstants.totalEnemiesKilledInCurrentLevel, 
		                                         mBonusInLevelCompleteDialog.GetComponent<Text> ()));

		GameConstants.currentCoinsInHand += (GameConstants.collectCoinsInLevel + 
		                                     (100 * GameConstants.totalEnemiesKilledInCurrentLevel));

		GameConstants.currentGemInHand += GameConstants.collectGemsInLevel;

		PlayerPrefs.SetInt ("CoinsInHand", GameConstants.currentCoinsInHand);
		PlayerPrefs.SetInt ("GemsInHand", GameConstants.currentGemInHand);

		// The unlocked level only moves forward. Replaying an earlier level, where currentLevel is
		// below unlockedLevel, leaves it unchanged.
		if (GameConstants.currentLevel < GameConstants.Total_Levels_In_Game && GameConstants.currentLevel >= GameConstants.unlockedLevel) {
			GameConstants.unlockedLevel = GameConstants.currentLevel + 1;	
			PlayerPrefs.SetInt("unlockedLevel", GameConstants.unlockedLevel);
		}

		// The next-level button is hidden once the final level is reached.
		if (GameConstants.currentLevel >= GameConstants.Total_Levels_In_Game) {
			mNextLevelBtn.gameObject.SetActive(false);
		}

		PlayerPrefs.Save ();

		// The rate-us prompt opens on top of the complete screen only after level 3.
		if (GameConstants.currentLevel == 3) {
			mRateUsMenu.gameObject.SetActive (true);
		}
	}

	public void ShowLevelFailedDialog()
	{
		ConsoliAds.Instance.LogScreen ("LevelFailed:" + GameConstants.currentLevel);
		GameConstants.currentGameState = GameConstants.Level_Failed;
		mSoundManager.PlayMusic (mSoundManager.mLevelFailed);
		showAds ();
		// The fail menu appears 3.5 seconds later, and in the meantime the HUD stays visible.
		StartCoroutine (showLevelFailed ());
	}

	private IEnumerator showLevelFailed ()
	{
		yield return new WaitForSeconds (3.5f);
		
		mHUDMenu.gameObject.SetActive (false);
		mMap.gameObject.SetActive (false);
		mLevelFailMenu.gameObject.SetActive (true);
	}

	public void ShowStoreDialog(Transform pMerchant)
	{
		// Marks the store as opened by a merchant, so sub-dialogs closed through HideCurrentDialog
		// return to the store.
		isStoreOpened = true;
		ConsoliAds.Instance.LogScreen ("Store:");
		GameConstants.currentGameState = GameConstants.Level_Paused;
		currentMerchant = pMerchant;
		StartCoroutine (ShowMerchantInGame (pMerchant));
	}

	public void HideStore()
	{
		isStoreOpened = false;
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mSoundManager.PlayMusic (mSoundManager.bkg1);

		GameConstants.currentGameState = GameConstants.Level_Play;

		mStoreMenu.gameObject.SetActive (false);

		mHUDMenu.gameObject.SetActive (true);
		mMap.gameObject.SetActive (true);
		
		if (currentMerchant != null) {
			// A merchant is single-use: closing its store replaces it with particles and clears
			// the player's merchant flag.
			Instantiate (mMerchantParticals, currentMerchant.position, Quaternion.identity);
			Destroy (currentMerchant.gameObject);
			mPlayerController.setMerchantAppear (false);
		}
	}
	
	public void ShowFuelDialog()
	{
		mStoreMenu.gameObject.SetActive (false);
		ConsoliAds.Instance.LogScreen ("Store:FuelDialog");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mFuelMenu.gameObject.SetActive (true);
		UpdateCoinsAndGemsText ();
	}

	public void ShowInvisiblePowerDialog()
	{
		mStoreMenu.gameObject.SetActive (false);
		ConsoliAds.Instance.LogScreen ("Store:InvisiblePowerDialog");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mVisiblePowerMenu.gameObject.SetActive (true);
		UpdateCoinsAndGemsText ();
	}


	public void ShowWeaponsDialog()
	{
		mStoreMenu.gameObject.SetActive (false);
		ConsoliAds.Instance.LogScreen ("Store:WeaponDialog");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// Child i of mWeapons belongs to weapon i. Its first child is shown while the weapon is
		// still locked.
		for (int i = 0; i < GameConstants.unlockedWeapons.Length; i++) {
			if (GameConstants.unlockedWeapons[i]) {
				mWeapons.GetChild (i).GetChild (0).gameObject.SetActive (false);
			} else {
				mWeapons.GetChild (i).GetChild (0).gameObject.SetActive (true);
			}
		}
		mWeaponsMenu.gameObject.SetActive (true);
		UpdateCoinsAndGemsText ();
	}

	public void ShowHealthDialog()
	{
		mStoreMenu.gameObject.SetActive (false);
		ConsoliAds.Instance.LogScreen ("Store:HealthDialog");
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		mHealthMenu.gameObject.SetActive (true);		
		UpdateCoinsAndGemsText ();
	}

	public void HideCurrentDialog(GameObject pCurrentDialog)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// Every way out of level 4's weapon offer (its Close, or closing the need-to-buy, in-app or conversion dialog it led to) resumes play.
		if (GameConstants.currentLevel == GameConstants.Weapon_Introduced_Level && !isStoreOpened && (mWeaponsMenu.gameObject.activeSelf || mNeedToBuyCoinsAndGemsDialog.gameObject.activeSelf ||
		                                                          mInAppMenu.gameObject.activeSelf || mConvertGemsIntoCoinsMenu.gameObject.activeSelf)) {
			mHUDMenu.gameObject.SetActive(true);
			mMap.gameObject.SetActive (true);
			GameConstants.currentGameState = GameConstants.Level_Play;

			// If weapon 0 was bought during the offer, it is equipped straight away. The null
			// button keeps ShowNextWeapon from touching any button state.
			if(GameConstants.unlockedWeapons[0])
			{
				ShowNextWeapon(null);
			}
		}
		pCurrentDialog.SetActive (false);
		// Reopens the store only when a merchant opened it. In the level-4 offer the store stays
		// hidden.
		mStoreMenu.gameObject.SetActive (isStoreOpened);
	}

	public void AddExtraFuelOnCoins(GameObject pFuelPercentIndex)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// The item index comes from the button object's name, so each option must be named with a
		// plain integer, or int.Parse throws.
		int mFuelIndex = int.Parse (pFuelPercentIndex.name);
		// The cost is deducted and saved before the fuel is applied. A shortfall closes this
		// dialog and opens the need-to-buy dialog instead.
		if (GameConstants.currentCoinsInHand - GameConstants.Required_Coins_For_Fuel_Percent [mFuelIndex] >= 0) {
			GameConstants.currentCoinsInHand -= GameConstants.Required_Coins_For_Fuel_Percent [mFuelIndex];
			PlayerPrefs.SetInt ("CoinsInHand", GameConstants.currentCoinsInHand);
			PlayerPrefs.Save ();
			// Hiding the bought option means each option can be bought only once while this dialog
			// instance is alive.
			pFuelPercentIndex.SetActive (false);

			ConsoliAds.Instance.LogScreen("Store:FuelSelected:" + mFuelIndex);

			mSoundManager.PlaySound(mSoundManager.selectionSoundClip);
		} else {
			mFuelMenu.gameObject.SetActive (false);
			mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive (true);
			return;
		}
		UpdateCoinsAndGemsText();
		// The fuel added is a percentage of the level's maximum, using integer division, and it is
		// capped at that maximum. With a maximum of 200, a 25 percent option and 180 current fuel,
		// it adds 50 and then caps at 200.
		int mCurrentFuel = mPlayerController.getPlayerTorchFuel () + ((GameConstants.playerTorchInEachLevel [GameConstants.currentLevel] * GameConstants.Get_Fuel_On_Coins [mFuelIndex]) / 100);

		if (mCurrentFuel > GameConstants.playerTorchInEachLevel [GameConstants.currentLevel]) {
			mPlayerController.setPlayerTorchFuel (GameConstants.playerTorchInEachLevel [GameConstants.currentLevel]);
		} else {
			mPlayerController.setPlayerTorchFuel (mCurrentFuel);
		}
	}

	public void AddVisiblePowerOnGems(GameObject pVisiblePowerIndex)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		
		int mVisiblePowerIndex = int.Parse (pVisiblePowerIndex.name);
		if (GameConstants.currentGemInHand - GameConstants.Required_Gems_For_Invisible_Power [mVisiblePowerIndex] >= 0) {
			GameConstants.currentGemInHand -= GameConstants.Required_Gems_For_Invisible_Power [mVisiblePowerIndex];

			// Gem purchases only add to the invisibility bank. The time is spent later, all at
			// once, by UseInvisiblePower.
			GameConstants.paidVisiblePowerTime += GameConstants.Get_Invisible_Power_On_Gems[mVisiblePowerIndex];
			
			PlayerPrefs.SetInt ("GemsInHand", GameConstants.currentGemInHand);
			PlayerPrefs.SetInt ("PaidVisiblePowerTime", GameConstants.paidVisiblePowerTime);
			PlayerPrefs.Save ();

			// Shows the use-power button now that the bank holds time.
			mVisblePowerBtn.gameObject.SetActive(true);
			pVisiblePowerIndex.SetActive (false);

			ConsoliAds.Instance.LogScreen("Store:VisiblePowerSelected:" + mVisiblePowerIndex);
			
			mSoundManager.PlaySound(mSoundManager.selectionSoundClip);
		} else {
			mVisiblePowerMenu.gameObject.SetActive (false);
			mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive (true);
			return;
		}
		UpdateCoinsAndGemsText();
	}

	public void AddWeaponOnGems(GameObject pWeaponIndex)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);

		int pWeaponNo = int.Parse (pWeaponIndex.name);

		// During the level-4 offer outside a merchant store, only weapon 0 can be bought, and the
		// other buttons do nothing.
		if (GameConstants.currentLevel == GameConstants.Weapon_Introduced_Level && !isStoreOpened && pWeaponNo > 0) {
			return;
		}

		// Already-owned weapons are ignored, so no gems are charged twice.
		if (GameConstants.unlockedWeapons [pWeaponNo]) {
			return;
		}

		if (GameConstants.currentGemInHand - GameConstants.Required_Gems_For_Weapon [pWeaponNo] >= 0) {
			GameConstants.currentGemInHand -= GameConstants.Required_Gems_For_Weapon [pWeaponNo];
			
			GameConstants.unlockedWeapons [pWeaponNo] = true;
			
			PlayerPrefs.SetInt ("GemsInHand", GameConstants.currentGemInHand);
			PlayerPrefs.SetInt ("Weapon" + pWeaponNo, 1);		// displaying true as 1 and false as 0
			PlayerPrefs.Save ();

			mWeapons.GetChild (pWeaponNo).GetChild (0).gameObject.SetActive (false);

			if (GameConstants.currentLevel == GameConstants.Weapon_Introduced_Level && !isStoreOpened) {
				// Stops the looping scale pulse that HideObjectiveDialog attached to the offered
				// weapon and restores its normal scale.
				pWeaponIndex.GetComponent<iTween> ().enabled = false;
				pWeaponIndex.transform.localScale = new Vector3(1f,1f,1f);
			}
			mSoundManager.PlaySound(mSoundManager.selectionSoundClip);
			ConsoliAds.Instance.LogScreen("Store:WeaponSelected:" + pWeaponNo);
		} else {
			mWeaponsMenu.gameObject.SetActive (false);
			mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive (true);
			return;
		}
		UpdateCoinsAndGemsText();
	}

	public void AddExtraHealthOnCoins(GameObject pHealthPercentIndex)
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		int mHealthIndex = int.Parse (pHealthPercentIndex.name);
		if (GameConstants.currentCoinsInHand - GameConstants.Required_Coins_For_Health_Percent [mHealthIndex] >= 0) {
			GameConstants.currentCoinsInHand -= GameConstants.Required_Coins_For_Health_Percent [mHealthIndex];
			PlayerPrefs.SetInt ("CoinsInHand", GameConstants.currentCoinsInHand);
			PlayerPrefs.Save ();
			pHealthPercentIndex.SetActive (false);

			ConsoliAds.Instance.LogScreen("Store:HealthSelected:" + mHealthIndex);

			mSoundManager.PlaySound(mSoundManager.selectionSoundClip);
		} else {
			mHealthMenu.gameObject.SetActive (false);
			mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive (true);
			return;
		}
		UpdateCoinsAndGemsText();
		
		// Works the same way as the fuel purchase: the health added is a percentage of the level's
		// maximum and is capped at it. With a maximum of 100, a 50 percent option and 70 health,
		// the result is 100.
		int mCurrentHealth = mPlayerController.getPlayerHealth () + ((GameConstants.playerHealthInEachLevel [GameConstants.currentLevel] * GameConstants.Get_Health_On_Coins [mHealthIndex]) / 100);
		
		if (mCurrentHealth > GameConstants.playerHealthInEachLevel [GameConstants.currentLevel]) {
			mPlayerController.setPlayerHealth (GameConstants.playerHealthInEachLevel [GameConstants.currentLevel]);
		} else {
			mPlayerController.setPlayerHealth (mCurrentHealth);
		}
	}


	public void ShowInAppDialog()
	{
		mStoreMenu.gameObject.SetActive (false);
		ConsoliAds.Instance.LogScreen ("Store:InApp:");

		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// Can be reached from the need-to-buy dialog, which is closed here so that only one dialog
		// stays open.
		mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive (false);
		mInAppMenu.gameObject.SetActive (true);		
		UpdateCoinsAndGemsText ();
	}


	public void BuyInAppItem(int pItemID)
	{
		ConsoliAds.Instance.LogScreen ("Store:InApp:Buy:com.example.castle.survival.escape.mission." + GameConstants.In_App_Packages[pItemID]);
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// The product ID is a fixed prefix plus the package name. PurchasedSuccess must build the
		// same string to match the callback.
		GSSInAppPurchases.PurchaseItem ("com.example.castle.survival.escape.mission."+GameConstants.In_App_Packages[pItemID], this);
	}


	public void ShowConverGemsIntoCoinsDialog()
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		// With no gems there is nothing to convert, so the dialog does not open.
		if (GameConstants.currentGemInHand <= 0) {
			return;
		}
		mInAppMenu.gameObject.SetActive (false);
		mConvertGemsIntoCoinsMenu.gameObject.SetActive (true);
		UpdateCoinsAndGemsText ();
	}

	public void CalculateGemsIntoCoins()
	{
		int mConvertGems;
		// Runs while the player types. It only previews the result: the converted coins and the
		// predicted balances are shown, but nothing is changed until GemsConvertedIntoCoins.
		if (int.TryParse(mGemsConvertInFd.text, out mConvertGems) && mConvertGems >= 0) {
			if(mConvertGems <= GameConstants.currentGemInHand)
			{
				// For example, 3 gems show 3 times Default_Gems_In_Coins_Rate, formatted with
				// thousands separators.
				mCoinsConvertTxt.text = (mConvertGems * GameConstants.Default_Gems_In_Coins_Rate).ToString("n0");
				PredictCoinsAndGemsText (mConvertGems);
				mGemsLimitTxt.text = string.Empty;
			}else
			{
				// An amount over the gems in hand restores the real balances and shows how many
				// gems are available.
				UpdateCoinsAndGemsText ();
				mGemsLimitTxt.text = "You've just "+GameConstants.currentGemInHand.ToString("n0") +" Gem(s) in your hand.";
			}
		}
	}

	public void GemsConvertedIntoCoins ()
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		int mConvertGems;
		// The input is checked again here, because the field may have changed after the last
		// preview. Invalid amounts are ignored silently.
		if (int.TryParse(mGemsConvertInFd.text, out mConvertGems) && mConvertGems >= 0 && mConvertGems <= GameConstants.currentGemInHand) {
			GameConstants.currentGemInHand -= mConvertGems;
			GameConstants.currentCoinsInHand += mConvertGems * GameConstants.Default_Gems_In_Coins_Rate;
			
			PlayerPrefs.SetInt ("CoinsInHand", GameConstants.currentCoinsInHand);
			PlayerPrefs.SetInt ("GemsInHand", GameConstants.currentGemInHand);
			PlayerPrefs.Save ();
			
			UpdateCoinsAndGemsText ();
		}
	}

	public void showChestCamera(Transform pChest)
	{
		// Points the chest camera at the chest and switches it off again five seconds later.
		mChestCam.GetComponent<SmoothChestFollow>().setTarget (pChest);
		mChestCam.gameObject.SetActive (true);
		StartCoroutine (HideChestCamera ());
	}

	private IEnumerator HideChestCamera()
	{
		yield return new WaitForSeconds (5f);
		mChestCam.gameObject.SetActive (false);
	}


	public void RateUS (Transform pCurrentMenu)
	{
		ConsoliAds.Instance.LogScreen ("RateUs");
		// Hides whichever menu was passed, then opens the store listing.
		pCurrentMenu.gameObject.SetActive (false);
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);
		Application.OpenURL ("market://details?id=com.example.castle.survival.escape.mission");
	}

	public void HideObjectiveDialog()
	{
		mSoundManager.PlaySound (mSoundManager.buttonSoundClip);

		// Binds the sliders in case Update has not yet done so, before play begins.
		SetPlayerSettings ();

		GameConstants.currentGameState = GameConstants.Level_Play;
		mObjectiveMenu.gameObject.SetActive(false);
		mHUDMenu.gameObject.SetActive (true);
		mMap.gameObject.SetActive (true);

		// The level-4 weapon offer is shown only once, because the flag is saved before the player
		// buys anything. It re-pauses the game and hides the HUD that was just shown.
		if (GameConstants.currentLevel == GameConstants.Weapon_Introduced_Level && PlayerPrefs.GetInt("IsWeaponBuyed",0) == 0) {
			mHUDMenu.gameObject.SetActive(false);
			mMap.gameObject.SetActive (false);

			GameConstants.currentGameState = GameConstants.Level_Paused;

			PlayerPrefs.SetInt("IsWeaponBuyed",1);
			PlayerPrefs.Save();

			mWeapons.GetChild(0).GetComponent<ButtonAnimation>().enabled = false;
			// The offered weapon is drawn enlarged by 0.5 on each axis and scales back over 2
			// seconds in a loop until AddWeaponOnGems stops it.
			Vector3 scale = new Vector3(mWeapons.GetChild(0).localScale.x + 0.5f,mWeapons.GetChild(0).localScale.y + 0.5f,mWeapons.GetChild(0).localScale.z + 0.5f);
			iTween.ScaleFrom(mWeapons.GetChild(0).gameObject, iTween.Hash(
				"scale",scale,"time",2f,"looptype",iTween.LoopType.loop));
			ShowWeaponsDialog();
		}
	}

	/// <summary>
	/// Blinks a cursor, then counts up in steps of 100 from 1. For a target of 250 it shows 1, 101
	/// and 201. The loop leaves i at 301, which is at least 250, so the exact 250 is shown last.
	/// </summary>
	IEnumerator showCountDigitAnimation (int pMaxLimit, Text pTxt)
	{
		yield return new WaitForSeconds (.5f);
		pTxt.text = "_";
		yield return new WaitForSeconds (.1f);
		pTxt.text = " ";
		yield return new WaitForSeconds (.1f);
		pTxt.text = "_";
		yield return new WaitForSeconds (.1f);
		pTxt.text = " ";
		yield return new WaitForSeconds (.1f);

		pTxt.text = string.Empty;

		int i;
		for (i = 1; i <= pMaxLimit; i+= 100) {
			pTxt.text = i+"";
			yield return new WaitForSeconds (.0001f);
		}

		// The loop only ends when i exceeds pMaxLimit, so this always writes the exact total. A
		// total of 0 skips the loop and shows 0.
		if (i >= pMaxLimit) {
			pTxt.text = pMaxLimit+"";
		}
	}

	private IEnumerator showObjectiveDialog()
	{
		yield return new WaitForSeconds (1f);
		
		mObjectiveMenu.gameObject.SetActive (true);
	}

	IEnumerator ShowMerchantInGame (Transform pMerchant)
	{
	    // Releasing the joystick first stops movement input carrying on while the store is open.
	    mJoyStick.GetComponent<SimpleJoystick>().OnPointerUp(null);
		mHUDMenu.gameObject.SetActive (false);
		mMap.gameObject.SetActive (false);

		// Timed sequence: the HUD is hidden, the merchant plays its interact animation after 1.2
		// seconds, and the store opens 2 seconds after that.
		yield return new WaitForSeconds (1.2f);

		mSoundManager.PlayVoiceOverSound (mSoundManager.buttonSoundClip);
		pMerchant.GetComponent<Animation> ().CrossFade ("Interact");
		yield return new WaitForSeconds (2f);
		mSoundManager.PlayMusic (mSoundManager.bkg3);
		mStoreMenu.gameObject.SetActive (true);

		// The balances are refreshed only after the store is active, because the tag search below
		// finds active objects only.
		UpdateCoinsAndGemsText ();
	}
	

	public void setPlayerVisibilitySlider(Slider pPlayerVisibilitySlider)
	{
		playerVisibilitySlider = pPlayerVisibilitySlider;
	}

	public Slider getPlayerVisibilitySlider()
	{
		return playerVisibilitySlider;
	}
	
	void UpdateCoinsAndGemsText()
	{
		// FindGameObjectsWithTag only returns active objects, which is why every dialog calls this
		// after activating itself.
		GameObject[] mCoinsText = GameObject.FindGameObjectsWithTag ("CoinsInHand");
		foreach (GameObject mTxtControl in mCoinsText) {
			mTxtControl.GetComponent<Text>().text = GameConstants.currentCoinsInHand.ToString("n0");
			iTween.ScaleFrom(mTxtControl, iTween.Hash("y",1.25f,"time",1f,"looptype", iTween.LoopType.pingPong));
		}

		GameObject[] mGemsText = GameObject.FindGameObjectsWithTag ("GemsInHand");
		foreach (GameObject mTxtControl in mGemsText) {
			mTxtControl.GetComponent<Text>().text = GameConstants.currentGemInHand.ToString("n0");
			iTween.ScaleFrom(mTxtControl, iTween.Hash("y",1.25f,"time",1f,"looptype", iTween.LoopType.pingPong));
		}
	}

	/// <summary>
	/// Shows the balances as if pGems had already been converted, without changing the stored
	/// values.
	/// </summary>
	void PredictCoinsAndGemsText(int pGems)
	{
		GameObject[] mCoinsText = GameObject.FindGameObjectsWithTag ("CoinsInHand");
		foreach (GameObject mTxtControl in mCoinsText) {
			mTxtControl.GetComponent<Text>().text = (GameConstants.currentCoinsInHand + pGems * GameConstants.Default_Gems_In_Coins_Rate).ToString("n0");
			iTween.ShakeScale(mTxtControl, iTween.Hash("x",.15f,"time",1f));
		}
		
		GameObject[] mGemsText = GameObject.FindGameObjectsWithTag ("GemsInHand");
		foreach (GameObject mTxtControl in mGemsText) {
			mTxtControl.GetComponent<Text>().text = (GameConstants.currentGemInHand - pGems).ToString("n0");
			iTween.ShakeScale(mTxtControl, iTween.Hash("x",.15f,"time",1f));
		}
	}

	void PurchasedSuccess(string pSku)
	{
		// Matches the SKU against each package. Indexes 0 to 4 reward coins and 5 onward reward
		// gems. Indexes 4 and 9 multiply the balance by their reward instead of adding to it, so a
		// reward of 2 turns 500 coins into 1000.
		for (int i = 0; i < GameConstants.In_App_Packages.Length; i++) {
			if (pSku == "com.example.castle.survival.escape.mission."+GameConstants.In_App_Packages[i]) {
				if(i<5)
				{
					if(i == 4)
					{
						GameConstants.currentCoinsInHand *= GameConstants.In_App_Rewards[i];
					}else{
						GameConstants.currentCoinsInHand += GameConstants.In_App_Rewards[i];
					}
				}else{
					if(i == 9)
					{
						GameConstants.currentGemInHand *= GameConstants.In_App_Rewards[i];
					}else{
						GameConstants.currentGemInHand += GameConstants.In_App_Rewards[i];
					}
				}
				PlayerPrefs.SetInt("GemsInHand", GameConstants.currentGemInHand);
				PlayerPrefs.SetInt("CoinsInHand" ,GameConstants.currentCoinsInHand);
				PlayerPrefs.Save();
				// Any matched purchase also calls ConsoliGSSUtills.removeAds. An unmatched SKU
				// changes nothing apart from the text refresh below.
				ConsoliGSSUtills.removeAds();
				break;
			}
		}
		UpdateCoinsAndGemsText ();

	}
	
	void showAds ()
	{
		// Ads are shown on the fail and complete screens only while ConsoliGSSUtills.areAdsRemoved
		// reports false.
		if (!ConsoliGSSUtills.areAdsRemoved()) {
			ConsoliAds.Instance.ShowAd(AdNetworks.CHARTBOOST);		
		}		
	}

	/// <summary>
	/// Raises the purchase successful event when the purchased item is practically successful.
	/// </summary>
	/// <param name="sku">Sku.</param>
	public void PurchaseSuccessful(string sku)
	{
		// The reward is granted and saved before the success is logged.
		PurchasedSuccess (sku);
		ConsoliAds.Instance.LogScreen ("InApp:Status:Successful:"+sku);
	}
	
	/// <summary>
	/// Raises the purchase canceled event when the item purchasing is cenceled.
	/// </summary>
	/// <param name="sku">Sku.</param>
	public void PurchaseCanceled(string sku)
	{
	}
}
