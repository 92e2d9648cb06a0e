/*
 * Runs once at startup: it copies saved currency, power time, unlocked level and weapon unlocks
 * from PlayerPrefs into the shared GameConstants fields, clears the game state, then starts
 * loading the home screen scene asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Booster : MonoBehaviour {
    void Start () {
		
		SetGameInitialData();
        GameConstants.currentGameState = GameConstants.None;
		GameConstants.Current_Scene = GameConstants.Home_Screen;
        SceneManager.LoadSceneAsync (GameConstants.Current_Scene);        
	}

	private void SetGameInitialData() {

		GameConstants.currentGemInHand = PlayerPrefs.GetInt ("GemsInHand", GameConstants.Default_Gems_In_Hand);
		GameConstants.currentCoinsInHand = PlayerPrefs.GetInt ("CoinsInHand", GameConstants.Default_Coins_In_Hand);
		// With no saved key, the field's current value is its own default.
		GameConstants.paidVisiblePowerTime = PlayerPrefs.GetInt ("PaidVisiblePowerTime", GameConstants.paidVisiblePowerTime);
		GameConstants.unlockedLevel = PlayerPrefs.GetInt ("unlockedLevel", GameConstants.unlockedLevel); 

		for(int i = 0 ; i < GameConstants.unlockedWeapons.Length;i++) {
			// Only a stored 1 unlocks a weapon; entries already true stay true.
			if(PlayerPrefs.GetInt("Weapon"+i,0) == 1) {
				GameConstants.unlockedWeapons [i] = true;
			}
		}
	}

}
