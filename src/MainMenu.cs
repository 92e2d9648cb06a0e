/*
 * Drives the main menu scene: intro, player profile choice, level selection, the gem store,
 * gem-to-coin conversion and in-app purchases. Menu panels are shown and hidden by toggling
 * GameObjects. Choices are written to the shared static GameConstants, and balances and unlocks
 * are saved through PlayerPrefs. Picking a level starts the chosen menu player's patrol through
 * MenuPlayerController, then loads the loading scene, which reads GameConstants.Current_Scene.
 * Purchase results come back through the IGSSInAppPurchases callbacks, which update the shared
 * balances and the on-screen totals.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour, IGSSInAppPurchases {
	public Transform mMainMenu, mProfileMenu, mLevelSelectionMenu, playBtn, subMenuBtn;
	public Transform[] players;
	public Sprite[] subMenuBtnSprites; 
	/// <summary>
	/// Tracks whether the sub-menu is open; ShowSubMenu flips it on every call.
	/// </summary>
	private bool isSubMenuOpened; 
	private SoundManager mSoundManager;

	public Transform mMaleActiveBtn, mFemaleActiveBtn, mNeedToBuyCoinsAndGemsDialog;
	public Transform mStoreMenu, mVisiblePowerMenu, mWeaponsMenu, mInAppMenu, mConvertGemsIntoCoinsMenu;
	public Transform mGemsForConvert, mCoinsForConvert, mGemsLimitInConvertion;
	private Text mCoinsCollectTxt, mGemsCollectTxt;
	private InputField mGemsConvertInFd;
	private Text mCoinsConvertTxt, mGemsLimitTxt;
	public Transform mWeapons;
	/// <summary>
	/// Set by ShowStoreDialog and cleared by HideStore; HideCurrentDialog reads it to decide
	/// whether closing a dialog should bring the store panel back.
	/// </summary>
	private bool isStoreOpened;
	
	void Start () {
		mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
		mSoundManager.PlayMusic(0);
		mGemsConvertInFd = mGemsForConvert.GetComponent<InputField>();
		mCoinsConvertTxt = mCoinsForConvert.GetComponent<Text>();
		mGemsLimitTxt = mGemsLimitInConvertion.GetComponent<Text>();

		// The sub-menu button only appears once a level has been started, because LoadLevel sets
		// isGamePlayed.
		if(GameConstants.isGamePlayed){
			subMenuBtn.gameObject.SetActive(true);
		}
		
		// The main menu stays hidden until the showPlayers coroutine decides which panel to open.
		mMainMenu.gameObject.SetActive(false);
		StartCoroutine(showPlayers ());

		// Marks every level up to and including unlockedLevel by hiding child 1 of its button.
		// Levels 0 to 14 are on page 0 and later levels are on page 1, where j restarts at 0. For
		// example, unlockedLevel 16 changes page-0 entries 0 to 14 and page-1 entries 0 and 1.
		for(int i = 0, j = 0; i <= GameConstants.unlockedLevel; i++){
			if(i < 15){
				mLevelSelectionMenu.GetChild(0).GetChild(0).GetChild(0).GetChild(i).GetChild(1).gameObject.SetActive (false);
			}else{
				mLevelSelectionMenu.GetChild(0).GetChild(1).GetChild(0).GetChild(j).GetChild(1).gameObject.SetActive (false);
				j++;
			}
		}
		
		ConsoliGSSUtills.showBanner();
		
		ConsoliAds.Instance.LogScreen("MainMenu");
	}

	/// <summary>
	/// The intro plays a sound and reveals every player model on a fixed timeline, then picks which
	/// panel to open.
	/// </summary>
	private IEnumerator showPlayers () {
		yield return new WaitForSeconds(0.5f);
		mSoundManager.PlaySound(26);
		yield return new WaitForSeconds(0.25f);
		for(int i = 0; i < players.Length; i++){
			players[i].GetChild(0).gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(1f);
		// The flag is cleared so the direct jump to level selection happens only once. It reuses
		// the saved player index, so the profile screen is skipped.
		if(GameConstants.isShowLevelSelection){
			mMainMenu.gameObject.SetActive(false);
			GameConstants.isShowLevelSelection = false;
			SetProfile(GameConstants.currentPlayer);
			PlayerSelected ();
			ShowChartboostAds();
		}else{
			ShowAds();
			mMainMenu.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Resets the selection to player 0. The button and camera steps are the same as SetProfile(0),
	/// but this also plays the button sound and opens the profile panel.
	/// </summary>
	public void Play(){
		mFemaleActiveBtn.gameObject.SetActive(true);
		mMaleActiveBtn.gameObject.SetActive(false);
		Camera.main.GetComponent<SmoothFollowMainMenu>().moveToMale();
		GameConstants.currentPlayer = 0;
		
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mMainMenu.gameObject.SetActive(false);
		mProfileMenu.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Player 1 sends the camera to moveToFemale. Any other index sends it to moveToMale, and the
	/// two active-button objects are toggled the opposite way.
	/// </summary>
	public void SetProfile(int pPlayerSelected){
		GameConstants.currentPlayer = pPlayerSelected;
		if(pPlayerSelected == 1){
			mFemaleActiveBtn.gameObject.SetActive(false);
			mMaleActiveBtn.gameObject.SetActive(true);
			Camera.main.GetComponent<SmoothFollowMainMenu>().moveToFemale();
		}else{
			mFemaleActiveBtn.gameObject.SetActive(true);
			mMaleActiveBtn.gameObject.SetActive(false);
			Camera.main.GetComponent<SmoothFollowMainMenu>().moveToMale();
		}
	}
	
	/// <summary>
	/// Three attack animations, each about 0.583 seconds apart. On the third hit the level
	/// selection opens with page 0 shown and page 1 hidden, and the player returns to idle about
	/// 0.759 seconds later.
	/// </summary>
	private IEnumerator ShowPlayerComboAnimation(int pPlayerIndex){
		players[pPlayerIndex].GetChild(0).GetComponent<Animation>().CrossFade("Unarmed_Attack_A");
		mSoundManager.PlaySound(5);
		yield return new WaitForSeconds(0.583f);
		players[pPlayerIndex].GetChild(0).GetComponent<Animation>().CrossFade("Unarmed_Attack_B");
		mSoundManager.PlaySound(5);
		yield return new WaitForSeconds(0.583f);
		players[pPlayerIndex].GetChild(0).GetComponent<Animation>().CrossFade("Unarmed_Attack_C");
		mSoundManager.PlaySound(6);
		mLevelSelectionMenu.GetChild(0).GetChild(0).gameObject.SetActive(true);
		mLevelSelectionMenu.GetChild(0).GetChild(1).gameObject.SetActive(false);
		mLevelSelectionMenu.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.759f);
		
		players[pPlayerIndex].GetChild(0).GetComponent<Animation>().CrossFade("Indy_Idle");
	}
	
	public void RemoveAds(){
		ConsoliAds.Instance.LogScreen("RemoveAdsBtn");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		// Toggling here closes the sub-menu, which is expected to be open when its buttons are
		// pressed.
		ShowSubMenu();
		// The result arrives later through PurchaseSuccessful or PurchaseCanceled, since this
		// object is passed as the listener.
		GSSInAppPurchases.PurchaseItem("com.vg.castle.survival.escape.mission.removeads", this);
	}
	
	public void MoreGames(){
		ConsoliAds.Instance.LogScreen("MoreGameBtn");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		ShowSubMenu();
		Application.OpenURL(ConsoliAds.Instance.gpMoreAppsURL);
	}
	
	public void RateUs(){
		ConsoliAds.Instance.LogScreen("RateUsBtn");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		ShowSubMenu();
		Application.OpenURL("market://details?id=com.vg.castle.survival.escape.mission");
	}
	
	public void ShowSubMenu(){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		isSubMenuOpened = !isSubMenuOpened;
		if(isSubMenuOpened){
			subMenuBtn.GetComponent<Image>().sprite = subMenuBtnSprites[1];
		}else{
			subMenuBtn.GetComponent<Image>().sprite = subMenuBtnSprites[0];
		}
		subMenuBtn.GetChild(0).gameObject.SetActive(isSubMenuOpened);
	}
	
	/// <summary>
	/// Hides the profile panel and starts the combo animation. That animation opens level
	/// selection, so the panel is not shown here.
	/// </summary>
	public void PlayerSelected(){
		ConsoliAds.Instance.LogScreen("ProfileSelection:Player:" + GameConstants.currentPlayer);
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mProfileMenu.gameObject.SetActive(false);
		StartCoroutine (ShowPlayerComboAnimation(GameConstants.currentPlayer));
	}
	
	public void BackFromProfile(){
		ConsoliAds.Instance.LogScreen("BackFromProfile");
		Camera.main.GetComponent<SmoothFollowMainMenu>().moveToMainTarget();
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mProfileMenu.gameObject.SetActive(false);
		mMainMenu.gameObject.SetActive(true);
	}
	
	public void BackFromLevelSelection(){
		ConsoliAds.Instance.LogScreen("BackFromLevelSelection");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mLevelSelectionMenu.gameObject.SetActive(false);
		mProfileMenu.gameObject.SetActive(true);
		mSoundManager.PlaySound(26);
		SetProfile(GameConstants.currentPlayer);
	}
	
	/// <summary>
	/// The level index comes from the clicked object's name. int.Parse throws if the name is not a
	/// whole number. A level above unlockedLevel only plays the button sound.
	/// </summary>
	public void LoadLevel(GameObject pLevel){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		GameConstants.currentLevel = int.Parse(pLevel.name);
		if(GameConstants.currentLevel <= GameConstants.unlockedLevel){
			ConsoliAds.Instance.LogScreen("Play:Level:" + GameConstants.currentLevel);
			GameConstants.isGamePlayed = true;
			mSoundManager.PlaySound(16);
			mLevelSelectionMenu.gameObject.SetActive(false);
			// MenuPlayerController picks up this flag on its next FixedUpdate, clears it and
			// starts running its waypoint route.
			players[GameConstants.currentPlayer].GetComponent<MenuPlayerController>().isStartPatrolling = true;
			StartCoroutine(StartGamePlay());
		}
	}
	
	/// <summary>
	/// Only pages 0 and 1 are hidden first, so pLevelPage is expected to be 0 or 1.
	/// </summary>
	public void showNextLevels(int pLevelPage){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mLevelSelectionMenu.GetChild(0).GetChild(0).gameObject.SetActive(false);
		mLevelSelectionMenu.GetChild(0).GetChild(1).gameObject.SetActive(false);
		mLevelSelectionMenu.GetChild(0).GetChild(pLevelPage).gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// The delay lets the patrol run play before the scene changes. The gameplay scene name is
	/// stored first because the loading scene loads whatever Current_Scene holds.
	/// </summary>
	private IEnumerator StartGamePlay () {
		yield return new WaitForSeconds(3.5f); 
		GameConstants.Current_Scene = GameConstants.Game_Play_Screen;
		SceneManager.LoadScene(GameConstants.Loading_Screen);
	}
	
	void Update(){
		// Escape is handled in priority order: store, then any store dialog, then the main menu
		// (which quits), then level selection, then profile. Only the first match runs.
		if(Input.GetKeyDown(KeyCode.Escape) ){
			if(mStoreMenu.gameObject.activeSelf){
				HideStore();
			}else if(mVisiblePowerMenu.gameObject.activeSelf || mWeaponsMenu.gameObject.activeSelf || mInAppMenu.gameObject.activeSelf || 
				mConvertGemsIntoCoinsMenu.gameObject.activeSelf || mNeedToBuyCoinsAndGemsDialog.gameObject.activeSelf){
				mVisiblePowerMenu.gameObject.SetActive(false);
				mWeaponsMenu.gameObject.SetActive(false);
				mInAppMenu.gameObject.SetActive(false);
				mConvertGemsIntoCoinsMenu.gameObject.SetActive(false);
				mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive(false);
				
				mMainMenu.gameObject.SetActive(true);
			
			}else if(mMainMenu.gameObject.activeSelf){
				ConsoliAds.Instance.LogScreen("ExitGame");
				Application.Quit();
			}else if(mLevelSelectionMenu.gameObject.activeSelf){
				BackFromLevelSelection();
			}else if(mProfileMenu.gameObject.activeSelf){
				BackFromProfile();
			}
		}
	}
	
	#region -- In-app Purchases --
	
	/// <summary>
	/// The remove-ads SKU only disables ads. Other SKUs are matched against the package list by
	/// index. Indices 0 to 4 change coins and the rest change gems. Index 4 multiplies the coin
	/// count and index 9 multiplies the gem count, while the others add their reward. Any matched
	/// package also removes ads.
	/// </summary>
	public void PurchaseSuccessful(string sku){
		if("com.vg.castle.survival.escape.mission.removeads" == sku){
			ConsoliAds.Instance.LogScreen("InApp:RemoveAds:Status:Success");
			ConsoliGSSUtills.removeAds();
			return;
		}
		
		for(int i = 0; i < GameConstants.In_App_Packages.Length; i++){
			if(sku == "com.vg.castle.survival.escape.mission." + GameConstants.In_App_Packages[i]){
				if(i < 5){
					if(i == 4){
						GameConstants.currentCoinsInHand *= GameConstants.In_App_Rewards[i];
					}else{
						GameConstants.currentCoinsInHand += GameConstants.In_App_Rewards[i];
					}
				}else{
					if(i == 9){
						GameConstants.currentGemInHand *= GameConstants.In_App_Rewards[i];
					}else{
						GameConstants.currentGemInHand += GameConstants.In_App_Rewards[i];
					}
				}
				// Both balances are saved after any matched package, so coins and gems stay in
				// sync on disk.
				PlayerPrefs.SetInt("GemsInHand", GameConstants.currentGemInHand);
				PlayerPrefs.SetInt("CoinsInHand", GameConstants.currentCoinsInHand);
				PlayerPrefs.Save();
				ConsoliGSSUtills.removeAds();
				break;
			}
		}
		// Runs even when no SKU matched, so the totals shown always match GameConstants.
		UpdateCoinsAndGemsText();
	}
	
	public void PurchaseCanceled(string sku){
	}
	
	#endregion
	
	#region -- Store --
	
	/// <summary>
	/// The main menu path uses the ad manager's ShowAd(1). The return-to-level-selection path in
	/// showPlayers uses the interstitial below. Both are skipped once ads are removed.
	/// </summary>
	private void ShowAds(){
		if(!ConsoliGSSUtills.areAdsRemoved()){
			ConsoliAds.Instance.ShowAd(1);
		}
	}
	
	private void ShowChartboostAds(){
		if(!ConsoliGSSUtills.areAdsRemoved()){
			 ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.HomeScreen);
		}
	}
	
	public void ShowStoreDialog(){
		isStoreOpened = true;
		
		ConsoliAds.Instance.LogScreen("Store:");
		mStoreMenu.gameObject.SetActive(true);
		mMainMenu.gameObject.SetActive(false);
		
		
		UpdateCoinsAndGemsText();
	}
	
	public void HideStore(){
		isStoreOpened = false;
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		// Leaving the store resets the shared game state to Level_Play.
		GameConstants.currentGameState = GameConstants.Level_Play;
		mStoreMenu.gameObject.SetActive(false);
		mMainMenu.gameObject.SetActive(true);
	}
	
	public void ShowInvisiblePowerDialog(){
		mStoreMenu.gameObject.SetActive(false);

		ConsoliAds.Instance.LogScreen("Store:InvisiblePowerDialog");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mVisiblePowerMenu.gameObject.SetActive(true);
		
		UpdateCoinsAndGemsText();
	}
	
	public void ShowWeaponsDialog(){
		mStoreMenu.gameObject.SetActive(false);
		
		ConsoliAds.Instance.LogScreen("Store:WeaponDialog");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		// Child 0 of each weapon entry is shown for locked weapons and hidden for unlocked ones.
		// This needs one child of mWeapons for each entry in unlockedWeapons, in the same order.
		for(int i = 0; i < GameConstants.unlockedWeapons.Length; i++){
			if(GameConstants.unlockedWeapons[i]){
				mWeapons.GetChild(i).GetChild(0).gameObject.SetActive(false);
			}else{
				mWeapons.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
		mWeaponsMenu.gameObject.SetActive(true);
		
		
		UpdateCoinsAndGemsText();
	}
	
	public void HideCurrentDialog(GameObject pCurrentDialog){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		pCurrentDialog.SetActive(false);
		mStoreMenu.gameObject.SetActive(isStoreOpened);
	}
	
	/// <summary>
	/// The power index comes from the button's name. The gem check is done by subtraction, so an
	/// exact balance is enough. For example, 30 gems and a cost of 30 leaves 0 and goes through.
	/// </summary>
	public void AddVisiblePowerOnGems(GameObject pVisiblePowerIndex){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		int vpIndex = int.Parse(pVisiblePowerIndex.name);
		if(GameConstants.currentGemInHand - GameConstants.Required_Gems_For_Invisible_Power[vpIndex] >= 0){
			GameConstants.currentGemInHand -= GameConstants.Required_Gems_For_Invisible_Power[vpIndex];
			// Bought time adds to the saved total rather than replacing it.
			GameConstants.paidVisiblePowerTime += GameConstants.Get_Invisible_Power_On_Gems[vpIndex];
			PlayerPrefs.SetInt("GemsInHand", GameConstants.currentGemInHand);
			PlayerPrefs.SetInt("PaidVisiblePowerTime", GameConstants.paidVisiblePowerTime);
			PlayerPrefs.Save();
			// Hides the button that was bought.
			pVisiblePowerIndex.SetActive(false);
			mSoundManager.PlaySound(mSoundManager.selectionSoundClip);
			ConsoliAds.Instance.LogScreen("Store:VisiblePowerSelected:" + vpIndex);
		}else{
			// When gems run short, the power menu is swapped for the buy-more dialog. The method
			// returns before the text refresh because nothing changed.
			mVisiblePowerMenu.gameObject.SetActive(false);
			mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive(true);
			return;
		}
		UpdateCoinsAndGemsText();
	}
	
	public void AddWeaponOnGems(GameObject pWeaponIndex){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		int wpIndex = int.Parse(pWeaponIndex.name);
		// Weapons already unlocked are ignored, so gems are never charged twice for the same
		// weapon.
		if(GameConstants.unlockedWeapons[wpIndex]){
			return;
		}
		
		if(GameConstants.currentGemInHand - GameConstants.Required_Gems_For_Weapon[wpIndex] >= 0){
			GameConstants.currentGemInHand -= GameConstants.Required_Gems_For_Weapon[wpIndex];
			GameConstants.unlockedWeapons[wpIndex] = true;
		
			PlayerPrefs.SetInt("GemsInHand", GameConstants.currentGemInHand);
			// Each unlocked weapon is saved under its own key, "Weapon" followed by the index.
			PlayerPrefs.SetInt("Weapon" + wpIndex, 1);
			PlayerPrefs.Save();
			mWeapons.GetChild(wpIndex).GetChild(0).gameObject.SetActive(false);
			mSoundManager.PlaySound(mSoundManager.selectionSoundClip);
			ConsoliAds.Instance.LogScreen("Store:WeaponSelected:" + wpIndex);
		}else{
			mWeaponsMenu.gameObject.SetActive(false);
			mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive(true);
			return;
		}
		
		
		UpdateCoinsAndGemsText();
	}
	
	public void ShowInAppDialog(){
		ConsoliAds.Instance.LogScreen("Store:InApp:");
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		mNeedToBuyCoinsAndGemsDialog.gameObject.SetActive(false);
		mInAppMenu.gameObject.SetActive(true);
		UpdateCoinsAndGemsText();
	}
	
	public void BuyInAppItem(int pItemID){
		// The SKU is built from a fixed prefix plus the package name at pItemID, the same way
		// PurchaseSuccessful matches it.
		ConsoliAds.Instance.LogScreen("Store:InApp:Buy:com.vg.castle.survival.escape.mission." + GameConstants.In_App_Packages[pItemID]);
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		GSSInAppPurchases.PurchaseItem("com.vg.castle.survival.escape.mission." + GameConstants.In_App_Packages[pItemID], this);
	}
	
	public void ShowConverGemsIntoCoinsDialog(){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);
		// With no gems the conversion dialog does not open, but the button sound has already
		// played.
		if(GameConstants.currentGemInHand <= 0){
			return ;
		}
		mInAppMenu.gameObject.SetActive(false);
		mConvertGemsIntoCoinsMenu.gameObject.SetActive(true);
		UpdateCoinsAndGemsText();
	}
	
	/// <summary>
	/// Only a preview: no balances change. Input that is not a number or is negative leaves
	/// everything as it was. A valid amount within the balance shows gems times
	/// Default_Gems_In_Coins_Rate as coins and the totals after conversion. With 20 gems in hand,
	/// typing 25 puts back the real totals and shows the limit message instead.
	/// </summary>
	public void CalculateGemsIntoCoins(){
		int gemsToConvert;
		if(int.TryParse(mGemsConvertInFd.text, out gemsToConvert) && gemsToConvert >= 0){
			if(gemsToConvert <= GameConstants.currentGemInHand){
				mCoinsConvertTxt.text = (gemsToConvert * GameConstants.Default_Gems_In_Coins_Rate).ToString("n0");
				PredictCoinsAndGemsText(gemsToConvert);
				mGemsLimitTxt.text = string.Empty;
			}else{
				UpdateCoinsAndGemsText();
				mGemsLimitTxt.text = "You've just " + GameConstants.currentGemInHand.ToString("n0") + " Gem(s) in your hand.";
			}
		}
	}
	
	public void GemsConvertedIntoCoins(){
		mSoundManager.PlaySound(mSoundManager.buttonSoundClip);		
		int gemsToConvert;
		// The same checks as the preview are repeated here, because the field may have changed
		// since the last calculation. An input of 0 passes and saves unchanged values.
		if(int.TryParse(mGemsConvertInFd.text, out gemsToConvert) && gemsToConvert >= 0 && gemsToConvert <= GameConstants.currentGemInHand){
			GameConstants.currentGemInHand = GameConstants.currentGemInHand - gemsToConvert;
			GameConstants.currentCoinsInHand += gemsToConvert * GameConstants.Default_Gems_In_Coins_Rate;
			
			PlayerPrefs.SetInt("CoinsInHand", GameConstants.currentCoinsInHand);
			PlayerPrefs.SetInt("GemsInHand", GameConstants.currentGemInHand);
			PlayerPrefs.Save();
			UpdateCoinsAndGemsText();
		}
	}
	
	private IEnumerator showCountDigitAnimation(int pMaxLimit, Text pTxt){
		yield return new WaitForSeconds(0.5f);
		pTxt.text = "_";
		yield return new WaitForSeconds(0.1f);
		pTxt.text = " ";
		yield return new WaitForSeconds(0.1f);
		pTxt.text = "_";
		yield return new WaitForSeconds(0.1f);
		pTxt.text = " ";
		yield return new WaitForSeconds(0.1f);
		pTxt.text = string.Empty;
		
		int i;
		for(i = 1; i <= pMaxLimit; i += 100){
			pTxt.text = i + string.Empty;
			yield return new WaitForSeconds(0.0001F);
		}
		if(i >= pMaxLimit){
			pTxt.text = pMaxLimit + string.Empty;
		}
	}
	
	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so only counters on currently visible
	/// panels are updated. Each call starts a new ping-pong scale tween on every counter it finds.
	/// </summary>
	private void UpdateCoinsAndGemsText(){
		GameObject[] txtCoinsInHand = GameObject.FindGameObjectsWithTag("CoinsInHand");
		foreach(GameObject txtObject in txtCoinsInHand){
			txtObject.GetComponent<Text>().text = GameConstants.currentCoinsInHand.ToString("n0");
			iTween.ScaleFrom(txtObject, iTween.Hash("y", 1.25f, "time", 1f, "looptype", iTween.LoopType.pingPong));
		}
		GameObject[] txtGemsInHand = GameObject.FindGameObjectsWithTag("GemsInHand");
		foreach(GameObject txtObject in txtGemsInHand){
			txtObject.GetComponent<Text>().text = GameConstants.currentGemInHand.ToString("n0");
			iTween.ScaleFrom(txtObject, iTween.Hash("y", 1.25f, "time", 1f, "looptype", iTween.LoopType.pingPong));
		}
	}
	
	/// <summary>
	/// Shows coins and gems as they would be after converting pGems, without touching
	/// GameConstants. UpdateCoinsAndGemsText puts back the real values.
	/// </summary>
	private void PredictCoinsAndGemsText(int pGems){
		GameObject[] txtCoinsInHand = GameObject.FindGameObjectsWithTag("CoinsInHand");
		foreach(GameObject txtObject in txtCoinsInHand){
			txtObject.GetComponent<Text>().text = (GameConstants.currentCoinsInHand + (pGems * GameConstants.Default_Gems_In_Coins_Rate)).ToString("n0");
			iTween.ShakeScale(txtObject, iTween.Hash("x", .15f, "time", 1f));
		}
		GameObject[] txtGemsInHand = GameObject.FindGameObjectsWithTag("GemsInHand");
		foreach(GameObject txtObject in txtGemsInHand){
			txtObject.GetComponent<Text>().text = (GameConstants.currentGemInHand - pGems).ToString("n0");
			iTween.ShakeScale(txtObject, iTween.Hash("x", .15f, "time", 1f));
		}
	}
	#endregion
}
