// Jobs 6-11 and 16: level start, moving, fighting, monsters, pickups, torch, level failed.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test opens a level through OpenLevel and dismisses the objective with "click OK" unless
/// that dialog is what it checks. It then drives play with Do steps and reads the result from the
/// hero, the monsters and GameConstants.
/// </summary>
public class LevelTests : GameTest {

	/// <summary>
	/// Looks the monster up by its object name, so the level must hold one object of that name
	/// carrying an EnemyAI, or GetComponent is called on null.
	/// </summary>
	static EnemyAI Monster(string pName) {
		return GameObject.Find(pName).GetComponent<EnemyAI>();
	}

	/// <summary>
	/// Distance on the ground plane only, with the height dropped: an offset of (3, 5, 4) gives 5,
	/// so a hero standing above a monster still counts as close.
	/// </summary>
	static float Gap(Component pA, Component pB) {
		Vector3 offset = pA.transform.position - pB.transform.position;
		return new Vector3(offset.x, 0f, offset.z).magnitude;
	}

	/// <summary>Waits for the chasing monster to settle beside the hero and swing, then steps into it.</summary>
	static void StepIntoAttack(EnemyAI pMonster) {
		NavMeshAgent agent = pMonster.GetComponent<NavMeshAgent>();
		// Requires both a flat gap under 1.7 and the agent having stopped, so the monster is not
		// still closing in when its swing is awaited; 20 s covers a far spawn.
		Assert.True(WaitUntil(() => Gap(pMonster, Hero) < 1.7f && agent.remainingDistance <= agent.stoppingDistance, 20f));
		Do("wait 0.5");
		// The swing is read from the first child's Animation, the model, not from the root object.
		Assert.True(WaitUntil(() => pMonster.transform.GetChild(0).GetComponent<Animation>().IsPlaying("Mook_Attack"), 10f));
		// The Moving test shows a full push covers 2 units a second, so half the gap beyond 0.9 is
		// the push time: a gap of 1.5 gives 0.3 s and leaves the hero 0.9 away, inside the swing.
		float step = (Gap(pMonster, Hero) - 0.9f) / 2f;
		// InvariantCulture keeps a decimal point in the wait, so a comma-decimal culture cannot
		// turn "0.3" into "0,3".
		Do("stick 0 1", "wait " + step.ToString(CultureInfo.InvariantCulture), "release");
	}

	[Fact]
	public void LevelStart_ChosenLevelAndHero_ObjectiveThenPlay_CameraFollows() {
		// Index 2 is the third level, so its objective is Objective_Texts[2, 2] shown in the third
		// label, Objective3.
		OpenLevel(2, "Female");
		Assert.Equal("Level_Size_Test", EngineHost.SceneName);
		Assert.True(Shown("ObjectiveDialog"));
		Assert.Equal(GameConstants.Objective_Texts[2, 2], TextOf("Objective3"));
		Assert.False(Shown("HUDMenu"));
		Do("click OK");
		Assert.True(Shown("HUDMenu") && Shown("MiniMap"));
		Assert.Equal(GameConstants.Level_Play, GameConstants.currentGameState);
		// With "Female" chosen, Hero must be the child at index 1 of its parent.
		Assert.Same(Hero.transform.parent.GetChild(1), Hero.transform);
		Assert.Equal("FemalePic", Find("HUDMenu/PlayerPic").GetComponent<Image>().sprite.name);
		Assert.Equal(GameConstants.playerHealthInEachLevel[2], Hero.getPlayerHealth());
		Do("stick 1 0", "wait 1", "release", "wait 0.1");
		// After a one-second push right, the camera's x must match the hero's to 2 decimals.
		Assert.Equal(Hero.transform.position.x, Camera.main.transform.position.x, 2);
	}

