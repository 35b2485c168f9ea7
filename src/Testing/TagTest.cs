/*
 * Logs whether a colliding object has an empty tag or the Bumper tag; any other tag logs nothing.
 */
using UnityEngine;

public class TagTest : MonoBehaviour {
	
	// 碰撞物體
	private void OnCollisionEnter ( Collision other) {
		if (string.IsNullOrEmpty(other.gameObject.tag)) {
			Debug.Log("tag null");
		} else if (other.gameObject.tag=="Bumper") {
			Debug.Log("tag bumper");		
		}
				
	
	}
}
