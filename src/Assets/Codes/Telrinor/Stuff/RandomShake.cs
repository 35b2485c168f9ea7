/*
 * Jitters the target around the position captured by MoveNow, using a random offset inside a
 * sphere. The sphere's radius starts at maxAmplitude and shrinks by deFactor per second. When the
 * radius reaches zero, or on a loss or during the ready phase, Reset puts the target back.
 */
using UnityEngine;

public class RandomShake : MonoBehaviour
{
	public Transform target;
	private Vector3 originPosition;
	
	private float amplitude;
	public float maxAmplitude=0.02f;
	public float deFactor=0.02f;
	
	private bool isShaking;
	
	void Start(){
	  if(!target){
		target=GetComponent<Transform>();
	  }
	}
	
	void Update(){
		if(isShaking){
		  if(amplitude>0){
			// Worked example: with the defaults of 0.02 for both values, the shake lasts about one
			// second.
			target.position=originPosition+Random.insideUnitSphere*amplitude;
			amplitude-=deFactor*Time.deltaTime;
		  }else{
			Reset();
		  }
		}
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
	}
	
	public void MoveNow(){
		if(!isShaking){
			Shake();
			isShaking=true;
		}
	}
	
	public void Reset(){
		if(isShaking){
		   isShaking=false;
		   target.position=originPosition;
		 }
	}
	
	private void Shake(){
		originPosition=target.position;
		amplitude=maxAmplitude;
	}
}