	[Fact]
	public void LevelFour_OffersTheFirstWeaponOnce() {
		// Index 3 is level four, where the weapon offer follows the objective and pauses play.
		OpenLevel(3);
		Do("click OK");
		Assert.True(Shown("WeaponsDialog"));
		Assert.False(Shown("HUDMenu"));
		Assert.Equal(GameConstants.Level_Paused, GameConstants.currentGameState);
		// 4 gems are too few: "need to buy" opens, and Escape from it resumes play as the offer's Close does.
		Do("click Weapons/0", "key Escape");
		Assert.False(Shown("NeedToBuyDialog"));
		Assert.True(Shown("HUDMenu") && Shown("MiniMap"));
		Assert.Equal(GameConstants.Level_Play, GameConstants.currentGameState);
		// Once the offer has been left, a restart shows no offer again.
		Do("click Pause", "click Restart", "wait 1.7", "click OK");
		Assert.False(Shown("WeaponsDialog"));

		// Clearing IsWeaponBuyed and giving 9 gems, both saved and in memory, brings the offer
		// back and makes it affordable.
		PlayerPrefs.SetInt("IsWeaponBuyed", 0);
		PlayerPrefs.SetInt("GemsInHand", 9);
		GameConstants.currentGemInHand = 9;
		Do("click Pause", "click Restart", "wait 1.7", "click OK", "click Weapons/1");
		// Clicking weapon 1 leaves it locked; only weapon 0 is bought here, and closing then
		// selects it and shows its model.
		Assert.False(GameConstants.unlockedWeapons[1]);
		Do("click Weapons/0", "click WeaponsDialog/Close", "wait 1");
		Assert.True(Shown("HUDMenu"));
		Assert.Equal(0, GameConstants.currentWeapon);
		Assert.True(Hero.mWeapons[0].gameObject.activeSelf);
	}

	[Fact]
	public void Moving_JoystickMovesRelativeToTheCamera_JumpAndWalkRunStop() {
		OpenLevel(0);
		// One second of full right stick moves the hero 2 along x and turns it to 90 degrees yaw.
		Do("click OK", "stick 1 0", "wait 1");
		Assert.Equal(2f, Hero.transform.position.x, 1);
		Assert.Equal(90f, Hero.transform.eulerAngles.y, 1);
		// A 0.2 forward push must leave x at 2, and the full backward push then lands at z -2.
		Do("stick 0 0.2", "wait 1");
		Assert.Equal(2f, Hero.transform.position.x, 1);
		Do("stick 0 -1", "wait 1", "release");
		Assert.Equal(-2f, Hero.transform.position.z, 1);

		Do("click Jump");
		// The jump clip starts at once, and by 1 s the model is back on an Indy_Idle clip.
		Assert.Equal("Player_Jump", Hero.transform.GetChild(0).GetComponent<Animation>().CurrentClip);
		Do("wait 1");
		Assert.StartsWith("Indy_Idle", Hero.transform.GetChild(0).GetComponent<Animation>().CurrentClip);

		Hero.Walking();
		Do("wait 0.3");
		Assert.Equal("footStepSound", Playing(Sound.SoundAudioSource));
		Hero.WalkingAndRuning();
		Assert.True(Hero.isPlayerRunning());
		Vector3 start = Hero.transform.position;
		Do("stick 1 0", "wait 1", "release");
		// Running covers 4 units in the same one-second push that walking turns into 2.
		Assert.Equal(4f, Hero.transform.position.x - start.x, 1);
		Hero.StopWalkingAndRunning();
		// Stopping must silence the footsteps and clear the walking flag.
		Assert.Null(Playing(Sound.SoundAudioSource));
		Assert.False(Hero.isPlayerWalking());
	}

