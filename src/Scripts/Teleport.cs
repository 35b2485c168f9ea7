/*
 * Moves balls entering the trigger to target and releases them oldest first, one per maxTime
 * seconds of unpaused play. With isUp or isDown set, only balls moving up or down are moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Teleport : MonoBehaviour {

	protected const int maxNum=3;
	public Transform target;
	public bool isUp;
	public bool isDown;
	protected float countTime;
	protected Rigidbody ball;
	protected bool isMoved;
	protected float maxTime=1f;
	protected Queue<Rigidbody> movedRb=new Queue<Rigidbody>(maxNum);
	
	protected virtual void OnTriggerEnter(Collider other){
		
		ball=other.rigidbody;
		Debuger.Log(transform.parent.name+" ball velocity: "+ball.velocity);
		if(isUp){
			if(ball.rigidbody.velocity.y>0.0f){
				Move();
			}
		}else if(isDown){
			if(ball.velocity.y<0f){
				Move();
			}
		}else{
			Move();
		}
	}
	
	private void Move(){
		
		if(!isMoved){
			isMoved=true;
			countTime=0;
		}
		
		TransformController.Move(ball,target.position);
		
		movedRb.Enqueue(ball);
		// Example: two balls held disables pausing; after one second the first is released and a
		// count of 1 re-enables it; another second releases the second and clears isMoved.
		if(movedRb.Count>1){
			GameController.EnablePause(false);
		}
	}
	
	private void Resume(){
		if(movedRb.Count>0){
			Rigidbody tempRb=movedRb.Dequeue();
			TransformController.Resume(tempRb);
			countTime=0;
		}
		if(movedRb.Count<=1){
			GameController.EnablePause(true);
		}
		if(movedRb.Count==0){
			isMoved=false;
		}
	}

	protected virtual void Update(){
		if(isMoved && !GameController.IsPause){
			if(countTime<maxTime){
				countTime+=Time.deltaTime;
			}else{
				Resume();
			}
		}

		// Losing or a new ready state drops held balls without releasing them.
		if( GameController.CurState==GameState.Lost ||  Singleton<ReadyGo>.Instance.IsReady){
			if(isMoved){
				isMoved=false;
				countTime=0;
				movedRb.Clear();
			}
		}

	}
	
	
	
}
