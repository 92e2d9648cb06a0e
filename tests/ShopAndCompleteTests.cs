// Jobs 12-15 and 18: the merchant's shop, invisible power, pause and Escape, level complete, UI motion.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The helpers steer the hero from level 0's start with stick commands. Their waits depend on the
/// timings stated in their summaries.
/// </summary>
public class ShopAndCompleteTests : GameTest {

	/// <summary>
	/// Reads the clip of the first child's Animation, for enemies whose animated model is a child
	/// object.
	/// </summary>
	static string ClipOf(string pPath) {
		return Find(pPath).transform.GetChild(0).GetComponent<Animation>().CurrentClip;
	}

	/// <summary>From the level's start: down to the merchant, whose shop opens 3.2 s after the touch.</summary>
	static void ToMerchant() {
		Do("stick 0 -1", "wait 6");
	}

	/// <summary>The mummy chasing from the start stands before the hero 3.8 s after OK; two fist blows kill it.</summary>
	static void KillTheMummy() {
		Do("wait 3.8");
		Strike();
		Do("wait 1.2");
		Strike();
	}

	static void Strike() {
		// A blow is Hit followed by a 0.3 s stick push north, then 0.3 s south, then a release.
		// The two pushes roughly cancel, so the hero ends near where it began.
		Do("click Hit", "stick 0 1", "wait 0.3", "stick 0 -1", "wait 0.3", "release");
	}

	[Fact]
	public void Merchant_OpensTheShop_PowerAndWeaponsForGems_InAppAndConversion_ClosingResumesAndHeVanishes() {
		// 9 gems cover the power (3) and weapon 0 (5), leaving the 1 the weapons dialog shows.
		PlayerPrefs.SetInt("GemsInHand", 9);
		OpenLevel(0);
		Do("click OK", "stick 0 -1", "wait 2.6");
		// 2.6 s after heading to the merchant the HUD hides and the state is Level_Paused. The
		// store shows 3.3 s later, 5.9 s after the push.
		Assert.False(Shown("HUDMenu"));
		Assert.Equal(GameConstants.Level_Paused, GameConstants.currentGameState);
		Do("wait 3.3");
		Assert.True(Shown("StoreDialog"));
		Assert.Equal("Interact", Find("Merchant").GetComponent<Animation>().CurrentClip);
		Do("click InvisiblePower", "click Powers/0", "click InvisiblePowerDialog/Close", "click Weapons", "click Weapons/0");
		Assert.Equal(20, PlayerPrefs.GetInt("PaidVisiblePowerTime", 0));
		Assert.True(GameConstants.unlockedWeapons[0]);
		Assert.False(Find("Weapons/0/Lock").activeSelf);
		Assert.Equal("1", TextOf("WeaponsDialog/Gems"));
		Do("click Weapons/1");
		Assert.True(Shown("NeedToBuyDialog"));
		int mark = Mark();
		// The negative amount converts nothing, so 1 gem and 1000 coins remain.
		Do("click Buy", "click gems40", "click GemsToCoins", "type GemsInput -3", "click Convert");
		Assert.Contains("gems40 canceled", Printed(mark));
		Assert.Equal(new[] { 1, 1000 }, new[] { GameConstants.currentGemInHand, GameConstants.currentCoinsInHand });
		Do("type GemsInput 1");
		Assert.Equal("100", TextOf("ConvertDialog/CoinsPreview"));
		Do("click Convert", "click ConvertDialog/Close");
		// Converting 1 gem saves 0 gems and 1100 coins. The default of -1 makes sure the gem key
		// was really written.
		Assert.Equal(new[] { 0, 1100 }, new[] { PlayerPrefs.GetInt("GemsInHand", -1), PlayerPrefs.GetInt("CoinsInHand", 0) });
		Assert.True(Shown("StoreDialog"));
		Do("click StoreDialog/Close");
		// Closing the store resumes play and shows UsePower because a power was bought. The
		// merchant is destroyed and a particle clone is left in his place.
		Assert.True(Shown("HUDMenu/UsePower"));
		Assert.Equal(GameConstants.Level_Play, GameConstants.currentGameState);
		Assert.Null(Find("Merchant"));
		Assert.NotNull(Find("MerchantParticals(Clone)"));
	}