	[Fact]
	public void Fighting_CombosByTaps_ArmedOrNot() {
		// Weapon 0 is unlocked before the level opens so that NextWeapon can switch from fists to
		// it.
		GameConstants.unlockedWeapons[0] = true;
		OpenLevel(0);
		Do("click OK");
		Animation model = Hero.transform.GetChild(0).GetComponent<Animation>();
		// One tap gives attack A; three quick taps show B after 1 s and C 0.6 s later. Armed, two
		// taps show B, and it is still B a second on.
		Do("click Hit", "wait 1");
		Assert.Equal("Unarmed_Attack_A", model.CurrentClip);
		Do("wait 1", "click Hit", "click Hit", "click Hit", "wait 1");
		Assert.Equal("Unarmed_Attack_B", model.CurrentClip);
		Do("wait 0.6");
		Assert.Equal("Unarmed_Attack_C", model.CurrentClip);
		Do("wait 1", "click NextWeapon", "wait 1", "click Hit");
		Assert.Equal("Armed_Attack_A", model.CurrentClip);
		Do("wait 1", "click Hit", "click Hit", "wait 1.1");
		Assert.Equal("Armed_Attack_B", model.CurrentClip);
		Do("wait 1");
		Assert.Equal("Armed_Attack_B", model.CurrentClip);
	}

	[Fact]
	public void NextAndPreviousWeapon_CycleThroughUnlockedOnes_AndFists() {
		// With slot 1 locked, NextWeapon goes 0, 2, -1 (fists), then wraps to 0. PreviousWeapon
		// walks the same ring backwards, 0 to -1 to 2.
		GameConstants.unlockedWeapons = new[] { true, false, true };
		OpenLevel(0);
		Do("click OK");
		int[] seen = new int[4];
		for (int i = 0; i < 4; i++) {
			Do("click NextWeapon");
			seen[i] = GameConstants.currentWeapon;
		}
		Assert.Equal(new[] { 0, 2, -1, 0 }, seen);
		Do("click PreviousWeapon");
		Assert.Equal(-1, GameConstants.currentWeapon);
		Do("click PreviousWeapon");
		Assert.Equal(2, GameConstants.currentWeapon);
		// The Hit button shows the current weapon's picture, and after 1 s only that weapon's
		// model is active.
		Assert.Equal("Weapon2Pic", Find("HUDMenu/Hit").GetComponent<Image>().sprite.name);
		Do("wait 1");
		Assert.True(Hero.mWeapons[2].gameObject.activeSelf && !Hero.mWeapons[0].gameObject.activeSelf);
	}

	[Fact]
	public void Strikes_CostTheMonsterTheWeaponsPower_AtZeroItDropsLootVanishesAndCounts() {
		OpenLevel(0);
		Do("click OK", "click NextWeapon");
		// With nothing unlocked, NextWeapon lands on -1, the fists.
		Assert.Equal(-1, GameConstants.currentWeapon);
		EnemyAI mummy = Monster("Mummy");
		Assert.True(WaitUntil(() => mummy.GetComponent<NavMeshAgent>().remainingDistance <= 1.3f && Gap(mummy, Hero) < 1.4f, 10f));
		// Each strike is a tap, then 0.2 s forward and 0.3 s back, so the hero touches the mummy
		// and leaves again.
		Do("wait 1.5", "click Hit", "stick 0 1", "wait 0.2", "stick 0 -1", "wait 0.3", "release");
		Assert.Equal(5, mummy.enemyHealth);
		Do("wait 2", "click Hit", "stick 0 1", "wait 0.2", "stick 0 -1", "wait 0.3", "release");
		Assert.True(mummy.isDied);
		// Loot counts whether it is lying or picked up. A picked coin adds 100 to
		// collectCoinsInLevel (as the pickups test shows), so two coins may be two clones, one
		// clone plus 100, or 200.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Coin").Count(c => c.name == "Coin(Clone)") + GameConstants.collectCoinsInLevel / 100);
		Assert.Equal(1, GameObject.FindGameObjectsWithTag("Gem").Count(c => c.name == "Gem(Clone)") + GameConstants.collectGemsInLevel);
		Do("wait 5.2");
		// Compares equal to null once destroyed, through Object's == operator.
		Assert.True(mummy == null);
		Assert.Equal(1, GameConstants.totalEnemiesKilledInCurrentLevel);
	}

