/*
 * Like TestFunc but for every ball: the main ball goes 0.4 units above this object and the clones
 * at indices 0 and 1 go to its position, each with zero velocity.
 */
using UnityEngine;

public class TestFuncAllBall : MonoBehaviour {
	
	public bool isTest;
	public bool isReset;
	protected Vector3 targetPosition;

	void Start () {
		targetPosition=transform.position;
		targetPosition.z=Singleton<BallController>.Instance.BallTransform.position.z;
	}

	void Update () {
		Test();
	}
	
	protected virtual void Test(){
		if(isTest){

			TransformController.Move (  Singleton<BallController>.Instance.Ball.rigidbody,targetPosition+new Vector3(0,0.4f,0));
			TransformController.Resume (  Singleton<BallController>.Instance.Ball.rigidbody,Vector3.zero);

			GameObject ball;
			for(int i=0;i<2;i++){
				ball=Singleton<BallController>.Instance.GetClone(i);
				// Clones that are not present are skipped.
				if(ball!=null){
					TransformController.Move(ball.rigidbody,targetPosition);
					TransformController.Resume(ball.rigidbody,Vector3.zero);
				}
			}
			isTest=false;
		} 
		
		if(isReset){
			// Runs every frame for as long as isReset stays set.
			Reset();
		}
	}
	
	protected virtual void Reset(){}
}
