/*
 * Holds shared constants and the mutable static state that scripts read and write directly. This
 * includes level-state codes, scene names, per-level tables indexed by level, shop prices paired
 * with rewards, and in-app ids paired with reward amounts. EnemyAI, for example, reads
 * currentGameState, currentWeapon, weaponPowers and isPlayerUseInvisiblePower, and increments
 * totalEnemiesKilledInCurrentLevel.
 */
using UnityEngine;

public class GameConstants
{
	#region Level Status

	/// <summary>
	/// currentGameState holds one of these codes; EnemyAI halts its agent while the state equals
	/// Level_Paused.
	/// </summary>
	public const int Level_Play = 0;
	public const int Level_Paused = 1;
	public const int Level_Failed = 2;
	public const int Level_Success = 3;
	// The state Booster sets while no level is running.
	public const int None = -1;

	#endregion

	#region Screens

	/// <summary>
	/// These are scene names; Game_Play_Screen's value does not match its constant name, so refer
	/// to scenes through the constants.
	/// </summary>
	public const string PlugIn_Screen = "PlugIn";
	public const string Loading_Screen = "Loading";
	public const string Home_Screen = "MainMenu";
	public const string Game_Play_Screen = "Level_Size_Test";
	
	#endregion

	#region Climping System

	public const int Enemy_Green_Ball_Power = 20;
	public const int Weapon_Introduced_Level = 3;

	public const int Default_Coins_In_Hand = 1000;
	public const int Default_Gems_In_Hand = 4;
	public const int Default_Gems_In_Coins_Rate = 100;
	public const int Default_Invisible_Power_Time = 60;

	/// <summary>
	/// Static fields live for the whole process, so these per-level counters keep their values
	/// across scene loads until something sets them back.
	/// </summary>
	public static bool isShowLevelSelection = false;
	public static int totalEnemiesKilledInCurrentLevel = 0;
	public static bool isGamePlayed = false;
	public static int collectCoinsInLevel = 0;
	public static int collectGemsInLevel = 0;

	public static int currentPlayer = 0;
	public static int currentGameState = 0;
	public static int currentLevel = 0;
	public static int unlockedLevel = 0;
	/// <summary>
	/// A value of -1 means no weapon is selected, and EnemyAI then takes 5 health per hit; any
	/// other value indexes weaponPowers.
	/// </summary>
	public static int currentWeapon = -1;
	public static int currentCoinsInHand = 0;
	public static int currentGemInHand = 0;
	public static int paidVisiblePowerTime = 0;
	public static bool isPlayerUseInvisiblePower = false;

	/// <summary>
	/// Both weapon arrays have three entries indexed by weapon, so currentWeapon must stay between
	/// -1 and 2.
	/// </summary>
	public static bool[] unlockedWeapons = new bool[]{false, false, false};
	public static int[] weaponPowers = new int[]{10, 20, 50};

	/// <summary>
	/// These 30-entry tables are indexed by level, from 0 to 29; for example, level index 4 gives
	/// 200.
	/// </summary>
	public static int[] playerHealthInEachLevel = new int[]{100, 120, 150, 170, 200, 220, 250, 270, 300, 320, 350, 370, 400, 420, 450, 470, 500, 520, 550, 570, 600, 620, 650, 670, 700, 720, 750, 770, 800, 820};
	public static int[] playerTorchInEachLevel = new int[]{100, 120, 150, 170, 200, 220, 250, 270, 300, 320, 350, 370, 400, 420, 450, 470, 500, 520, 550, 570, 600, 620, 650, 670, 700, 720, 750, 770, 800, 820};

	#endregion
	
	#region Enemy Loaded in each level

	// Enemy loaded in each level
	public static int[] totalEnemiesKillInEachLevel = new int[]{1,2,2,3,  9,8,11,7,11,10,  10,10,11,7,1,  4,5,7,5,6,  6,8,12,8,8,  7,4,10,11,9};