	[Fact]
	public void TheBoss_ThrowsOutItsPotion5sAfterDeath_ItRestoresHealth() {
		OpenLevel(4);
		Do("click OK");
		EnemyAI boss = Monster("Boss");
		// At 5 health the single swing below is expected to kill.
		boss.enemyHealth = 5;
		Vector3 place = boss.transform.position;
		Do("click Hit");
		// The swing starts before the hero is put on the boss, so it meets it within 0.1 s.
		Hero.transform.position = place;
		Do("wait 0.1");
		Assert.True(boss.isDied);
		// Moving 4 units off and cutting health to 30 keeps the hero away from the drop and leaves
		// room for the potion's gain.
		Hero.transform.position = place + new Vector3(4f, 0f, 0f);
		Hero.setPlayerHealth(30);
		Do("wait 5.2");
		// Single over unparented potions picks the thrown one, and fails if none or several lie
		// loose.
		GameObject potion = GameObject.FindGameObjectsWithTag("Potion").Single(p => p.transform.parent == null);
		Do("wait 2.5");
		Hero.transform.position = potion.transform.position;
		Do("wait 0.1");
		Assert.True(potion == null);
		// The potion adds half the level's starting health: with a start of 100, the hero ends at
		// 80.
		Assert.Equal(30 + GameConstants.playerHealthInEachLevel[4] / 2, Hero.getPlayerHealth());
	}

	[Fact]
	public void AStrikeWithAWeapon_CostsItsPower() {
		GameConstants.unlockedWeapons[0] = true;
		OpenLevel(1);
		Do("click OK", "click NextWeapon", "wait 1");
		EnemyAI witch = Monster("Witch");
		int health = witch.enemyHealth;
		// Attacking starts the swing from code, then the hero is placed on the witch so it lands
		// within 0.1 s.
		Hero.Attacking();
		Hero.transform.position = witch.transform.position;
		Do("wait 0.1");
		Assert.Equal(health - GameConstants.weaponPowers[0], witch.enemyHealth);
		// The same swing meets it again while its hit is still shown: it lands once.
		Hero.transform.position = witch.transform.position + new Vector3(5f, 0f, 0f);
		Do("wait 0.1");
		Hero.transform.position = witch.transform.position;
		Do("wait 0.1");
		Assert.Equal(health - GameConstants.weaponPowers[0], witch.enemyHealth);
	}

	[Fact]
	public void Monsters_ChaseOrPatrol_AndAMeleeSwingHurtsTheHeroWhoStepsIn() {
		OpenLevel(1);
		Do("click OK");
		EnemyAI mummy = Monster("Mummy"), witch = Monster("Witch");
		// The witch patrols along z: after 2 s her z has changed while her x stays 0.
		float witchStart = witch.transform.position.z;
		Do("wait 2");
		Assert.NotEqual(witchStart, witch.transform.position.z);
		Assert.Equal(0f, witch.transform.position.x, 2);
		StepIntoAttack(mummy);
		// One melee swing costs the hero 10.
		Assert.Equal(GameConstants.playerHealthInEachLevel[1] - 10, Hero.getPlayerHealth());
	}

	[Fact]
	public void TheWitchThrowsAGreenBall_ThatCosts20() {
		OpenLevel(1);
		Do("click OK");
		EnemyAI witch = Monster("Witch");
		witch.GotHit();
		// While she runs up she throws nothing; she throws once she stands before the hero.
		Assert.False(WaitUntil(() => Find("MagicBall(Clone)") != null, 10f));
		// 30 s allows the run-up and the throw; health falls by exactly Enemy_Green_Ball_Power,
		// one ball hit.
		Assert.True(WaitUntil(() => Hero.getPlayerHealth() < GameConstants.playerHealthInEachLevel[1], 30f));
		Assert.Equal(GameConstants.playerHealthInEachLevel[1] - GameConstants.Enemy_Green_Ball_Power, Hero.getPlayerHealth());
	}

