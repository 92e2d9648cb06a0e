// Jobs 1-5 and 17: boot, main menu, starting a level, sub menu, main-menu shop, sound.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game through Do commands ("wait", "click", "key", "type", "stick") and then
/// checks scene names, GameConstants fields, PlayerPrefs keys and which objects are shown. The
/// waits set how far the game has run before each check.
/// </summary>
public class MenuTests : GameTest {

	[Fact]
	public void Boot_ReadsSavedProgress_OrDefaults_ThenOpensTheMainMenu() {
		// After 2.5 s the boot has finished and the main menu is up. With no saved keys, the
		// balances fall back to 1000 coins and 4 gems.
		Do("wait 2.5");
		Assert.Equal("MainMenu", EngineHost.SceneName);
		Assert.Equal(1000, GameConstants.currentCoinsInHand);
		Assert.Equal(4, GameConstants.currentGemInHand);
		Assert.True(Shown("Canvas/MainMenu/Play"));
		Assert.Equal("menuMusic", Playing(Sound.MusicAudioSource));

		Restart();
		// The keys are written after Restart and before the next wait, so the second boot reads
		// them in place of the defaults.
		PlayerPrefs.SetInt("CoinsInHand", 500);
		PlayerPrefs.SetInt("GemsInHand", 7);
		PlayerPrefs.SetInt("PaidVisiblePowerTime", 30);
		PlayerPrefs.SetInt("unlockedLevel", 16);
		// Weapon1 set to 1 unlocks only the second of the three weapons, as the array assert below
		// expects.
		PlayerPrefs.SetInt("Weapon1", 1);
		Do("wait 2.5");
		Assert.Equal(new[] { 500, 7, 30, 16 }, new[] { GameConstants.currentCoinsInHand, GameConstants.currentGemInHand,
			GameConstants.paidVisiblePowerTime, GameConstants.unlockedLevel });
		Assert.Equal(new[] { false, true, false }, GameConstants.unlockedWeapons);
		// With unlockedLevel 16, level 16's lock is hidden and level 17's still shows, so the
		// saved number is the highest open level, inclusive.
		Assert.False(Find("Page2/16/Lock").activeSelf);
		Assert.True(Find("Page2/17/Lock").activeSelf);
	}

	[Fact]
	public void MainMenu_HeroChoiceGlidesTheCamera_ChoosingOpensLevelPages_BackReturns() {
		Do("wait 2.5", "click Play");
		Assert.True(Shown("Canvas/Profile"));
		Do("wait 2");
		// Before any choice the camera target sits near x = -3. Choosing Female sets currentPlayer
		// to 1 and moves the target to x = 3 within 2 s. The third argument is the precision in
		// decimal places.
		Assert.Equal(-3f, Camera.main.GetComponent<SmoothFollowMainMenu>().target.position.x, 2);
		Do("click Female", "wait 2");
		Assert.Equal(1, GameConstants.currentPlayer);
		Assert.Equal(3f, Camera.main.GetComponent<SmoothFollowMainMenu>().target.position.x, 2);
		Do("click Select");
		// Select first plays the chosen hero's attack clip, and the level pages open 2 s later.
		Assert.Equal("Unarmed_Attack_A", Find("FemaleHero/Model").GetComponent<Animation>().CurrentClip);
		Do("wait 2");
		Assert.True(Shown("LevelPage1/Page1/14"));
		Assert.False(Shown("LevelPage2"));
		Do("click Next");
		Assert.True(Shown("LevelPage2/Page2/29"));
		Do("click Previous", "click LevelSelection/Back");
		Assert.True(Shown("Canvas/Profile"));
		Do("click Profile/Back");
		Assert.True(Shown("Canvas/MainMenu"));
	}

