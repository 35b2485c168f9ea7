/*
 * On any trigger entry, turns the linked effect on or off, or flashes it for 0.2 s; isOn, then
 * isOff, decides which.
 */
using UnityEngine;

public class EffectOnTrigger : MonoBehaviour {

	public Effect effect;
	
	private float delayTime=0.2f;
	
	public bool isOn;
	
	public bool isOff;
	
	void OnTriggerEnter(){
		if (isOn) {
			effect.LightOn();
		}else if(isOff){
			effect.LightOff();
		}else{
		 effect.LightOn();
		 StartCoroutine(DelayAction.Do(delayTime,()=>{
		 	effect.LightOff();
		 }));
		}
	  
	}
}