	[Fact]
	public void TheCreatureGlowsAndShootsWhileItRuns() {
		// With IsWeaponBuyed at 1, level four's weapon offer stays away, so "click OK" goes
		// straight into play.
		PlayerPrefs.SetInt("IsWeaponBuyed", 1);
		OpenLevel(3);
		Do("click OK");
		EnemyAI creature = Monster("Creature");
		Light glow = creature.mGreenBallPosition.GetComponent<Light>();
		creature.GotHit();
		// While shooting, the glow is intensity 10 and range 0.4 with a MagicBall present; 0.3 s
		// later it is back to range 0.22 and intensity 1.
		Assert.True(WaitUntil(() => glow.intensity == 10f, 10f));
		Assert.Equal(0.4f, glow.range);
		Assert.NotNull(GameObject.FindGameObjectWithTag("MagicBall"));
		Do("wait 0.3");
		Assert.Equal(new[] { 0.22f, 1f }, new[] { glow.range, glow.intensity });
	}

	[Fact]
	public void TheBossSwingShakesTheCamera_ThenItSettles() {
		OpenLevel(4);
		Do("click OK");
		EnemyAI boss = Monster("Boss");
		// The hero is put 2.2 units behind on z, so the 0.2 s forward push once the swing starts
		// walks into it.
		Hero.transform.position = boss.transform.position + new Vector3(0f, 0f, -2.2f);
		boss.GotHit();
		Assert.True(WaitUntil(() => boss.transform.GetChild(0).GetComponent<Animation>().IsPlaying("Mook_Attack"), 10f));
		Do("stick 0 1", "wait 0.2", "release");
		Assert.Equal("hammerHitSound", Sound.SoundAudioSource.clip.name);
		// During the shake the camera's x leaves the hero's at 3 decimals; 0.6 s later it matches
		// again.
		Assert.NotEqual(Hero.transform.position.x, Camera.main.transform.position.x, 3);
		Do("wait 0.6");
		Assert.Equal(Hero.transform.position.x, Camera.main.transform.position.x, 3);
	}

