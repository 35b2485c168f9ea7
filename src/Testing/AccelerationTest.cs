using UnityEngine;

public class AccelerationTest : MonoBehaviour {
	private Vector3 move = Vector3.zero;

	// Update is called once per frame
	void Update () {
		Debug.Log ("acceleration: " + Input.acceleration);
		
		// test on iphone in sumilator
		// can not run
		move.x = -Input.acceleration.x;
		move.y =  Input.acceleration.y;
	
		// transform
		transform.Translate(move);
	}
}
