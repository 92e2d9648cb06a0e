/*
 * Moves this object over 3.5 s from a point 1.5 units above the given player's position back to
 * where it already stands.
 */
using UnityEngine;

public class EnemyHeadHit : MonoBehaviour 
{
	private Transform mPlayerRef;
	private Vector3 mStartPosition;

	public void ShowEnemyHeadHitting(Transform pPlayerRef)
	{
		mStartPosition = new Vector3(pPlayerRef.position.x, pPlayerRef.position.y+1.5f, pPlayerRef.position.z);

		iTween.MoveFrom(gameObject, iTween.Hash("position", mStartPosition, "time", 3.5f));
	}
}
