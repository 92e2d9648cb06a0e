using UnityEngine;

/// <summary>
/// The chest camera: follows the target it is given the way SmoothFollowAdv follows the player.
/// </summary>
public class SmoothChestFollow : SmoothFollowAdv {

	public void setTarget(Transform pTarget) {
		target = pTarget;
	}
}
