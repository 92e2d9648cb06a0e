/*
 * Makes a menu character run between patrol waypoints on a navigation mesh once an outside script
 * sets isStartPatrolling, such as MainMenu when a level is chosen. FixedUpdate turns that one-time
 * flag into a lasting patrol state. Patrol then waits at each reached point before moving to the
 * next one in a loop.
 */
using UnityEngine;

public class MenuPlayerController : MonoBehaviour {
	
	private NavMeshAgent nav;
	private Animation mAnimation;
	private int wayPointIndex ;
	private float patrolSpeed = 5f ;
	private float waitAtTargetTimer;
	
	public Transform[] patrolWayPoints;
	public float atTargetWaitTime = 1f;
	/// <summary>
	/// One-time trigger: FixedUpdate clears it straight away, so setting it again only restarts the
	/// route at the next waypoint.
	/// </summary>
	public bool isStartPatrolling;
	private bool isPatrolling;
	
	void Awake () {
		nav = GetComponent<NavMeshAgent>();
		// The animation is expected on the first child, not on this object.
		mAnimation = transform.GetChild(0).GetComponent<Animation>();
		nav.speed = patrolSpeed;
	}	
	
	void Start () {
		
	}
	
	void Update () {
		 
	}
	
	void FixedUpdate () {
		if(isStartPatrolling){
			isStartPatrolling = false;
			isPatrolling = true;
			InitAgent();
			mAnimation.CrossFade("Indy_Run");
		}
		if(isPatrolling){
			Patrol();
		}
	}
	
	void Patrol () {
		// While the agent still has distance left beyond its stopping distance, nothing happens.
		if((nav.remainingDistance > nav.stoppingDistance && nav.remainingDistance > 0)){
			return;
		}
		// Wait time builds up only while the agent is stopped at a point. Inside FixedUpdate,
		// Time.deltaTime is the fixed step.
		waitAtTargetTimer += Time.deltaTime; 
		if(waitAtTargetTimer > atTargetWaitTime){
			waitAtTargetTimer = 0f;
			// Goes to the next waypoint and wraps around: with three points, index 2 goes back to
			// 0.
			wayPointIndex = ++wayPointIndex % patrolWayPoints.Length;
			SetNextTarget();
		}
	}
	
	void SetNextTarget () {
		nav.destination = patrolWayPoints[wayPointIndex].position;
	}
	
	void InitAgent () {
		nav.speed = patrolSpeed;
		SetNextTarget();
	}
}
