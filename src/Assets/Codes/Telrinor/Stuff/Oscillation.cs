/*
 * Base class for one-shot sine motions. MoveNow starts a run in which countTime grows by speed per
 * second up to PI times semiCircleCount, with Move called every frame; then Reset ends the run.
 * Subclasses apply offset to position, rotation or scale. Pausing freezes the run, and a loss or
 * the ready phase resets it.
 */
using UnityEngine;

public class Oscillation : MonoBehaviour {

	public Transform target;
	public int semiCircleCount=1;
	
	public Vector3 amplitude=Vector3.zero;
	public float speed=20;
	
	protected float duration;
	protected float offset;
	
	private float countTime;
	protected float CountTime{
		get{
			return countTime;
		}
	}
	
	protected bool isMoving;
	
	protected Vector3 originPos;

	void Start() {
		// Worked example: with semiCircleCount 1 and speed 20, a run sweeps sin from 0 to PI in
		// about 0.16 s.
		duration=Mathf.PI*semiCircleCount;
		Init();
	}
	
	protected virtual void Init(){
	  if(!target){
		target=transform;
	  }
	}
	
	public void MoveNow(){
		if(!isMoving){
			isMoving=true;
		    countTime=0;
		}
	}
	
	public virtual void Reset(){
		if(isMoving){
			isMoving=false;
			countTime=0;
			offset=0;
		}
	}
	
	void Update () {
		if(isMoving&&!GameController.IsPause){
		  if(countTime<duration){
			countTime+=Time.deltaTime*speed;
			Move();
		  }else{
			Reset();
		  }
		}
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
			
	}
	
	//if movement is customized, should modify this method
	protected virtual void Move(){
		offset=Mathf.Sin(countTime);
	}
}
