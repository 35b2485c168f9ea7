/*
 * Debug helper: during play, starts the effect flicker on request and restarts it whenever
 * intervalTime changes by more than 0.02.
 */
using UnityEngine;

public class TestEffectInOrder : MonoBehaviour {
	
	public EffectInOrder effect;
	private float prevMaxTime;
	private float prevIntervalTime;
	public bool isTest;

	void Start () {
		prevIntervalTime=effect.intervalTime;
	}
	
	void Update () {
		if(GameController.CurState==GameState.Playing){
			Test ();
			UpdateIntervalTime();
		}
	}
	
	private void Test(){
		if(isTest){
			effect.IsFlicker=true;
			isTest=false;
		}
	}

	
	private void UpdateIntervalTime(){
		if(Mathf.Abs(effect.intervalTime-prevIntervalTime)>0.02f){
			effect.FlickerOff();
			prevIntervalTime=effect.intervalTime;
			effect.IsFlicker=true;
			// Setting isTest makes the next frame's Test set IsFlicker again.
			isTest=true;
		}
	}
	
}
