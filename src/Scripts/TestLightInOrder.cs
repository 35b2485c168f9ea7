/*
 * Debug helper: during play, starts the lights flickering on request and restarts them whenever
 * intervalTime changes by more than 0.02.
 */
using UnityEngine;

public class TestLightInOrder : MonoBehaviour {
	
	public LightInOrder lights;
	private float prevIntervalTime;
	public bool isTest;

	void Start () {
		prevIntervalTime=lights.intervalTime;
	}
	
	void Update () {
		if(GameController.CurState==GameState.Playing){
			Test ();
			UpdateIntervalTime();
		}
	}
	
	private void Test(){
		if(isTest){
			lights.IsFlicker=true;
			isTest=false;
		}
	}

	
	private void UpdateIntervalTime(){
		if(Mathf.Abs(lights.intervalTime-prevIntervalTime)>0.02f){
			lights.FlickerOff();
			prevIntervalTime=lights.intervalTime;
			lights.IsFlicker=true;
			// Setting isTest makes the next frame's Test set IsFlicker again.
			isTest=true;
		}
	}
	
}
