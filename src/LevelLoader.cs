/*
 * Spawns the level prefab picked by GameConstants.currentLevel at the world origin, after
 * switching on the child for the chosen player and switching off the other one, and resets the
 * time scale first.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

	public Transform[] levelsArray;
	
	private void Start () {
		// Sets the time scale back to normal speed.
		Time.timeScale = 1f;
		// Player 1 shows child 1 and hides child 0; otherwise the player's index picks the shown
		// child and the next index is hidden.
		if(GameConstants.currentPlayer == 1){
			levelsArray[GameConstants.currentLevel].GetChild(GameConstants.currentPlayer).gameObject.SetActive(true);
			levelsArray[GameConstants.currentLevel].GetChild(GameConstants.currentPlayer - 1).gameObject.SetActive(false);
		}else{
			levelsArray[GameConstants.currentLevel].GetChild(GameConstants.currentPlayer).gameObject.SetActive(true);
			levelsArray[GameConstants.currentLevel].GetChild(GameConstants.currentPlayer + 1).gameObject.SetActive(false);
		}
		
		Instantiate(levelsArray[GameConstants.currentLevel],Vector3.zero,Quaternion.identity);
	}
}