	[Fact]
	public void TheHag_VanishesAndReappearsThreeUnitsAway_ThreeTimes() {
		OpenLevel(0);
		Do("click OK");
		GameObject hag = GameObject.Find("Hag");
		// Each round the hero touches the hag, who hides within 0.1 s; the hero moves to the
		// origin, and she returns within 1.6 s exactly 3 units from where she stood.
		for (int i = 0; i < 3; i++) {
			Vector3 before = hag.transform.position;
			Hero.transform.position = before;
			Do("wait 0.1");
			Assert.False(hag.activeSelf);
			Hero.transform.position = Vector3.zero;
			Do("wait 1.6");
			Assert.True(hag.activeSelf);
			Assert.Equal(3f, (hag.transform.position - before).magnitude, 2);
		}
		// A fourth touch no longer hides her, and her box collider is off.
		Hero.transform.position = hag.transform.position;
		Do("wait 0.1");
		Assert.True(hag.activeSelf);
		Assert.False(hag.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void Pickups_AddCoinsGems_RestoreCappedShares_DollMakesInvisible_CoffinOpens() {
		// PaidVisiblePowerTime 20 with UsePower starts a paid invisibility run before any pickup.
		PlayerPrefs.SetInt("PaidVisiblePowerTime", 20);
		OpenLevel(0);
		Do("click OK", "click UsePower");
		// Health 30 and fuel 90 leave room to see each pickup's gain; the pickups are met 2 s of
		// walking apart.
		Hero.setPlayerHealth(30);
		Hero.setPlayerTorchFuel(90);
		Do("stick 1 0", "wait 2");
		Assert.Equal(100, GameConstants.collectCoinsInLevel);
		Do("wait 2");
		Assert.Equal(1, GameConstants.collectGemsInLevel);
		Do("wait 2");
		Assert.Equal(30 + 50, Hero.getPlayerHealth());
		Do("wait 2");
		// Fuel from 90 ends at 99 or 100, so a pickup cannot push it past 100.
		Assert.InRange(Hero.getPlayerTorchFuel(), 99, 100);
		Do("wait 2", "release");
		Assert.True(GameConstants.isPlayerUseInvisiblePower);
		// After the doll, the counter is 29 to 30 and the bar's maximum is 30.
		Assert.InRange(Hero.getVisibilityCounter(), 29, 30);
		Assert.Equal(30f, Find("InvisibilityBar").GetComponent<Slider>().maxValue);

		Do("stick -1 0", "wait 12.3", "release");
		// The doll came while the used power ran: one countdown goes on, at one a second.
		Assert.InRange(Hero.getVisibilityCounter(), 17, 18);
		GameObject coffin = GameObject.FindGameObjectWithTag("Coffin");
		Assert.Equal("Open", coffin.GetComponentInChildren<Animation>().CurrentClip);
		Assert.False(coffin.GetComponent<BoxCollider>().enabled);
		Do("wait 0.3");
		Assert.Equal("coffinStandOpenSound", Sound.SoundAudioSource.clip.name);
	}

	[Fact]
	public void Torch_BurnsEachSecondOfPlay_FadesNearTheEnd_AndKillsAtZero() {
		OpenLevel(0);
		Do("click OK", "wait 0.5");
		// Fuel is read after 0.5 s, and 3 s later it must be exactly 3 less: one unit a second.
		int fuel = Hero.getPlayerTorchFuel();
		Do("wait 3");
		Assert.Equal(fuel - 3, Hero.getPlayerTorchFuel());
		Do("click Pause", "wait 3");
		Assert.Equal(fuel - 3, Hero.getPlayerTorchFuel());
		Do("click Resume");
		// At 3 fuel, the torch light is below 3.8 after 1.5 s, and by 4 s the hero dies and the
		// state is Level_Failed.
		Hero.setPlayerTorchFuel(3);
		Light light = Hero.mTorch.GetChild(0).GetComponent<Light>();
		Do("wait 1.5");
		Assert.True(light.intensity < 3.8f);
		Do("wait 2.5");
		Assert.Equal("Indy_Death", Hero.transform.GetChild(0).GetComponent<Animation>().CurrentClip);
		Assert.Equal(GameConstants.Level_Failed, GameConstants.currentGameState);
	}

	[Fact]
	public void LevelFailed_MonstersGoBack_DialogAfterDelay_RestartAndHome() {
		OpenLevel(0);
		Do("click OK");
		EnemyAI mummy = Monster("Mummy");
		Vector3 spawn = mummy.transform.position;
		// At 10 health, one mummy swing (10, as the Monsters test shows) kills.
		Hero.setPlayerHealth(10);
		StepIntoAttack(mummy);
		Assert.Equal("Indy_Death", Hero.transform.GetChild(0).GetComponent<Animation>().CurrentClip);
		// The dialog is absent at 3 s but shown by 3.6 s, while the mummy has already moved more
		// than 3 away.
		Do("wait 3");
		Assert.False(Shown("LevelFailedDialog"));
		Assert.True(Gap(mummy, Hero) > 3f);
		Do("wait 0.6");
		Assert.True(Shown("LevelFailedDialog"));
		Assert.False(Shown("HUDMenu"));
		Do("wait 3");
		// By then the mummy is back within its stoppingDistance of where it spawned.
		Assert.True((mummy.transform.position - spawn).magnitude <= mummy.GetComponent<NavMeshAgent>().stoppingDistance);
		// Restart reloads Level_Size_Test with a living hero; Home from the pause dialog returns
		// to MainMenu.
		Do("click LevelFailedDialog/Restart", "wait 0.6");
		Assert.Equal("Level_Size_Test", EngineHost.SceneName);
		Assert.True(Hero.getPlayerHealth() > 0);
		Do("wait 1.2", "click OK", "click Pause", "click PauseDialog/Home", "wait 0.6");
		Assert.Equal("MainMenu", EngineHost.SceneName);
	}
}
