/*
 * Debug helper that, while isTest is set, drops the main ball at this object's x and y with zero
 * velocity, then clears the flag.
 */
using UnityEngine;

public class TestFunc : MonoBehaviour {
	
	public bool isTest;
	public bool isReset;
	protected Vector3 targetPosition;

	void Start () {
		targetPosition=transform.position;
		// Keeps the ball's own depth so it stays in its plane.
		targetPosition.z=Singleton<BallController>.Instance.BallTransform.position.z;
	}

	void Update () {
		Test();
	}
	
	protected virtual void Test(){
		if(isTest){
			TransformController.Move (  Singleton<BallController>.Instance.Ball.rigidbody,targetPosition);
			TransformController.Resume (  Singleton<BallController>.Instance.Ball.rigidbody,Vector3.zero);
			isTest=false;
		} 
		
		if(isReset){
			// Reset runs every frame for as long as isReset stays set.
			Reset();
		}
	}
	
	protected virtual void Reset(){}
}
