/*
 * Debug helper that logs the name of every object colliding with this one.
 */
using UnityEngine;

public class TestCollision : MonoBehaviour {
	
	private Rigidbody ballRigidbody;
	
	void Start () {
		ballRigidbody=rigidbody;
	}
	
	void OnCollisionEnter(Collision other){
		Debug.Log("Collision On Object: "+other.gameObject.name);
	}

}
