/*
 * Debug helper that lights or flickers every light in the group once per flag, clearing each flag
 * after use.
 */
using UnityEngine;

public class TestLight : MonoBehaviour {
	
	public LightGroup lg;
	public bool isBright;
	public bool isFlicker;
	protected Vector3 targetPosition;
	
	void Update () {
			Test();
	}
	
	protected virtual void Test(){
		if(isBright){ 
		 	foreach(LightColor lightColor in lg.lightColor){
				lightColor.LightOn();
			}
			
			isBright=false;
		} 

		if(isFlicker){
			foreach(LightColor lightColor in lg.lightColor){
				lightColor.FlickerOn();
			}
			isFlicker=false;
		}
	}

}