	[Fact]
	public void Escape_GoesBackOneStep_AndQuitsOnlyFromTheMainMenu() {
		ToLevelSelection();
		// Escape steps back one screen at a time: level selection, then Profile, then MainMenu.
		Do("key Escape");
		Assert.True(Shown("Canvas/Profile"));
		Do("key Escape");
		Assert.True(Shown("Canvas/MainMenu"));
		// With the store open, Escape only closes the store, and no quit is requested. Only a
		// further Escape with the main menu on top requests the quit.
		Do("click Store", "key Escape");
		Assert.True(Shown("Canvas/MainMenu"));
		Assert.False(Shown("StoreDialog"));
		Assert.False(EngineHost.QuitRequested);
		Do("key Escape");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void UnlockedLevel_RunsTheHeroOff_ThenLoadsTheLevelThroughLoading_LockedLevelDoesNothing() {
		ToLevelSelection();
		// On a fresh save level 1 is still locked. Clicking it leaves the scene at MainMenu after
		// 4 s, and the only effect is the button click sound.
		Do("click Page1/1", "wait 4");
		Assert.Equal("MainMenu", EngineHost.SceneName);
		Assert.False(GameConstants.isGamePlayed);
		Assert.Equal("buttonClickSound", Sound.SoundAudioSource.clip.name);

		// Clicking level 0 sets currentLevel at once. The hero then runs forward in z, Loading
		// arrives 1 + 2.6 = 3.6 s after the click, and the level scene follows 0.6 s later.
		Do("click Page1/0");
		Assert.Equal(0, GameConstants.currentLevel);
		Do("wait 1");
		Assert.Equal("Indy_Run", Find("MaleHero/Model").GetComponent<Animation>().CurrentClip);
		Assert.True(Find("MaleHero").transform.position.z > 1f);
		Do("wait 2.6");
		Assert.Equal("Loading", EngineHost.SceneName);
		Assert.Equal("loadingSceneSound", Sound.SoundAudioSource.clip.name);
		Do("wait 0.6");
		Assert.Equal("Level_Size_Test", EngineHost.SceneName);
	}

	[Fact]
	public void SubMenu_Toggles_RemoveAdsAsksBilling_LinksOpenTheirAddresses() {
		GameConstants.isGamePlayed = true;
		Do("wait 2.5", "click SubMenu");
		Assert.True(Shown("SubMenu/Items"));
		// Printed(mark) returns only the output printed after this point.
		int mark = Mark();
		// No real payment is made, so the remove-ads purchase prints a cancel line and ads stay
		// on. The item list also closes after the click.
		Do("click RemoveAds");
		Assert.Contains("removeads canceled", Printed(mark));
		Assert.False(ConsoliGSSUtills.areAdsRemoved());
		Assert.False(Shown("SubMenu/Items"));
		// The sub menu closes after each item, so it is reopened before MoreGames and again before
		// RateUs.
		Do("click SubMenu", "click MoreGames", "click SubMenu", "click RateUs");
		Assert.Contains("OpenURL: " + GameConstants.More_Game_URL, Printed(mark));
		Assert.Contains("OpenURL: market://details?id=", Printed(mark));
	}

	[Fact]
	public void Shop_BuysPowerForGems_TooFewGemsLeadsToInApp_ConvertsGemsToCoins() {
		Do("wait 2.5", "click Store", "click InvisiblePower", "click Powers/0");
		// Powers/0 costs 3 gems (4 down to 1) and saves 20 under PaidVisiblePowerTime at once.
		// Powers/1 with 1 gem left opens NeedToBuyDialog instead.
		Assert.Equal(1, GameConstants.currentGemInHand);
		Assert.Equal(20, PlayerPrefs.GetInt("PaidVisiblePowerTime", 0));
		Do("click Powers/1");
		Assert.True(Shown("NeedToBuyDialog"));
		Do("click Buy");
		Assert.True(Shown("InAppDialog"));
		int mark = Mark();
		Do("click gems40");
		Assert.Contains("gems40 canceled", Printed(mark));
		// A canceled gem pack leaves the balance at 1.
		Assert.Equal(1, GameConstants.currentGemInHand);

		Restart();
		// After Restart the balances are back to 1000 coins and 4 gems. Powers/2 still leads to
		// Buy, so it costs more than 4 gems.
		Do("wait 2.5", "click Store", "click InvisiblePower", "click Powers/2", "click Buy", "click GemsToCoins");
		Do("type GemsInput 3");
		// Each gem is worth 100 coins: 3 gems preview 300, and the total shows 1000 + 300 as
		// "1,300" with a thousands separator.
		Assert.Equal("300", TextOf("ConvertDialog/CoinsPreview"));
		Assert.Equal("1,300", TextOf("ConvertDialog/Coins"));
		Do("type GemsInput 9");
		// Asking for more gems than are held (9 > 4) shows the limit message instead of a preview.
		Assert.Equal("You've just 4 Gem(s) in your hand.", TextOf("ConvertDialog/Limit"));
		Do("type GemsInput 3", "click Convert");
		// Convert saves both balances: 4 - 3 = 1 gem and 1300 coins.
		Assert.Equal(new[] { 1, 1300 }, new[] { PlayerPrefs.GetInt("GemsInHand", 0), PlayerPrefs.GetInt("CoinsInHand", 0) });
	}

	[Fact]
	public void Shop_BuyingAWeapon_SavesIt_AndHidesItsLock_OnlyOnce() {
		PlayerPrefs.SetInt("GemsInHand", 12);
		Do("wait 2.5", "click Store", "click Weapons", "click Weapons/0");
		Assert.True(GameConstants.unlockedWeapons[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon0", 0));
		Assert.False(Find("Weapons/0/Lock").activeSelf);
		Do("click Weapons/0");
		// 7 after two clicks is 12 less a single price of 5, so a weapon already owned is not
		// charged again.
		Assert.Equal(7, GameConstants.currentGemInHand);
	}

	[Fact]
	public void PaidPurchases_AddOrMultiply_AndRemoveAds() {
		// PayForTests makes the in-app purchases succeed. coins2200 is added before coinsx2
		// doubles, giving (1000 + 2200) * 2 = 6400, and gems100 gives 4 + 100 = 104.
		GSSInAppPurchases.PayForTests = true;
		Do("wait 2.5", "click Store", "click Weapons", "click Weapons/2", "click Buy");
		Do("click coins2200", "click coinsx2", "click gems100");
		Assert.Equal((1000 + 2200) * 2, GameConstants.currentCoinsInHand);
		Assert.Equal(104, PlayerPrefs.GetInt("GemsInHand", 0));
		Assert.True(ConsoliGSSUtills.areAdsRemoved());
	}

	[Fact]
	public void Sound_EffectsMusicAndVoiceLinesReachTheirSources_OnOffIsSaved() {
		Do("wait 2.5");
		SoundManager sound = Sound;
		// PlaySound picks by index: 3 plays weaponHitSound1, 16 loops at pitch 0.4, and 27 leaves
		// the source silent.
		sound.PlaySound(3);
		Do("wait 0.3");
		Assert.Equal("weaponHitSound1", Playing(sound.SoundAudioSource));
		sound.PlaySound(16);
		Do("wait 0.3");
		Assert.True(sound.SoundAudioSource.loop);
		Assert.Equal(0.4f, sound.SoundAudioSource.pitch);
		sound.PlaySound(27);
		Assert.False(sound.SoundAudioSource.isPlaying);
		sound.PlayMusic(1);
		Assert.Equal("gamePlayMusic", Playing(sound.MusicAudioSource));
		// Voice lines pick their clip by currentPlayer: hero 0 gets a PlayerHurt0 clip for index
		// 2, and hero 1 a PickItemFemale clip for index 3.
		GameConstants.currentPlayer = 0;
		sound.PlayVoiceOverSound(2);
		Do("wait 0.1");
		Assert.StartsWith("PlayerHurt0", Playing(sound.VoiceOverAudioSource));
		GameConstants.currentPlayer = 1;
		sound.PlayVoiceOverSound(3);
		Do("wait 0.1");
		Assert.StartsWith("PickItemFemale", Playing(sound.VoiceOverAudioSource));
		sound.StopMusic();
		sound.StopSound();
		// Stopping saves 1 under MusicStatus and SoundStatus, so 1 means off and starting writes 0
		// back. The default in each read is the opposite value, so an unwritten key fails the
		// assert.
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("MusicStatus", 0), PlayerPrefs.GetInt("SoundStatus", 0) });
		Assert.Null(Playing(sound.MusicAudioSource));
		sound.StartMusic();
		// StartMusic resumes the last chosen track, gamePlayMusic.
		Assert.Equal("gamePlayMusic", Playing(sound.MusicAudioSource));
		sound.StartSound();
		Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("MusicStatus", 1), PlayerPrefs.GetInt("SoundStatus", 1) });
	}
}
