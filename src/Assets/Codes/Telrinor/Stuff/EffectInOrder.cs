/*
 * Runs a chase light over the effect array. While playing and flickering, every intervalTime
 * seconds it turns the previous effect off and the next one on, wrapping to the start. FlickerOn
 * restarts the chase from index 0. FlickerOff, also forced on a loss or during the ready phase,
 * stops every effect.
 */
using UnityEngine;

public class EffectInOrder : MonoBehaviour{
	
	public Effect[] effect;	
	private int length;
	private int index;
	
	public float intervalTime=0.2f;
	private float countTime;
	
	private bool isFlicker;
	public bool IsFlicker{
		set{
			isFlicker=value;
		}
		get{
			return isFlicker;
		}
	}
	
	void Start(){
		if(effect!=null){
		   length=effect.Length;
		}
		index=0;
	}
	
	void Update(){
		if(GameController.CurState==GameState.Playing){
			
		if(isFlicker){
			if(countTime<intervalTime){
				countTime+=Time.deltaTime;
			}else{
			   if(index<length){
				// At index 0 the previously lit effect is the last one. With 3 effects the order
				// runs 0, 1, 2, then 0 again while 2 is turned off.
				if(index!=0){
				    effect[index-1].LightOff();
				}else{
				    effect[length-1].LightOff();
				}
				effect[index].LightOn();
				index++;
				countTime=0;
			  }
			   if(index>=length){
				index=0;
			  }
			}
		 }
		}
		
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			FlickerOff ();
		}
	}
	
	public void FlickerOff(){
		if(isFlicker){
			for(int i=0;i<length;++i){
				   effect[i].FlickerOff();
			}
			index=0;
			isFlicker=false;
		}
	}
	
	public void FlickerOn(){
		if(!isFlicker){
			index=0;
			countTime=0;
			isFlicker=true;
		}
	}
	
}
