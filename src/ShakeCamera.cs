using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment (the boss's hit), after the follow script has placed it for the frame.
/// </summary>
public class ShakeCamera : MonoBehaviour {

	public float shakeTime = 0.5f;
	public float shakeAmount = 0.3f;

	private float mShakeLeft;

	public void DoShake() {
		mShakeLeft = shakeTime;
	}

	void LateUpdate () {
		if (mShakeLeft > 0f) {
			mShakeLeft -= Time.deltaTime;
			transform.position += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
		}
	}
}
