using UnityEngine;

/// <summary>
/// Magic ball that flies toward the player's chest height over 1 s, after an optional 0.7 s delay, and removes
/// itself 0.51 s after its flight ends.
/// </summary>
public class FireGreenBall : MonoBehaviour 
{
	private Transform mPlayerRef;
	private bool isDelayRequired;
	private bool isMoved;
	
	private float timeCount;
	
	private Vector3 mTargetPosition;

	void Start()
	{
		isMoved = false;		
	}
	
	/// <summary>
	/// Waits until ShowMagicBall supplies a target, because the ball is spawned before it is given
	/// one.
	/// </summary>
	void Update()
	{
		if(!isMoved && mPlayerRef != null)
		{
			isMoved = true;
			
			mTargetPosition = new Vector3(mPlayerRef.position.x, mPlayerRef.position.y+1, mPlayerRef.position.z);

			if(isDelayRequired)
				iTween.MoveTo(gameObject, iTween.Hash("position", mTargetPosition, "time", 1f, "delay", 0.7f));
			else
				iTween.MoveTo(gameObject, iTween.Hash("position", mTargetPosition, "time", 1f));

		}
		else if(isMoved)
		{
			timeCount += Time.deltaTime;
			
			// The 1 s flight, its optional 0.7 s delay and a small margin.
			if(timeCount >= (isDelayRequired ? 2.21f : 1.51f))
			{
				Destroy(gameObject);
			}
		}
	}

	public void ShowMagicBall(Transform pPlayerRef, bool pDelayRequired)
	{
		isDelayRequired = pDelayRequired;
		mPlayerRef = pPlayerRef;
	}
}
