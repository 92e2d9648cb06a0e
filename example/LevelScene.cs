// Example (the engine's part): builds the Level_Size_Test scene's objects in code.
//
// Map: every level has the same layout on the ground plane (x east, z north, in units). The camera looks
// north, so `stick 1 0` walks east (+x), `stick -1 0` west, `stick 0 1` north (+z), `stick 0 -1` south,
// always at 2 units a second (`wait 1` = 2 units). The hero touches a thing when their centres are nearer
// than the two radii (hero 0.5, pickups, merchant and monsters 0.5, boss 0.8, coffin 1, dropped items 0.75).
//
//                 Hag (-8,10)      monster i at (0, 10 + 6i): Mummy, Witch, Creature, Boss in turn
//   chest (-14,-1)    coffin (-6,0)    START (0,0)    Coin (4,0)  Gem (8,0)  Potion-050 (12,0)
//                                                     TorchPickUp-025 (16,0)  BerserkerDoll-030 (20,0)
//                                   merchant (0,-6)
//
// - Monster 0 (a mummy) chases the hero from the start; odd monsters (witches, bosses) patrol on x = 0
//   between z - 1.7 and z + 1.7; the others rise and stand until hit; a hit monster chases. A chaser stops
//   0.3 short of touching: to strike it, `click Hit` then `stick` toward it for 0.3 s and back; stepping in
//   while it attacks (and not striking) hurts the hero. On levels whose chest holds no quest item, the boss
//   throws out a Potion-050 5 s after its death.
// - Pickups: from the start `stick 1 0` meets one every 2 s. Merchant: `stick 0 -1`, `wait 2.6`.
//   Coffin: `stick -1 0`, `wait 2.3`. The Hag vanishes when touched and comes back 3 units away (3 times).
// - The chest's coins, gems and quest items land on x -14..-12, z -1..1: walk west along z = 0 from x = -10
//   to x = -16 to collect them all.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public static class LevelScene {

	private static readonly string[] mMonsterNames = { "Mummy", "Witch", "Creature", "Boss" };
	private static readonly int[] mMonsterHealth = { 10, 15, 20, 30 };
	private static readonly string[] mQuestNames = { "Key", "Mask", "Scroll", "Treasure Chest" };

	private static Transform mCoin, mGem, mPotion, mMagicBall, mEndingParticals;
	private static Transform[] mQuestItems;

	public static void Build() {
		GameObject mainCamera = SceneKit.Node("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0f, 12f, -14f);
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<SmoothFollowAdv>();
		mainCamera.AddComponent<ShakeCamera>();

		GameObject chestCamera = SceneKit.Node("ChestCamera", null, false);
		chestCamera.AddComponent<Camera>();
		chestCamera.AddComponent<SmoothChestFollow>();

		// Prefabs the monsters, the chest and the HUD instantiate.
		mCoin = Asset("Coin", "Coin", 0.75f);
		mGem = Asset("Gem", "Gem", 0.75f);
		mPotion = Asset("Potion-050", "Potion", 0.75f);
		mMagicBall = Asset("MagicBall", "MagicBall", 0.25f);
		mMagicBall.gameObject.AddComponent<FireGreenBall>();
		mEndingParticals = Asset("EndingParticals", "Untagged", 0f);
		mQuestItems = new Transform[mQuestNames.Length];
		for (int i = 0; i < mQuestNames.Length; i++) {
			mQuestItems[i] = Asset(mQuestNames[i].Replace(" ", ""), mQuestNames[i].Replace(" ", ""), 0.75f);
			SceneKit.Node("Model", mQuestItems[i]).AddComponent<Animation>();
		}

		Hud(chestCamera.transform);

		LevelLoader loader = SceneKit.Node("LevelLoader").AddComponent<LevelLoader>();
		loader.levelsArray = new Transform[GameConstants.totalEnemiesKillInEachLevel.Length];
		for (int i = 0; i < loader.levelsArray.Length; i++) {
			loader.levelsArray[i] = Level(i);
		}
	}

	// ---- the level prefabs ----

	private static Transform Level(int pLevel) {
		Transform level = EngineHost.CreatePrefab("Level" + (pLevel + 1)).transform;
		Player(level);
		Player(level);
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < mQuestNames.Length; i++) {
			if (GameConstants.Objective_Texts[pLevel, 2].Contains(mQuestNames[i])) {
				items.Add(mQuestItems[i]);
			}
		}
		for (int i = 0; i < GameConstants.totalEnemiesKillInEachLevel[pLevel]; i++) {
			Monster(level, i, items.Count == 0);
		}
		GameObject hag = Enemy(level, "Hag", -8f, 10f, 0.5f);
		hag.AddComponent<BoxCollider>();

		GameObject chest = Put(level, "Chest", "Chest", -14f, -1f, 0f);
		SceneKit.Node("ChestBox", chest.transform).AddComponent<Animation>();
		SceneKit.Node("Cover", chest.transform, false);
		Chest box = chest.AddComponent<Chest>();
		box.coinsHold = 5;
		box.gemsHold = 2;
		box.coin = mCoin;
		box.gem = mGem;
		box.mExtraIteams = items.ToArray();
		box.isExtraItemsExist = items.Count > 0;

		Put(level, "Merchant", "Merchant", 0f, -6f, 0.5f).AddComponent<Animation>();

		GameObject coffin = Put(level, "StoneCoffin", "Coffin", -6f, 0f, 0.5f);
		coffin.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
		coffin.AddComponent<StoneCoffin>().isStandingCoffin = true;
		SceneKit.Node("Lid", coffin.transform).AddComponent<Animation>();

		Put(level, "Coin", "Coin", 4f, 0f, 0.5f);
		Put(level, "Gem", "Gem", 8f, 0f, 0.5f);
		Put(level, "Potion-050", "Potion", 12f, 0f, 0.5f);
		Put(level, "TorchPickUp-025", "TorchPickUp", 16f, 0f, 0.5f);
		Put(level, "BerserkerDoll-030", "BerserkerDoll", 20f, 0f, 0.5f);
		return level;
	}

	/// <summary>A hero at the start: 0 model, 1 blood, 2 map arrow, 3 torch (its light at 0), then its three weapons.</summary>
	private static void Player(Transform pLevel) {
		GameObject player = SceneKit.Node("Player", pLevel);
		player.tag = "Player";
		Transform body = player.transform;
		SceneKit.Node("Model", body).AddComponent<Animation>();
		SceneKit.Node("Blood", body).AddComponent<EllipsoidParticleEmitter>();
		SceneKit.Node("MapArrow_green", body);
		Transform torch = SceneKit.Node("Torch", body).transform;
		SceneKit.Node("TorchLight", torch).AddComponent<Light>().intensity = 3.8f;
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.mTorch = torch;
		controller.mWeapons = new Transform[3];
		for (int i = 0; i < 3; i++) {
			controller.mWeapons[i] = SceneKit.Node("Weapon" + i, body, false).transform;
		}
		controller.mPlayerBodyParts = new Material[] { Body(), Body() };
		player.AddComponent<CharacterController>();
		player.AddComponent<Rigidbody>();
	}

	private static Material Body() {
		return new Material(Shader.Find("Mobile/Bumped Diffuse"));
	}

	/// <summary>Monster pIndex of a level: type pIndex % 4, standing at (0, 10 + 6 * pIndex). A boss on a level whose
	/// chest holds no quest item (pBossPotion) throws out a potion 5 s after its death.</summary>
	private static void Monster(Transform pLevel, int pIndex, bool pBossPotion) {
		int type = pIndex % 4;
		float z = 10f + 6f * pIndex;
		GameObject monster = Enemy(pLevel, mMonsterNames[type], 0f, z, type == 3 ? 0.8f : 0.5f);
		monster.AddComponent<SphereCollider>().radius = type == 3 ? 0.8f : 0.5f;
		EnemyAI ai = monster.GetComponent<EnemyAI>();
		ai.enemyType = type;
		ai.enemyHealth = mMonsterHealth[type];
		ai.coinsHold = type == 3 ? 5 : 2;
		ai.gemsHold = type == 3 ? 2 : 1;
		ai.isAlwaysTracking = pIndex == 0;
		if (type == 3 && pBossPotion) {
			ai.mExtraIteams = new Transform[] { mPotion };
			ai.isExtraItemsExist = true;
		}
		if (pIndex % 2 == 1) {
			ai.patrolWayPoints = new Transform[] { Put(pLevel, monster.name + pIndex + "_Waypoint0", "Untagged", 0f, z - 3f, 0f).transform,
				Put(pLevel, monster.name + pIndex + "_Waypoint1", "Untagged", 0f, z + 3f, 0f).transform };
		}
		if (type == 1 || type == 2) {
			ai.mGreenBallPosition = SceneKit.Node("GreenBallPosition", monster.transform).transform;
			ai.mGreenBallPosition.localPosition = new Vector3(0f, 1.5f, 0f);
			ai.mGreenBallTrf = mMagicBall;
			if (type == 2) {
				Light glow = ai.mGreenBallPosition.gameObject.AddComponent<Light>();
				glow.range = 0.22f;
			}
		}
		if (type == 1) {
			ai.mEnemyHead = SceneKit.Node("Head", monster.transform).transform;
			ai.mEnemyHead.gameObject.AddComponent<EnemyHeadHit>();
		}
	}

	/// <summary>A monster tagged Enemy: 0 model, 1 blood, EnemyAI (no route, no extra items) and its agent, which stops
	/// 0.3 short of touching the hero. The caller adds its collider.</summary>
	private static GameObject Enemy(Transform pLevel, string pName, float pX, float pZ, float pRadius) {
		GameObject enemy = Put(pLevel, pName, "Enemy", pX, pZ, 0f);
		SceneKit.Node("Model", enemy.transform).AddComponent<Animation>();
		SceneKit.Node("Blood", enemy.transform).AddComponent<EllipsoidParticleEmitter>();
		EnemyAI ai = enemy.AddComponent<EnemyAI>();
		ai.patrolWayPoints = new Transform[0];
		ai.mExtraIteams = new Transform[0];
		ai.enemyHealth = 10;
		ai.coinsHold = 1;
		ai.coin = mCoin;
		ai.gem = mGem;
		ai.endingParticals = mEndingParticals;
		enemy.AddComponent<NavMeshAgent>().stoppingDistance = pRadius + 0.5f + 0.3f;
		return enemy;
	}

	/// <summary>An object of the level at (pX, 0, pZ), with a sphere collider of pRadius when it is above 0.</summary>
	private static GameObject Put(Transform pLevel, string pName, string pTag, float pX, float pZ, float pRadius) {
		GameObject thing = SceneKit.Node(pName, pLevel);
		thing.tag = pTag;
		thing.transform.localPosition = new Vector3(pX, 0f, pZ);
		if (pRadius > 0f) {
			thing.AddComponent<SphereCollider>().radius = pRadius;
		}
		return thing;
	}

	/// <summary>A prefab (asset) with a sphere collider of pRadius when it is above 0.</summary>
	private static Transform Asset(string pName, string pTag, float pRadius) {
		GameObject asset = EngineHost.CreatePrefab(pName);
		asset.tag = pTag;
		if (pRadius > 0f) {
			asset.AddComponent<SphereCollider>().radius = pRadius;
		}
		return asset.transform;
	}

	// ---- the HUD ----

	private static void Hud(Transform pChestCamera) {
		GameObject root = SceneKit.Canvas("HUD");
		root.tag = "HUD";
		HUD hud = root.AddComponent<HUD>();
		Transform r = root.transform;
		hud.playerPics = SceneKit.Sprites("MalePic", "FemalePic");
		hud.weaponsPics = SceneKit.Sprites("Weapon0Pic", "Weapon1Pic", "Weapon2Pic", "FistsPic");
		hud.mMerchantParticals = EngineHost.CreatePrefab("MerchantParticals").transform;
		hud.mChestCam = pChestCamera;
		hud.mMap = SceneKit.Image("MiniMap", r, "MiniMap").transform;

		// The play screen: bars, counters, joystick and buttons.
		Transform menu = hud.mHUDMenu = SceneKit.Ui("HUDMenu", r).transform;
		hud.mPlayerPic = SceneKit.Image("PlayerPic", menu).transform;
		hud.mPlayerHealthBar = SceneKit.Slider("HealthBar", menu).transform;
		hud.mPlayerTorch = SceneKit.Slider("TorchBar", menu).transform;
		hud.mPlayerVisibilityCounter = SceneKit.Slider("InvisibilityBar", menu, false).transform;
		hud.mCoinsCollectInHUD = SceneKit.Text("Coins", menu, "0").transform;
		hud.mGemsCollectInHUD = SceneKit.Text("Gems", menu, "0").transform;
		hud.mJoyStick = SceneKit.Image("Joystick", menu, "Joystick").gameObject.AddComponent<SensitiveJoystick>().transform;
		Button hit = SceneKit.Button("Hit", menu, hud.PlayerAttacking);
		hit.GetComponent<Image>().sprite = hud.weaponsPics[3];
		hud.mHitBtn = hit.transform;
		SceneKit.Button("Jump", menu, hud.Jump);
		Button next = SceneKit.Button("NextWeapon", menu, null);
		next.onClick.AddListener(() => hud.ShowNextWeapon(next.gameObject));
		Button previous = SceneKit.Button("PreviousWeapon", menu, null);
		previous.onClick.AddListener(() => hud.ShowPreviousWeapon(previous.gameObject));
		SceneKit.Button("Pause", menu, hud.PauseGame);
		SceneKit.Button("Map", menu, hud.ShowMap);
		// Shown from the start, so power bought in the main menu can be used; HUD hides it once used.
		hud.mVisblePowerBtn = SceneKit.Button("UsePower", menu, hud.UseInvisiblePower).transform;

		Transform objective = hud.mObjectiveMenu = Dialog("ObjectiveDialog", r);
		hud.mObjective1 = SceneKit.Text("Objective1", objective).transform;
		hud.mObjective2 = SceneKit.Text("Objective2", objective).transform;
		hud.mObjective3 = SceneKit.Text("Objective3", objective).transform;
		SceneKit.Button("OK", objective, hud.HideObjectiveDialog);

		Transform pause = hud.mPauseMenu = Dialog("PauseDialog", r);
		SceneKit.Button("Resume", pause, hud.ResumeGame);
		SceneKit.Button("Restart", pause, hud.RestartGame);
		SceneKit.Button("Home", pause, hud.Home);

		Transform failed = hud.mLevelFailMenu = Dialog("LevelFailedDialog", r);
		SceneKit.Button("Restart", failed, hud.RestartGame);
		SceneKit.Button("Home", failed, hud.Home);

		Transform complete = hud.mLevelCompleteMenu = Dialog("LevelCompleteDialog", r);
		hud.mCoinsCollectInLevelCompleteDialog = SceneKit.Text("Coins", complete).transform;
		hud.mGemsCollectInLevelCompleteDialog = SceneKit.Text("Gems", complete).transform;
		hud.mBonusInLevelCompleteDialog = SceneKit.Text("Bonus", complete).transform;
		hud.mNextLevelBtn = SceneKit.Button("Next", complete, hud.NextLevel).transform;
		SceneKit.Button("Restart", complete, hud.RestartGame);
		SceneKit.Button("Home", complete, hud.Home);

		Transform rate = hud.mRateUsMenu = Dialog("RateUsDialog", r);
		SceneKit.Button("Rate", rate, () => hud.RateUS(rate));
		SceneKit.Button("Later", rate, () => hud.HideCurrentDialog(rate.gameObject));

		// The merchant's shop.
		Transform store = hud.mStoreMenu = Shop(hud, "StoreDialog", false);
		SceneKit.Button("Fuel", store, hud.ShowFuelDialog);
		SceneKit.Button("Health", store, hud.ShowHealthDialog);
		SceneKit.Button("InvisiblePower", store, hud.ShowInvisiblePowerDialog);
		SceneKit.Button("Weapons", store, hud.ShowWeaponsDialog);
		SceneKit.Button("InApp", store, hud.ShowInAppDialog);
		SceneKit.Button("Close", store, hud.HideStore);

		hud.mFuelMenu = Shop(hud, "FuelDialog", true);
		Items(hud.mFuelMenu, "Fuel", hud.AddExtraFuelOnCoins);
		hud.mHealthMenu = Shop(hud, "HealthDialog", true);
		Items(hud.mHealthMenu, "Health", hud.AddExtraHealthOnCoins);
		hud.mVisiblePowerMenu = Shop(hud, "InvisiblePowerDialog", true);
		Items(hud.mVisiblePowerMenu, "Powers", hud.AddVisiblePowerOnGems);
		hud.mWeaponsMenu = Shop(hud, "WeaponsDialog", true);
		hud.mWeapons = Items(hud.mWeaponsMenu, "Weapons", hud.AddWeaponOnGems);
		foreach (Transform weapon in hud.mWeapons) {
			SceneKit.Image("Lock", weapon, "Lock");
		}
		hud.mWeapons.GetChild(0).gameObject.AddComponent<ButtonAnimation>();

		Transform needToBuy = hud.mNeedToBuyCoinsAndGemsDialog = Shop(hud, "NeedToBuyDialog", true, false);
		SceneKit.Button("Buy", needToBuy, hud.ShowInAppDialog);

		Transform inApp = hud.mInAppMenu = Shop(hud, "InAppDialog", true);
		Transform packages = SceneKit.Ui("Packages", inApp).transform;
		for (int i = 0; i < GameConstants.In_App_Packages.Length; i++) {
			int item = i;
			SceneKit.Button(GameConstants.In_App_Packages[i], packages, () => hud.BuyInAppItem(item));
		}
		SceneKit.Button("GemsToCoins", inApp, hud.ShowConverGemsIntoCoinsDialog);

		Transform convert = hud.mConvertGemsIntoCoinsMenu = Shop(hud, "ConvertDialog", true);
		InputField gems = SceneKit.Input("GemsInput", convert);
		gems.onValueChanged.AddListener(pText => hud.CalculateGemsIntoCoins());
		hud.mGemsForConvert = gems.transform;
		hud.mCoinsForConvert = SceneKit.Text("CoinsPreview", convert).transform;
		hud.mGemsLimitInConvertion = SceneKit.Text("Limit", convert).transform;
		SceneKit.Button("Convert", convert, hud.GemsConvertedIntoCoins);
	}

	/// <summary>A hidden dialog that moves in when shown.</summary>
	private static Transform Dialog(string pName, Transform pParent) {
		GameObject dialog = SceneKit.Ui(pName, pParent, false);
		dialog.AddComponent<DialogAnimation>();
		return dialog.transform;
	}

	/// <summary>A hidden shop dialog with, when pTexts, the coins and gems in hand, and, when pClose, a close button.</summary>
	private static Transform Shop(HUD pHud, string pName, bool pClose, bool pTexts = true) {
		Transform dialog = Dialog(pName, pHud.transform);
		if (pTexts) {
			SceneKit.Text("Coins", dialog).gameObject.tag = "CoinsInHand";
			SceneKit.Text("Gems", dialog).gameObject.tag = "GemsInHand";
		}
		if (pClose) {
			SceneKit.Button("Close", dialog, () => pHud.HideCurrentDialog(dialog.gameObject));
		}
		return dialog;
	}

	/// <summary>The three offers "0", "1", "2" of a shop dialog, each passing itself to pBuy.</summary>
	private static Transform Items(Transform pDialog, string pName, Action<GameObject> pBuy) {
		Transform items = SceneKit.Ui(pName, pDialog).transform;
		for (int i = 0; i < 3; i++) {
			Button item = SceneKit.Button(i.ToString(), items, null);
			item.onClick.AddListener(() => pBuy(item.gameObject));
		}
		return items;
	}
}
