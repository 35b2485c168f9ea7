/*
 * Logs the rigidbody's angular velocity through Debuger on frames where it exceeds 0.1 (squared
 * magnitude above 0.01), labelled right or left by isRight.
 */
using UnityEngine;

public class AngularVelocityDisplay : MonoBehaviour {
	
	public bool isRight;

	private void Update () {

		if (rigidbody.angularVelocity.sqrMagnitude > 0.01f) {
			if (isRight) {
				Debuger.Log("right flipper angularVelocity: " + rigidbody.angularVelocity);
			} else {
				Debuger.Log("left flipper angularVelocity: " + rigidbody.angularVelocity);
			}
			
			
		}

		
	}
}