	[Fact]
	public void Shop_FuelAndHealthAddTheirShareOfTheLevelsFull_Capped_ShortCoinsNeedToBuy() {
		PlayerPrefs.SetInt("CoinsInHand", 2000);
		OpenLevel(0);
		// The 35 s wait burns torch fuel so there is room to refill it.
		Do("click OK", "wait 35");
		ToMerchant();
		int fuel = Hero.getPlayerTorchFuel();
		Do("click Fuel", "click Fuel/0");
		// Fuel/0 adds 33, and Fuel/1 is capped at the full 100. The two cost 2000 - 600 = 1400
		// coins together.
		Assert.Equal(fuel + 33, Hero.getPlayerTorchFuel());
		Do("click Fuel/1");
		Assert.Equal(100, Hero.getPlayerTorchFuel());
		Do("click Fuel/2");
		// Fuel/2 costs more than the 600 left, so NeedToBuyDialog replaces FuelDialog.
		Assert.True(Shown("NeedToBuyDialog"));
		Assert.False(Shown("FuelDialog"));
		Assert.Equal(600, GameConstants.currentCoinsInHand);
		Do("click NeedToBuyDialog/Close", "click Health", "click Health/0");
		// Health/0 fills health to 100 for 600 - 100 = 500 coins, saved at once.
		Assert.Equal(100, Hero.getPlayerHealth());
		Assert.Equal(100, PlayerPrefs.GetInt("CoinsInHand", 0));
	}

	[Fact]
	public void InvisiblePower_HidesTheHeroForThePaidTime_CountingDown_MonstersLeaveItAlone() {
		// 3 gems buy exactly one 20 s power. Using it saves 0 and switches the body shader to a
		// transparent one.
		PlayerPrefs.SetInt("GemsInHand", 3);
		OpenLevel(0);
		Do("click OK");
		ToMerchant();
		Do("click InvisiblePower", "click Powers/0", "click InvisiblePowerDialog/Close", "click StoreDialog/Close", "click UsePower");
		Assert.True(GameConstants.isPlayerUseInvisiblePower);
		Assert.Equal("Mobile/Transparent/Vertex Color", Hero.mPlayerBodyParts[0].shader.name);
		Assert.Equal(0, PlayerPrefs.GetInt("PaidVisiblePowerTime", -1));
		Assert.False(Shown("UsePower"));
		Do("wait 10.5");
		// The bar counts down in whole seconds from 20: after 10.5 s it shows 10. The mummy holds
		// about 1.3 units away, checked to one decimal place, and does not attack.
		Assert.Equal(10f, Find("InvisibilityBar").GetComponent<Slider>().value);
		Assert.Equal(1.3f, Find("Mummy").transform.position.z - GameObject.Find("Player").transform.position.z, 1);
		Assert.NotEqual("Mook_Attack", ClipOf("Mummy"));
		Do("click Pause", "wait 5", "click Resume");
		// The 5 s spent paused are not counted, so the counter is still 10 after Resume.
		Assert.Equal(10, Hero.getVisibilityCounter());
		Do("wait 9");
		// It is still on after 9 more seconds and off after the tenth. The shader is then
		// restored, and the mummy attacks within 0.1 s.
		Assert.True(GameConstants.isPlayerUseInvisiblePower);
		Do("wait 1");
		Assert.False(GameConstants.isPlayerUseInvisiblePower);
		Assert.Equal("Mobile/Bumped Diffuse", Hero.mPlayerBodyParts[0].shader.name);
		Do("wait 0.1");
		Assert.Equal("Mook_Attack", ClipOf("Mummy"));
	}

