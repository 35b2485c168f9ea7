/*
 * On each collision, records the other body's velocity. The velocity and its magnitude are drawn
 * at screen centre only by the next OnGUI call, which clears the flag.
 */
using UnityEngine;

public class DisplayVelocity : MonoBehaviour {

	private Vector3 mVelocity;
	private bool isDisplay = false;
	
	private void OnCollisionEnter (Collision other){
		mVelocity = other.rigidbody.velocity;
		Debuger.Log ("treeVelocity:"+mVelocity);
		isDisplay = true;
	}
	
	private void OnGUI(){
		if (isDisplay) {
			GUI.Label(new Rect(Screen.width/2, Screen.height/2,150,30 ), "tree velocity: " + mVelocity);
			GUI.Label(new Rect(Screen.width/2, Screen.height/2+30,150,30), "value: " + mVelocity.magnitude);
			isDisplay = false;
		}
		
		
	}
}
