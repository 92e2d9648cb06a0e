// Example (the engine's part): builds the MainMenu scene's objects in code.
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuScene {

	public static void Build() {
		ConsoliAds.Instance.gpMoreAppsURL = GameConstants.More_Game_URL;

		// The two heroes; each runs off to its exit when its level starts.
		Transform male = Hero("MaleHero", new Vector3(-3f, 0f, 0f));
		Transform female = Hero("FemaleHero", new Vector3(3f, 0f, 0f));

		GameObject mainTarget = SceneKit.Node("MainTarget");
		mainTarget.transform.position = new Vector3(0f, 1f, 0f);
		GameObject cameraTarget = SceneKit.Node("CameraTarget");
		// CameraTarget starts at MainTarget's position, (0, 1, 0); Vector3 is a struct, so moving
		// one later leaves the other in place.
		cameraTarget.transform.position = mainTarget.transform.position;
		GameObject cameraObject = SceneKit.Node("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0f, 13f, -20f);
		cameraObject.AddComponent<Camera>();
		SmoothFollowMainMenu follow = cameraObject.AddComponent<SmoothFollowMainMenu>();
		follow.target = cameraTarget.transform;
		follow.mMainTarget = mainTarget.transform;
		follow.targetMale = male;
		follow.targetFemale = female;

		GameObject canvas = SceneKit.Canvas("Canvas");
		MainMenu menu = canvas.AddComponent<MainMenu>();
		Transform root = canvas.transform;
		// Male comes first and female second, the same indices that the Male and Female buttons
		// pass to SetProfile.
		menu.players = new Transform[] { male, female };

		// Main menu: Play, the spinning store button and the sub menu (shown once a level was played).
		menu.mMainMenu = SceneKit.Ui("MainMenu", root).transform;
		menu.playBtn = SceneKit.Button("Play", menu.mMainMenu, menu.Play).transform;
		SceneKit.Button("Store", menu.mMainMenu, menu.ShowStoreDialog).gameObject.AddComponent<ButtonAnimation>();
		menu.subMenuBtnSprites = SceneKit.Sprites("SubMenuClosed", "SubMenuOpened");
		Button subMenu = SceneKit.Button("SubMenu", menu.mMainMenu, menu.ShowSubMenu, false);
		// Index 0 of the sprites, SubMenuClosed, is the one shown at first; the order passed to
		// Sprites decides which index is which.
		subMenu.GetComponent<Image>().sprite = menu.subMenuBtnSprites[0];
		menu.subMenuBtn = subMenu.transform;
		// The items are children of the sub menu button, so they move with it and are inactive in
		// the hierarchy whenever it is.
		Transform items = SceneKit.Ui("Items", menu.subMenuBtn, false).transform;
		SceneKit.Button("RemoveAds", items, menu.RemoveAds);
		SceneKit.Button("MoreGames", items, menu.MoreGames);
		SceneKit.Button("RateUs", items, menu.RateUs);

		// Hero choice: each switch button shows while the other hero is chosen.
		menu.mProfileMenu = SceneKit.Ui("Profile", root, false).transform;
		menu.mMaleActiveBtn = SceneKit.Button("Male", menu.mProfileMenu, () => menu.SetProfile(0)).transform;
		menu.mFemaleActiveBtn = SceneKit.Button("Female", menu.mProfileMenu, () => menu.SetProfile(1)).transform;
		SceneKit.Button("Select", menu.mProfileMenu, menu.PlayerSelected);
		SceneKit.Button("Back", menu.mProfileMenu, menu.BackFromProfile);

		// Level selection: child 0 holds the two pages; a page's child 0 holds its 15 level buttons,
		// each with its number (child 0) and its lock (child 1).
		menu.mLevelSelectionMenu = SceneKit.Ui("LevelSelection", root, false).transform;
		Transform pages = SceneKit.Ui("Pages", menu.mLevelSelectionMenu).transform;
		for (int page = 0; page < 2; page++) {
			// The third argument is true only for the first page, so the two pages are built in
			// opposite states.
			Transform pageObject = SceneKit.Ui("LevelPage" + (page + 1), pages, page == 0).transform;
			Transform grid = SceneKit.Ui("Page" + (page + 1), pageObject).transform;
			// Page 0 makes levels 0 to 14 and page 1 makes 15 to 29; each button is named by the
			// zero-based index while its Number text shows one more, so button 15 reads 16.
			for (int i = page * 15; i < page * 15 + 15; i++) {
				Button level = SceneKit.Button(i.ToString(), grid, null);
				// The lambda captures level, declared anew in each pass, so each listener hands
				// LoadLevel its own button object rather than a number.
				level.onClick.AddListener(() => menu.LoadLevel(level.gameObject));
				SceneKit.Text("Number", level.transform, (i + 1).ToString());
				SceneKit.Image("Lock", level.transform, "Lock");
			}
			// The target page is fixed per pass in a local: page 0's Next calls showNextLevels(1)
			// and page 1's Previous calls showNextLevels(0), whereas reading page inside the
			// lambda would see its end value 2 in both.
			int other = 1 - page;
			SceneKit.Button(page == 0 ? "Next" : "Previous", pageObject, () => menu.showNextLevels(other));
		}
		SceneKit.Button("Back", menu.mLevelSelectionMenu, menu.BackFromLevelSelection);

		// Shop dialogs.
		menu.mStoreMenu = Dialog("StoreDialog", root, true, null);
		SceneKit.Button("InvisiblePower", menu.mStoreMenu, menu.ShowInvisiblePowerDialog);
		SceneKit.Button("Weapons", menu.mStoreMenu, menu.ShowWeaponsDialog);
		// The store dialog was given no menu, so Dialog added no Close to it; this one calls
		// HideStore instead of HideCurrentDialog.
		SceneKit.Button("Close", menu.mStoreMenu, menu.HideStore);

		menu.mVisiblePowerMenu = Dialog("InvisiblePowerDialog", root, true, menu);
		Transform powers = SceneKit.Ui("Powers", menu.mVisiblePowerMenu).transform;
		for (int i = 0; i < 3; i++) {
			Button power = SceneKit.Button(i.ToString(), powers, null);
			// Each listener hands over its button object, named 0, 1 or 2, not an index.
			power.onClick.AddListener(() => menu.AddVisiblePowerOnGems(power.gameObject));
		}

		menu.mWeaponsMenu = Dialog("WeaponsDialog", root, true, menu);
		menu.mWeapons = SceneKit.Ui("Weapons", menu.mWeaponsMenu).transform;
		for (int i = 0; i < 3; i++) {
			Button weapon = SceneKit.Button(i.ToString(), menu.mWeapons, null);
			weapon.onClick.AddListener(() => menu.AddWeaponOnGems(weapon.gameObject));
			SceneKit.Image("Lock", weapon.transform, "Lock");
		}

		// This dialog alone has no coins and gems texts.
		menu.mNeedToBuyCoinsAndGemsDialog = Dialog("NeedToBuyDialog", root, false, menu);
		SceneKit.Button("Buy", menu.mNeedToBuyCoinsAndGemsDialog, menu.ShowInAppDialog);

		menu.mInAppMenu = Dialog("InAppDialog", root, true, menu);
		Transform packages = SceneKit.Ui("Packages", menu.mInAppMenu).transform;
		for (int i = 0; i < GameConstants.In_App_Packages.Length; i++) {
			// i is copied because a lambda capturing the for variable would see its end value, the
			// package count, on every click.
			int item = i;
			SceneKit.Button(GameConstants.In_App_Packages[i], packages, () => menu.BuyInAppItem(item));
		}
		SceneKit.Button("GemsToCoins", menu.mInAppMenu, menu.ShowConverGemsIntoCoinsDialog);

		menu.mConvertGemsIntoCoinsMenu = Dialog("ConvertDialog", root, true, menu);
		InputField gems = SceneKit.Input("GemsInput", menu.mConvertGemsIntoCoinsMenu);
		gems.characterValidation = InputField.CharacterValidation.Integer;
		gems.keyboardType = TouchScreenKeyboardType.NumberPad;
		// Every change of the text calls CalculateGemsIntoCoins; the lambda drops the new text,
		// since that method takes no argument.
		gems.onValueChanged.AddListener(pText => menu.CalculateGemsIntoCoins());
		// The input and both texts are kept as transforms, not as components.
		menu.mGemsForConvert = gems.transform;
		menu.mCoinsForConvert = SceneKit.Text("CoinsPreview", menu.mConvertGemsIntoCoinsMenu).transform;
		menu.mGemsLimitInConvertion = SceneKit.Text("Limit", menu.mConvertGemsIntoCoinsMenu).transform;
		SceneKit.Button("Convert", menu.mConvertGemsIntoCoinsMenu, menu.GemsConvertedIntoCoins);
	}

	/// <summary>A hero (tagged Player) with its agent and controller; child 0 is its model, hidden until MainMenu shows it.</summary>
	private static Transform Hero(string pName, Vector3 pPosition) {
		GameObject hero = SceneKit.Node(pName);
		hero.tag = "Player";
		hero.transform.position = pPosition;
		hero.AddComponent<NavMeshAgent>();
		GameObject model = SceneKit.Node("Model", hero.transform, false);
		model.AddComponent<Animation>().Play("Indy_Idle");
		GameObject exit = SceneKit.Node(pName + "Exit");
		// The exit is a root of its own, not a child of the hero, so it stays put as the hero
		// moves: MaleHero at (-3, 0, 0) gets its exit at (-3, 0, 20).
		exit.transform.position = pPosition + new Vector3(0f, 0f, 20f);
		MenuPlayerController controller = hero.AddComponent<MenuPlayerController>();
		controller.patrolWayPoints = new Transform[] { exit.transform };
		// The hero waits at its spot until its level starts, then runs straight to its exit.
		return hero.transform;
	}

	/// <summary>A hidden dialog with its coins and gems texts and, when pMenu is given, a close button.</summary>
	private static Transform Dialog(string pName, Transform pParent, bool pTexts, MainMenu pMenu) {
		GameObject dialog = SceneKit.Ui(pName, pParent, false);
		dialog.AddComponent<DialogAnimation>();
		if (pTexts) {
			// Every dialog built with texts gets its own pair carrying these same two tags, so a
			// lookup by either tag meets more than one object.
			SceneKit.Text("Coins", dialog.transform).gameObject.tag = "CoinsInHand";
			SceneKit.Text("Gems", dialog.transform).gameObject.tag = "GemsInHand";
		}
		if (pMenu != null) {
			// The lambda captures this call's dialog, so each Close passes its own dialog to
			// HideCurrentDialog.
			SceneKit.Button("Close", dialog.transform, () => pMenu.HideCurrentDialog(dialog));
		}
		return dialog.transform;
	}
}
