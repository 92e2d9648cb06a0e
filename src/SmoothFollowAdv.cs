using UnityEngine;

public class SmoothFollowAdv : MonoBehaviour
{
    public Transform target;
    public float localHeight;
    public float distance = 20f;
    public float height = 12f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    int lerpSpeed = 8;
    public int minFactor = 10;

    // Use this for initialization
    void Start() {
        localHeight = height;
    }

    // Update is called once per frame
    void Update() {
        // Searched by name every frame until a "Player" object exists; once a target is set, the
        // lookup stops.
        if(!target){
            if(GameObject.Find("Player"))
            target = GameObject.Find("Player").transform;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the camera reads the target's position for this
    /// frame.
    /// </summary>
    void LateUpdate() {
        // Early out if we don't have a target
        if (!target)
            return;
        
        float wantedHeight = target.position.y + height;
        float currentHeight = transform.position.y;

        // Closes 2*deltaTime of the height gap per frame, about 3% at 60 fps. The fraction is
        // clamped at 1, so a long frame snaps to height.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Fixed 45 degree pitch. With distance 20, the camera sits about 14.14 behind the target
        // on z. The y part of the offset is then replaced by the damped height.
        var currentRotation = Quaternion.Euler(45, 0, 0);
        
        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        Vector3 newPos = target.position;
        newPos -= (currentRotation * Vector3.forward * distance);
        
        // Set the height of the camera
        newPos = new Vector3(newPos.x, currentHeight, newPos.z);
        transform.position = newPos;
        transform.LookAt(target);
    }




}