	[Fact]
	public void Hud_MapToggles_PauseHoldsTheTorch_ResumeRestartAndHome() {
		OpenLevel(0);
		Do("click OK", "click Map");
		// The first Map click hides the minimap and the second shows it again.
		Assert.False(Shown("HUD/MiniMap"));
		Do("click Map");
		Assert.True(Shown("HUD/MiniMap"));
		Do("click Pause");
		Assert.True(Shown("PauseDialog"));
		Assert.False(Shown("HUDMenu") || Shown("HUD/MiniMap"));
		Assert.Equal("otherMenuMusic", Playing(Sound.MusicAudioSource));
		// Pausing stops the torch burn. Once resumed, fuel drops 1 per second, so 3 s gives fuel -
		// 3.
		int fuel = Hero.getPlayerTorchFuel();
		Do("wait 3");
		Assert.Equal(fuel, Hero.getPlayerTorchFuel());
		Do("click Resume");
		Assert.True(Shown("HUDMenu") && Shown("HUD/MiniMap"));
		Assert.Equal("gamePlayMusic", Playing(Sound.MusicAudioSource));
		Do("wait 3");
		Assert.Equal(fuel - 3, Hero.getPlayerTorchFuel());
		Do("click Pause", "click PauseDialog/Restart", "wait 1.6");
		Assert.True(Shown("ObjectiveDialog"));
		// Restart brings the objective back after 1.6 s with fuel refilled to 99–100. Home reaches
		// MainMenu after 1 s.
		Assert.InRange(Hero.getPlayerTorchFuel(), 99, 100);
		Do("click OK", "click Pause", "click PauseDialog/Home", "wait 1");
		Assert.Equal("MainMenu", EngineHost.SceneName);
	}

	[Fact]
	public void Escape_ClosesTheObjective_PausesAndResumes_ClosesTheStore_LeavesAFailedLevel() {
		OpenLevel(0);
		// Each Escape undoes the top layer: objective, then pause, then resume.
		Do("key Escape");
		Assert.False(Shown("ObjectiveDialog"));
		Assert.True(Shown("HUDMenu"));
		Do("key Escape");
		Assert.True(Shown("PauseDialog"));
		Do("key Escape");
		Assert.False(Shown("PauseDialog"));
		Assert.Equal(GameConstants.Level_Play, GameConstants.currentGameState);
		ToMerchant();
		// At the merchant, Escape closes the store as Close does and also removes the merchant.
		Do("key Escape");
		Assert.False(Shown("StoreDialog"));
		Assert.Null(Find("Merchant"));
		Assert.True(Shown("HUDMenu"));
		// The test waits up to 120 s for the level to fail. Escape on that dialog then leads to
		// MainMenu.
		Assert.True(WaitUntil(() => Shown("LevelFailedDialog"), 120f));
		Do("key Escape", "wait 1");
		Assert.Equal("MainMenu", EngineHost.SceneName);
	}

	[Fact]
	public void Escape_FromAShopDialog_GoesBackToTheStore() {
		OpenLevel(0);
		Do("click OK");
		ToMerchant();
		// Escape from a shop sub dialog returns to the store and keeps the merchant in place.
		Do("click Fuel", "key Escape");
		Assert.False(Shown("FuelDialog"));
		Assert.True(Shown("StoreDialog"));
		Do("click InApp", "key Escape");
		Assert.False(Shown("InAppDialog"));
		Assert.True(Shown("StoreDialog"));
		Assert.NotNull(Find("Merchant"));
	}

	[Fact]
	public void PowerSavedFromTheMainMenuShop_CanBeUsedInALevel() {
		PlayerPrefs.SetInt("PaidVisiblePowerTime", 20);
		OpenLevel(0);
		Do("click OK", "click UsePower");
		Assert.True(GameConstants.isPlayerUseInvisiblePower);
		// The power time saved in PlayerPrefs is used in the level, and the counter starts at the
		// saved 20.
		Assert.Equal(20, Hero.getVisibilityCounter());
	}

