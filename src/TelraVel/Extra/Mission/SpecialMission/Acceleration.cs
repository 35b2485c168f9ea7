using UnityEngine;

/// <summary>
/// Gives a body that enters moving upward an instant speed change toward target, and the change
/// shrinks as the body gets faster. The squared speed is mapped to 0..1 between minVelocity and
/// maxVelocity and used to lerp from maxForce 1 to minForce 0. With the defaults 2 and 9, a speed
/// of 5 gives (25-4)/77 ≈ 0.27 and a change of about 0.73.
/// </summary>
public class Acceleration : MonoBehaviour {
	public Transform target;
	public float maxVelocity = 9;
	public float minVelocity = 2;
	
	private float maxForce = 1;
	private float force, minForce;
	private Vector3 forceDirection;
	private Vector3 curVelocity;
	private float curVelocityMagnitude;
	private float sqrCurVelocity, sqrMinVelocity, sqrVelocityRange;
	private Rigidbody ball;
	
	public float MaxVelocity {
		get {
			return maxVelocity;
		}
		set {
			maxVelocity = value;
		}
	}

	// Use this for initialization
	void Start () {
		forceDirection = (target.position - this.transform.position).normalized;
		sqrMinVelocity = minVelocity * minVelocity;
		sqrVelocityRange = maxVelocity * maxVelocity - sqrMinVelocity;
	}
		
	void OnTriggerEnter(Collider other) {
		ball = other.rigidbody;
		curVelocity = ball.velocity;
		if (curVelocity.y > 0) {		// ensure the ball is going up
			sqrCurVelocity = curVelocity.sqrMagnitude;
			force = Mathf.Lerp(maxForce, minForce, Mathf.Clamp01( (sqrCurVelocity - sqrMinVelocity) / sqrVelocityRange) );
			ball.AddForce(forceDirection * force, ForceMode.VelocityChange);		// apply velocity change instantaneously
		}
	}
}
