/*
 * On each enable, spins the object one full turn, then resets its rotation.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {
	
	void OnEnable() {		
		iTween.RotateBy(gameObject, iTween.Hash("z", 1.00f, "time",2f,"ignoretimescale",true,"oncomplete","resetObject"));

	}
	
	void resetObject() {
		transform.rotation = Quaternion.identity;
	}		
}
