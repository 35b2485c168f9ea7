/*
 * Helps the ball off a flipper. Each physics step, if the ball is falling inside a flipper's
 * buffer and that flipper is swinging up at an angular speed above 2, it raycasts back along the
 * ball's velocity against that flipper's layer. On a hit, the velocity becomes an upward
 * reflection off the surface plus a boost.
 */
using UnityEngine;

public class BallFlipper : MonoBehaviour {
	
	private Rigidbody mRigidbody;
	private Transform mTransform;
	
	public Collider FLBuffer;
	public Collider FRBuffer;
	
	public FlipperController flipperLeft;
	public FlipperController flipperRight;
	
	// Use this for initialization
	void Start () {
		mTransform = transform;
		mRigidbody = rigidbody;
	}

	private Vector3 forceDirection;
	private Vector3 tempVelocity;
	
	void FixedUpdate () {
		if (mRigidbody.velocity.y < 0) {
		// Ball moving downwards
			
			LayerMask layers = new LayerMask();
			// The left buffer is checked first, so a ball inside both buffers is handled only for
			// the left flipper.
			if (FLBuffer.bounds.Contains(mTransform.position)) {
				if (flipperLeft.IsGoingToPressedPosition && 
					Mathf.Abs(flipperLeft.rigidbody.angularVelocity.z) > 2) {
					layers = 1<<11;
				}
			} else if (FRBuffer.bounds.Contains(mTransform.position)) {
				if (flipperRight.IsGoingToPressedPosition &&
					Mathf.Abs(flipperRight.rigidbody.angularVelocity.z) > 2) {
					layers = 1<<12;
				}
			}
			
			RaycastHit hit;
			if (layers.value != 0 && Physics.Raycast(mTransform.position,
												  Vector3.Normalize(-mRigidbody.velocity),
												  out hit,
												  Mathf.Infinity,
												  layers.value)) {
				Vector3 hitNormal = -hit.normal;
				
				Vector3 oldVelocity = mRigidbody.velocity;
				Vector3 newVelocity = Vector3.Reflect(oldVelocity, hitNormal);
				
				// oldVelocity.y is always negative here. A nearly stalled fall gets +10 upward and
				// a faster one +5; for example, vy -1 gives 10 and vy -6 gives 5.
				Vector3 extraForce = (oldVelocity.y < 0 && oldVelocity.y > -2)
					? new Vector3(0, 10, 0)
					: new Vector3(0, 5, 0);
				
				if (newVelocity.y < 0) {
					newVelocity.y = -newVelocity.y;
				}
				
				mRigidbody.velocity = newVelocity;
				mRigidbody.velocity += extraForce;
				
				Debuger.Log ("New velocity: " + mRigidbody.velocity + " (Extra = " + extraForce + ")");
			}
		} 
		
	}
}