	[Fact]
	public void LevelComplete_TheLastKillOpensTheChest_ItsCoinsOpenTheCountingDialog_SavedAndNextGoesToLevels() {
		OpenLevel(0);
		Do("click OK");
		KillTheMummy();
		Do("wait 5");
		// The last kill starts the chest: its camera and Activate clip after 5 s, and its cover 3
		// s later. Seven coin and gem clones then rest between y 0.5 and 2.5.
		Assert.True(Shown("ChestCamera"));
		Assert.Equal("Activate", Find("Chest/ChestBox").GetComponent<Animation>().CurrentClip);
		Do("wait 3");
		Assert.True(Find("Chest/Cover").activeSelf);
		GameObject[] loot = EngineHost.SceneObjects.Where(o => o.name == "Coin(Clone)" || o.name == "Gem(Clone)").ToArray();
		Assert.Equal(7, loot.Length);
		Assert.All(loot, o => Assert.InRange(o.transform.position.y, 0.5f, 2.5f));
		// Walking west collects the loot, and the complete dialog follows within 10 s.
		Do("stick -1 0");
		Assert.True(WaitUntil(() => Shown("LevelCompleteDialog"), 10f));
		Assert.False(Shown("HUDMenu"));
		Assert.Equal("levelSuccessSound", Playing(Sound.MusicAudioSource));
		List<string> shown = new List<string>();
		// The text is sampled every 0.02 s for 1.2 s. Its distinct values show the count climbing
		// by 100 from 1 to 401 and then settling on the total of 500.
		for (int i = 0; i < 60; i++) {
			Do("wait 0.02");
			shown.Add(TextOf("LevelCompleteDialog/Coins"));
		}
		Assert.Equal(new[] { "_", " ", "1", "101", "201", "301", "401", "500" }, shown.Where(s => s.Length > 0).Distinct());
		Assert.Equal("100", TextOf("LevelCompleteDialog/Bonus"));
		// Saved values: coins 1000 + 500 + 100 bonus = 1600, gems 4 + 2 = 6, and unlockedLevel 1
		// after level 0.
		Assert.Equal(new[] { 1000 + 500 + 100, 4 + 2, 1 }, new[] { PlayerPrefs.GetInt("CoinsInHand", 0),
			PlayerPrefs.GetInt("GemsInHand", 0), PlayerPrefs.GetInt("unlockedLevel", 0) });
		Assert.False(Shown("RateUsDialog"));
		Do("click Next");
		Assert.True(WaitUntil(() => Shown("LevelPage1/Page1/1"), 5f));
		Assert.False(Find("Page1/1/Lock").activeSelf);
	}

	[Fact]
	public void Level4_ItsKeyCompletesItInsteadOfCoins_RateUsComesFirst_AReplayUnlocksNothing() {
		// Level index 3 needs a single kill. unlockedLevel is already 5, so completing it leaves
		// that value unchanged.
		GameConstants.totalEnemiesKillInEachLevel[3] = 1;
		PlayerPrefs.SetInt("unlockedLevel", 5);
		PlayerPrefs.SetInt("IsWeaponBuyed", 1);
		ToLevelSelection();
		Do("click Page1/3", "wait 5.2", "click OK");
		KillTheMummy();
		// West to x = -10 while the chest opens, through its landed coins and gems, then north out of the key's way.
		Do("stick -1 0", "wait 5", "release");
		Assert.True(WaitUntil(() => Find("Chest/Cover").activeSelf, 5f));
		Do("wait 2.5", "stick -1 0", "wait 2", "stick 0 1", "wait 2", "release");
		// Enough coins and gems are collected, yet no dialog shows, because this level completes
		// only when its key is reached.
		Assert.True(GameConstants.collectCoinsInLevel >= 500 && GameConstants.collectGemsInLevel >= 2);
		Assert.False(Shown("LevelCompleteDialog"));
		Do("wait 1.1", "stick 0 -1", "wait 2", "stick 1 0", "wait 1", "release");
		Assert.True(Shown("LevelCompleteDialog"));
		Assert.True(Shown("RateUsDialog"));
		Assert.Equal(5, PlayerPrefs.GetInt("unlockedLevel", 0));
		// The first Escape closes RateUs over the complete dialog, and the second returns to
		// MainMenu.
		Do("key Escape");
		Assert.False(Shown("RateUsDialog"));
		Assert.True(Shown("LevelCompleteDialog"));
		Do("key Escape", "wait 1");
		Assert.Equal("MainMenu", EngineHost.SceneName);
	}

