/*
 * Gives any non-kinematic rigidbody entering the trigger an instant velocity change of force units
 * toward target.
 */
using UnityEngine;

public class PushObject : MonoBehaviour{
	
	public Transform target;
	public float force=4f;
	
	Vector3 forceDirection;
	Rigidbody ball;
	
	void OnTriggerEnter(Collider other)
	{
		ball=other.rigidbody;
		
		if(!ball || ball.isKinematic)
			return;

		forceDirection=(target.position-transform.position).normalized;

		ball.AddForce(forceDirection*force,ForceMode.VelocityChange);
		
	}
}