	#endregion

	public static string Current_Scene = string.Empty;

	/// <summary>
	/// This table has 30 rows, one per level index, and 3 columns. Each cell is the tail of a
	/// sentence, such as row 3, column 2, "the Gems,Coins &amp; Key.", which a caller completes.
	/// </summary>
	public static string[,] Objective_Texts = new string[,]
	{
		//Level-1
		{
			"the Chest.",
			"attack from Mummies.",
			"the Coins."
		},
		
		//Level-2
		{
			"the Chest.",
			"attack from Mummies.",
			"the Coins."
		},
		
		//Level-3
		{
			"the Chest.",
			"attack from Mummies.",
			"the Gems & Coins."
		},

		//Level-4
		{
			"the Chest.",
			"attack from Mummies & Witch.",
			"the Gems,Coins & Key."
		},

		//Level-5
		{
			"the Chest.",
			"attack from Mummies & Witches.",
			"the Gems & Coins."
		},

		//Level-6
		{
			"the Chest.",
			"attack from Mummies & Witches.",
			"the Gems & Coins."
		},

		//Level-7
		{
			"the Chest.",
			"attack from Mummies & Witches.",
			"the Gems & Coins."
		},

		//Level-8
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems,Coins & Mask."
		},

		//Level-9
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-10
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-11
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-12
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-13
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-14
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-15
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems,Coins & Scroll."
		},

		//Level-16
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-17
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-18
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-19
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-20
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems,Coins & Treasure Chest."
		},

		//Level-21
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-22
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-23
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-24
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-25
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems,Coins,Key & Scroll."
		},

		//Level-26
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-27
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-28
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-29
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures.",
			"the Gems & Coins."
		},

		//Level-30
		{
			"the Chest.",
			"attack from Mummies,Witches & Creatures,last Boss and avoid traps.",
			"the Gems,Coins,Key,Scroll,Mask & Treasure Chest."
		}
		
	};

	/// <summary>
	/// Price and gain arrays are matched by tier index; for example, tier 1 pairs 900 coins with 66
	/// fuel, and 5 gems with 30 invisible power.
	/// </summary>
	public static int[] Required_Coins_For_Fuel_Percent = {500, 900, 1200};
	public static int[] Required_Coins_For_Health_Percent = {500, 900, 1200};
	public static int[] Required_Gems_For_Invisible_Power = {3, 5, 8};

	/// <summary>
	/// This is aligned with weaponPowers, so weapon 2 costs 300 gems and hits for 50.
	/// </summary>
	public static int[] Required_Gems_For_Weapon = {5, 50, 300};

	public static int[] Get_Fuel_On_Coins = {33, 66, 100};
	public static int[] Get_Health_On_Coins = {33, 66, 100};
	public static int[] Get_Invisible_Power_On_Gems = {20, 30, 60};
	
	/// <summary>
	/// This array is parallel to In_App_Rewards, and both hold 10 entries; for example, index 7,
	/// "gems150", pairs with 150, while the two doubler ids pair with 2.
	/// </summary>
	public static string[] In_App_Packages = {"coins1000", "coins2200", "coins4500", "coins10000",
		"coinsx2", "gems40", "gems100", "gems150", "gems250", "gemsx2"};
	
	/// <summary>
	/// Keep this in the same order and at the same length as In_App_Packages.
	/// </summary>
	public static int[] In_App_Rewards = {1000, 2200, 4500, 10000,
		2, 40, 100, 150, 250, 2};

	/// <summary>
	/// The index of the last level (HUD compares currentLevel with it); the per-level tables hold
	/// 30 entries.
	/// </summary>
	public const int Total_Levels_In_Game = 29;

	public const string Remove_Ads = "removeads";
	public const string More_Game_URL = "https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en";
	public const string Game_Package_Name = "com.examplestudio.castle.survival.escape.mission";
}
