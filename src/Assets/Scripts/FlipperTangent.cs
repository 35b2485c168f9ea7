/*
 * Trigger near a flipper that acts while the flipper swings up. It replaces the velocity of any
 * ball entering faster than 1.5 with a straight-up velocity whose size grows with the ball's
 * speed.
 */
using UnityEngine;

public class FlipperTangent : MonoBehaviour {

	public Rigidbody flipperRigidbody;
	public FlipperController flipper;
	
	private float minVelocityAfterCollision = 2;
	private float velocityThreshold = 1.5f;
	public float minForce = 5;
	public float maxForce = 9;
	private float maxVelocity=7;
	private float minVelocity=1;
	void Start () {
		velocityRange = maxVelocity - minVelocity;
	}
	
	void OnTriggerEnter(Collider other) {
		if(flipper.IsGoingToPressedPosition){
			ball=other.rigidbody;
			direction=ball.velocity;
			directionNormalized=direction.normalized;
			directionMagnitude=direction.magnitude;
			if(directionMagnitude<=velocityThreshold){
				return;
			}
			// The push is always straight up. It uses the same scaling from 5 at speed 1 to 9 at
			// speed 7, so speed 4 gives a velocity of (0, 7, 0).
			directionNormalized=Vector3.up;
			forceDirection = directionNormalized*Mathf.Lerp (minForce, maxForce, Mathf.Clamp01((directionMagnitude - minVelocity)/ velocityRange));
			if (directionMagnitude < minVelocityAfterCollision) {
				ball.velocity = directionNormalized * minVelocityAfterCollision;
			}
			ball.velocity=forceDirection;		
			Debug.Log("after ball velocity: "+ball.velocity);
			
		}
	}
	
	//control ball movement manually
	private Rigidbody ball;
	private float velocityRange;
	private Vector3 direction;
	private Vector3 directionNormalized;
	private float directionMagnitude;
	private Vector3 forceDirection;
}
