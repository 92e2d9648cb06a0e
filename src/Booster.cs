using UnityEngine;
using UnityEngine.SceneManagement;

public class Booster : MonoBehaviour {
    void Start () {
		
		// Saved values are loaded before the scene load so GameConstants already holds them.
		SetGameInitialData();
        GameConstants.currentGameState = -1;
		GameConstants.Current_Scene = "MainMenu";
        SceneManager.LoadSceneAsync (GameConstants.Current_Scene);        
	}

	private void SetGameInitialData() {

		GameConstants.currentGemInHand = PlayerPrefs.GetInt ("GemsInHand", 4);
		GameConstants.currentCoinsInHand = PlayerPrefs.GetInt ("CoinsInHand", 1000);
		// A missing key keeps the current GameConstants value as its default.
		GameConstants.paidVisiblePowerTime = PlayerPrefs.GetInt ("PaidVisiblePowerTime", GameConstants.paidVisiblePowerTime);
		GameConstants.unlockedLevel = PlayerPrefs.GetInt ("unlockedLevel", GameConstants.unlockedLevel); 

		for(int i = 0 ; i < GameConstants.unlockedWeapons.Length;i++) {
			// Only a stored 1 unlocks a weapon, and a weapon already unlocked is never relocked
			// here.
			if(PlayerPrefs.GetInt("Weapon"+i,0) == 1) {
				GameConstants.unlockedWeapons [i] = true;
			}
		}
	}

}
