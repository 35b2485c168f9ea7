/*
 * Captures a ball that enters against the launch direction, holds it at target, then fires it back
 * out. While the ball is held, pausing is disabled; after 1.5 seconds of unpaused time Resume
 * either stops the light effect or completes a mission, moves the ball back here and launches it,
 * and re-enables pausing 0.5 seconds later. Losing, or a new ready state, clears the capture
 * state.
 */
using UnityEngine;

public class TakeInOut : MonoBehaviour {
	
	public Transform target;
	public MissionDetection missionDetect;
	public Effect lightEffect;
	public IntervalShake treeShake;
	public OscillationRotation treeRotate;

	private const string msg="MERRY CHRISTMAS";
	private float force=10f;
	private float maxTime=1.5f;
	private float reviveDelayTime=0.5f;
	private Transform revive;
	private float countTime;
	private Rigidbody ball;
	private Vector3 forceDirection;
	private bool isMoved;
	private bool isResumed;
	private FaceToFace faceToFace;
	
	private int pointMission=10000;
	private int pointEffect=5000;
	
	void Start () {
		revive=transform;
		
		// Launch direction points from target back to this object.
		forceDirection=(revive.position-target.position).normalized;
		faceToFace=GetComponent<FaceToFace>();
	}
	
	void Update () {
		if(isMoved && !isResumed &&  !GameController.IsPause){

			if(countTime<maxTime){
				countTime+=Time.deltaTime;
			}else{
				Resume();
			}
		}

		if( GameController.CurState==GameState.Lost ||  Singleton<ReadyGo>.Instance.IsReady){
			if(isMoved){
				isMoved=false;
				isResumed=false;
				countTime=0;
			}
		}

	}
	
	void OnTriggerEnter(Collider other){
		if(!isMoved){
			ball=other.rigidbody;
			// Only balls travelling opposite the launch direction are captured; isMoved blocks
			// further captures until release.
			if(faceToFace.IsFaceToFace(-ball.velocity.normalized,forceDirection)){
				isMoved=true;
				isResumed=false;
				countTime=0;
				TakeInAndOut();
			}
		}
	}
	
	private void TakeInAndOut(){
		GameController.EnablePause(false);
		if(lightEffect){
			lightEffect.FlickerOn();
			treeShake.Reset();
			treeRotate.MoveNow();
			Singleton<SoundManager>.Instance.Play(Sound.SNOW_TREE);
			// Light-effect setups score 5000 on capture; mission setups score 10000 on release
			// instead.
			GameController.AddScore(pointEffect);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
		}
		TransformController.Move(ball,target.position);
	}
	
	private void Resume(){
		isResumed=true;
		if(lightEffect){
			lightEffect.FlickerOff();
		}else if(missionDetect){
			missionDetect.MissionDetect();
			GameController.AddScore(pointMission);
			Singleton<GoldenController>.Instance.SetGoldenBall();
		}

		if(!GameController.IsPause){
			// Launch speed is random between 8 and 10 along forceDirection.
			force=Random.Range(8f,10f);
			TransformController.Move(ball,revive.position);
			TransformController.Resume(ball,force*forceDirection);
			StartCoroutine( 
				DelayAction.Do(reviveDelayTime,()=>{
						isMoved=false;
						GameController.EnablePause(true);
					}
				)
			);
		}
	}


}
