using UnityEngine;

public class SmoothFollowMainMenu : MonoBehaviour
{
    public Transform target;
    public float localHeight;
    public Transform mMainTarget;
    public Transform targetMale;
    public Transform targetFemale;
    bool isMale = false;
    bool isFemale = false;
    bool isMainMenu = false;
	public float distance = 20f;
	public float height = 12f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	int lerpSpeed = 8;
	public int minFactor = 10;
	public float Speed = 5f;

	// Use this for initialization
	void Start () {
		localHeight = height;
	}

    /// <summary>
    /// In FixedUpdate, Time.deltaTime gives the fixed step. At the 0.02 default and Speed 5, the
    /// target moves 0.1 per step.
    /// </summary>
    void FixedUpdate()
    {
        // Only one glide runs per step, in the order male, female, main menu. A request waits
        // until any earlier flag in that order has cleared.
        if (isMale)
        {
            float dist = Vector3.Distance(target.position, targetMale.transform.position);

            // MoveTowards never overshoots, so the distance reaches the 0.01 threshold and the
            // flag clears. The target object itself is moved, and the camera follows it.
            if (dist > 0.01f)
                target.position = Vector3.MoveTowards(target.position, targetMale.position, Time.deltaTime * Speed);
            else
            {
                isMale = false;
            }
        }
        else if (isFemale)
        {
            float dist = Vector3.Distance(target.position, targetFemale.transform.position);

            if (dist > 0.01f)
                target.position = Vector3.MoveTowards(target.position, targetFemale.position, Time.deltaTime * Speed);
            else
            {
                isFemale = false;
            }
        }
        else if (isMainMenu)
        {
            float dist = Vector3.Distance(target.position, mMainTarget.transform.position);

            if (dist > 0.01f)
                target.position = Vector3.MoveTowards(target.position, mMainTarget.position, Time.deltaTime * Speed);
            else
            {
                isMainMenu = false;
            }
        }
    }


	/// <summary>
	/// Same damped follow as in SmoothFollowAdv, except the camera also turns with the target's
	/// yaw.
	/// </summary>
	void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
			return;

		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		Vector3 newPos = target.position;
		newPos -= (currentRotation * Vector3.forward * distance);

		// Set the height of the camera
		newPos = new Vector3 (newPos.x, currentHeight,  newPos.z);
		transform.position = newPos;
		// Always look at the target
		transform.LookAt (target);
	}
    /// <summary>
    /// Only sets a flag; the movement happens over later FixedUpdate steps.
    /// </summary>
    public void moveToMale()
    {
        isMale = true;
    }
    public void moveToFemale()
    {
        isFemale = true;
    }
    public void moveToMainTarget()
    {
        isMainMenu = true;
    }
}