	[Fact]
	public void UiMotion_SpinningButton_DialogsInAndOut_HeadFliesIn_MagicBallFlies() {
		PlayerPrefs.SetInt("unlockedLevel", 1);
		Do("wait 2.5");
		// The store button turns during the first 2.5 s and is back at identity by 4.5 s.
		Assert.NotEqual(Quaternion.identity, Find("MainMenu/Store").transform.rotation);
		Do("wait 2");
		Assert.Equal(Quaternion.identity, Find("MainMenu/Store").transform.rotation);
		Do("click Play", "click Select", "wait 2", "click Page1/1");
		Assert.True(WaitUntil(() => Shown("ObjectiveDialog"), 6f));
		Transform dialog = Find("ObjectiveDialog").transform;
		// The objective dialog starts over 100 units away and slides to the centre within 2 s.
		Assert.True(dialog.localPosition.magnitude > 100f);
		Do("wait 2");
		Assert.Equal(Vector3.zero, dialog.localPosition);
		Do("click OK");
		Transform hero = GameObject.Find("Player").transform;
		Transform head = Find("Witch/Head").transform;
		Vector3 place = head.position;
		// ShowEnemyHeadHitting puts the head 1.5 units above the hero at once. It returns to its
		// place 3.6 s later.
		head.GetComponent<EnemyHeadHit>().ShowEnemyHeadHitting(hero);
		Assert.Equal(hero.position + new Vector3(0f, 1.5f, 0f), head.position);
		Do("wait 3.6");
		Assert.Equal(place, head.position);
		// A blow turns the witch on the hero: she throws a ball from her hand, which flies at the hero's chest.
		Do("click Hit");
		// The hero is placed 0.7 units short of the witch in z before the stick push.
		hero.position = Find("Witch").transform.position - new Vector3(0f, 0f, 0.7f);
		Do("stick 0 -1", "wait 0.5", "release");
		Assert.True(WaitUntil(() => Find("MagicBall(Clone)") != null, 2f));
		Do("wait 0.02");
		Transform ball = Find("MagicBall(Clone)").transform;
		// from is the ball 0.02 s after it appears, and target is the hero's spot plus one unit up
		// at that moment.
		Vector3 from = ball.position, target = hero.position + Vector3.up;
		// Thrown on arrival, it waits 0.7 s, then flies 1 s to where the hero stood, who steps aside.
		Do("stick 1 0", "wait 0.5", "release", "wait 0.6");
		// At 0.02 + 0.5 + 0.6 = 1.12 s the ball is past its 0.7 s wait: it is lower and closer to
		// the target.
		Assert.True(ball.position.y < from.y && Vector3.Distance(ball.position, target) < Vector3.Distance(from, target));
		Do("wait 0.64");
		// At 1.76 s, past 0.7 + 1, it rests on the old target rather than on the hero who stepped
		// aside. It is gone 0.5 s later.
		Assert.Equal(target, ball.position);
		Do("wait 0.5");
		Assert.Null(Find("MagicBall(Clone)"));
		Do("click Pause");
		// exitAnimation moves PauseDialog at least 1280 units off and deactivates it within 1.3 s.
		Find("PauseDialog").GetComponent<DialogAnimation>().exitAnimation();
		Do("wait 1.3");
		Assert.False(Find("PauseDialog").activeSelf);
		Assert.True(Find("PauseDialog").transform.localPosition.magnitude >= 1280f);
	}
}
