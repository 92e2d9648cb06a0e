using UnityEngine;

/// <summary>
/// A coffin the player opens by touching it: its opening animation and sound play once.
/// </summary>
public class StoneCoffin : MonoBehaviour {

	// A standing coffin plays SoundManager's 18, a lying one 19.
	public bool isStandingCoffin;
	public string mOpenAnimationName = "Open";

	public void ShowOpenCoffinAnimation() {
		GetComponentInChildren<Animation>().CrossFade(mOpenAnimationName);
		GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>().PlaySound(isStandingCoffin ? 18 : 19);
	}
}
