/*
 * Each trigger entry turns the linked group's flicker on or off, as isFlickerOn chooses.
 */
using UnityEngine;

public class LightGroupOnTrigger : MonoBehaviour {
	public LightGroup lg;
	public bool isFlickerOn;
		
	void OnTriggerEnter() {
		if( isFlickerOn ) {
			if( !lg.IsFlicker ) {
				lg.FlickerOn();
			}
		}
		else{
			if( lg.IsFlicker ) {
				lg.FlickerOff();
			}
		}
	}

}
