using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Chest class holds properties and functionalities related to the chest prefab
/// , when ever player collides with the chest it gives the set of Coins and Gems to player.
/// </summary>
public class Chest : MonoBehaviour {

	public int coinsHold;
	public int gemsHold;
	public Transform coin;
	public Transform gem;
	public Transform[] mExtraIteams;
	public bool isExtraItemsExist;
	private SoundManager mSoundManager;

	void Start () {	
		// The scene needs an object tagged SoundManager, which is looked up once here.
		mSoundManager = GameObject.FindGameObjectWithTag ("SoundManager").GetComponent<SoundManager> ();
	}

	/// <summary>
	/// This runs as a coroutine so the extra items can appear after a five-second wait.
	/// </summary>
	public void GiveCoinsGems(Transform pPlayer) {		
		StartCoroutine(showExtraItems(pPlayer));
	}

	/// <summary>
	/// Instantiates the required number of Coins and Gems and gives it to the player.
	/// </summary>
	/// <param name="pPlayer">Player object need to receive the Coins and Gems</param>
	IEnumerator showExtraItems(Transform pPlayer) {		
		int indexCoins = 0;
		int randNoX = 0;
		int randNoZ = 0;
		while (indexCoins<coinsHold){
			// Range gives 1 to 999, so the offset is 0, 1 or 2 units, placing items on a 3x3 grid
			// above the chest.
			randNoX = Random.Range (1, 1000) % 3;
			randNoZ = Random.Range (1, 1000) % 3;
			GameObject tempObj = Instantiate (coin.gameObject, transform.position, Quaternion.identity);
			// Each coin rises 3 units above the chest over 2.5 seconds.
			Vector3 temp = new Vector3 (transform.position.x + randNoX, transform.position.y + 3f, transform.position.z + randNoZ);
			iTween.MoveTo (tempObj, iTween.Hash ("position", temp, "time", 2.5f));
			indexCoins++;
		}
		int indexGems = 0;
		while (indexGems<gemsHold){
			randNoX = Random.Range (1, 1000) % 3;
			randNoZ = Random.Range (1, 1000) % 3;
			GameObject tempObj = Instantiate (gem.gameObject, transform.position, Quaternion.identity);
			Vector3 temp = new Vector3 (transform.position.x + randNoX, transform.position.y + 3f, transform.position.z + randNoZ);
			iTween.MoveTo (tempObj, iTween.Hash ("position", temp, "time", 2.5f));
			indexGems++;
		}
		mSoundManager.PlaySound (33);
		// The five-second pause, twice the 2.5 second move, comes before any extra item appears.
		yield return new WaitForSeconds (5f);

		if (isExtraItemsExist) {
			int r1 = 0;
			int r2 = 0;
			// pPlayer must carry a PlayerController, and it receives the count before any item
			// spawns.
			pPlayer.GetComponent<PlayerController> ().setExtraItemCount (mExtraIteams.Length);
			foreach (Transform extraItem in mExtraIteams) {					
				r2 = Random.Range (1, 1000) % 3;
				r1 = Random.Range (1, 1000) % 3;
				GameObject tempObj = Instantiate (extraItem.gameObject, transform.position, Quaternion.identity);
				Vector3 temp = new Vector3 (transform.position.x + r2, transform.position.y + 3f, transform.position.z + r1);
				iTween.MoveTo (tempObj, iTween.Hash ("position", temp, "time", 2.5f));
				mSoundManager.PlaySound (33);
			}
			mSoundManager.PlaySound (33);
		}
	}
}//class
