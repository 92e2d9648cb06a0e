/*
 * Slides a dialog panel in from a randomly chosen screen edge each time it is enabled;
 * exitAnimation slides it out toward a random edge and then deactivates it.
 */
using UnityEngine;

public class DialogAnimation : MonoBehaviour {

	void OnEnable(){		

		playAnimation ();
	}

	void playAnimation(){

		// Range excludes 10000, so rand is 0 to 3; 0 falls to the else branch.
		int rand = Random.Range (1, 10000) % 4 ;
		// The centre becomes the end point of MoveFrom, whatever position an earlier exit left.
		gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
		if (rand == 1) {
			iTween.MoveFrom (gameObject, iTween.Hash ("x", 0f, "time", 2.0f));
		} else if(rand == 2) {
			iTween.MoveFrom (gameObject, iTween.Hash ("y", 0f, "time", 2.0f));
		}else if(rand == 3) {
			iTween.MoveFrom (gameObject, iTween.Hash ("y", Screen.height, "time", 2.0f));
		}else{
			iTween.MoveFrom (gameObject, iTween.Hash ("x", Screen.width, "time", 2.0f));
		}
	}

	public void exitAnimation(){
		int rand = Random.Range (1, 10000) % 4 ;
		if (rand == 1) {
			// Twice the screen size moves the panel fully out of view before hideObject runs.
			iTween.MoveTo (gameObject, iTween.Hash ("x", Screen.width * 2, "time", 1.25f, "oncomplete", "hideObject"));
		} else if(rand == 2) {
			iTween.MoveTo (gameObject, iTween.Hash ("y", -(Screen.height * 2), "time", 1.25f, "oncomplete", "hideObject"));
		}else if(rand == 3) {
			iTween.MoveTo (gameObject, iTween.Hash ("y", Screen.height * 2, "time", 1.25f, "oncomplete", "hideObject"));
		}else{
			iTween.MoveTo (gameObject, iTween.Hash ("x", -(Screen.width * 2), "time", 1.25f, "oncomplete", "hideObject"));
		}
	}
	
	/// <summary>
	/// Deactivating lets the next enable replay the entry animation.
	/// </summary>
	public void hideObject(){
		gameObject.SetActive (false);		
	}
}
