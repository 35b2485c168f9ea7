/*
 * Calls Move at random intervals between minTime and maxTime seconds, and subclasses override
 * Move. isReset lets Reset draw a new interval only once, and Update clears it after each Move so
 * the next wait is redrawn.
 */
using UnityEngine;

public class IntervalAction : MonoBehaviour
{
	public float minTime=5;
	public float maxTime=8;
	
	private float countTime;
	
	private bool isReset;
	
	public virtual void Start(){
	   Reset();
	}
	
	void Update(){
		if (countTime > 0) {
			countTime -= Time.deltaTime;
		}else{
			Move();
			isReset=false;
			Reset();			
		}
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
	}
	
	public void Reset(){
		if (!isReset) {
			isReset=true;
			SetIntervalTime();
		}
	}
	
	private void SetIntervalTime(){
		// If maxTime is below minTime, the wait is fixed at minTime.
		if (maxTime < minTime) {
			countTime=minTime;
			return;
		}
		countTime = Random.Range (minTime, maxTime);
	}
	
	protected virtual void Move(){
	}
	
}
